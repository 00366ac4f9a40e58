namespace ValdaRix.Config.Helpers
{
    /// <summary>
    /// Registry keys of the ValdaRix settings, written with their hive so that OptionsDictionary
    /// can take an option's full name as it is (per user, so that the viewer can write them).
    /// </summary>
    public static class ValdaRixRegistryKeys
    {
        public const string PACSCUBE_SETTINGS_ROOT = @"HKEY_CURRENT_USER\Software\ValdaRix\PacsCube";
    }
}
