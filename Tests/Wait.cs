using System;
using System.Threading;

namespace MireRex.Tests
{
    public static class Wait
    {
        /// <summary>Polls the condition every 100 ms for up to 10 s; returns whether it came true.</summary>
        public static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                if (condition()) return true;
            return condition();
        }
    }
}
