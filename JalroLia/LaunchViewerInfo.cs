namespace JalroLia
{
    public class LaunchViewerInfo
    {
        // Class to simplify (function,viewer,argument) sets for different or multiple viewers

        public string viewerCommand = string.Empty;
        public string viewerWorkingDir = string.Empty;
        public string viewerArgs = string.Empty;

        // All parameters are optional, and can be sent as null, but that just defeats the purpose of this class.
        // If you intend for parameters to exist in your own "working storage", then define your own functions.
        public LaunchViewerInfo(string command, string workingDir, string args)
        {
            if (command != null) { viewerCommand = command; }
            if (workingDir != null) { viewerWorkingDir = workingDir; }
            if (args != null) { viewerArgs = args; }
        }
    }
}
