namespace ValdaRix.Config.Helpers
{
    /// <summary>
    /// Registry value names of the options; an option's full name is its class key plus one of these.
    /// </summary>
    public static class PacsCubeOptionShortNames
    {
        public const string ACTIVE = "Active";
        public const string REST_API_URL = "RestAPIUrl";
        public const string SLEEP_INTERVAL = "SleepInterval";
        public const string TIMER_INTERVAL = "TimerInterval";
        public const string ERROR_RETRY_STATUS = "ErrorRetryStatus";
        public const string MAX_ERROR_RETRIES = "MaxErrorRetries";
    }
}
