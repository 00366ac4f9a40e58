/*
 * Builds the full registry paths for the DeviceStats task options, each being the task key plus a
 * short option name.
 */
using ValdaRix.Config.Helpers;
using Microsoft.Win32;

namespace ValdaRix.Config.Definitions.OptionNames
{
    public class DeviceStatsSettings
    {
        public static readonly string ClassName = "DeviceStats";
        /// <summary>
        /// Static fields initialize in textual order, so ClassName must stay above; below, it would
        /// still be null here and the path would end at DCSTask\.
        /// </summary>
        public static readonly string FULL_REG_KEY = $@"{ValdaRixRegistryKeys.PACSCUBE_SETTINGS_ROOT}\DCSTask\{ClassName}";
        public static readonly string Active = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.ACTIVE}";
        public static readonly string RestAPIUrl = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.REST_API_URL}";
        public static readonly string SleepInterval = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.SLEEP_INTERVAL}";
        public static readonly string TimerInterval = $@"{FULL_REG_KEY}\{PacsCubeOptionShortNames.TIMER_INTERVAL}";
        

    }
}
