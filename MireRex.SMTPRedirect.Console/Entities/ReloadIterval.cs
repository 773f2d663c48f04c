namespace MireRex.SMTPRedirect.Console.Entities {
    /// <summary>
    /// One choice of the reload-interval combo: the code saved as ReloadInterval and its name.
    /// </summary>
    public class ReloadIterval {
        public int IntervalValue { get; set; }

        public string IntervalName { get; set; }
    }
}
