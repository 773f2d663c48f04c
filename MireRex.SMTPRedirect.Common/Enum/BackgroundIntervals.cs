namespace MireRex.SMTPRedirect.Common.Enum {
    /// <summary>
    /// The settings' ReloadInterval codes, in the order the console offers them.
    /// </summary>
    public enum BackgroundIntervals {
        OnStart = 0,
        EverySecond = 1,
        EveryMinute = 2,
        EveryHour = 3,
        EveryDay = 4,
        EveryMonth = 5,
        EveryYear = 6
    }
}
