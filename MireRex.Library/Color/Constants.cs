/*
 * Shared static colors marking error state: white when there is none, pale yellow on error.
 */
namespace MireRex.Library.Color
{
    public static class Constants
    {
        public static System.Drawing.Color NO_ERROR = System.Drawing.Color.White;
        public static System.Drawing.Color ERROR = System.Drawing.Color.FromArgb(255, 255, 192);
    }
}
