/*
 * Builds the full registry paths for the JobRestart task options under DCSTask, each being the
 * task key plus a short option name shared with other task classes.
 */
using ValdaRix.Config.Helpers;
using Microsoft.Win32;

namespace ValdaRix.Config.Definitions.OptionNames
{
    public class JobRestartSettings
    {
        public static readonly string ClassName = "JobRestart";
        /// <summary>
        /// Depends on ClassName being declared first, since static initializers run in textual
        /// order and a null would interpolate as empty.
        /// </summary>
        public static readonly string FULL_REG_KEY = $@"{ValdaRixRegistryKeys.PACSCUBE_SETTINGS_ROOT}\DCSTask\{ClassName}";
        /// <summary>
        /// Each option path is FULL_REG_KEY, a backslash, then the short name, giving
        /// ...\DCSTask\JobRestart\ followed by ACTIVE's value.
        /// </summary>
        public static readonly string Active = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.ACTIVE}";
        public static readonly string ErrorRetryStatus = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.ERROR_RETRY_STATUS}";
        public static readonly string MaxErrorRetries = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.MAX_ERROR_RETRIES}";
        public static readonly string SleepInterval = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.SLEEP_INTERVAL}";
        public static readonly string TimerInterval = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.TIMER_INTERVAL}";


    }
}
