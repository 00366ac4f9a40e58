using System;
using ValdaRix.Config;
using ValdaRix.Config.Definitions.OptionNames;

namespace OptionsExample
{
    /// <summary>
    /// Saves JobRestart's MaxErrorRetries (the first argument, default 3) through OptionsDictionary
    /// and reads it back by the full name JobRestartSettings gives.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            OptionsDictionary options = OptionsDictionary.GetSingleton();
            options[JobRestartSettings.MaxErrorRetries] = args.Length > 0 ? int.Parse(args[0]) : 3;
            options.SaveSingleOption(JobRestartSettings.FULL_REG_KEY, JobRestartSettings.MaxErrorRetries);
            Console.WriteLine($"{JobRestartSettings.MaxErrorRetries} = {options.GetInt32(JobRestartSettings.MaxErrorRetries)}");
        }
    }
}
