using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows;

namespace JalroLia
{
    // Command options class, for parsing COMMAND.TXT
    class CommandOptions
    {
        public class INIOptions
        {
            public const string INIFileName = "COMMAND.TXT";    // INI file name
            public const string INISectionName = "PacsCube";		// INI section name
            public const string ViewerCommand = "ViewerCommand";	// INI option name
            public const string ViewerCommandDotNet = "ViewerCommandDotNet";	// INI option name
            public const string ViewerCommand2 = "ViewerCommand2";	// INI option name
            public const string ViewerCommand2DotNet = "ViewerCommand2DotNet";	// INI option name
            public const string ViewerWorkingDir = "ViewerWorkingDir";	// INI option name
            public const string ViewerWorkingDir2 = "ViewerWorkingDir2";	// INI option name
            public const string ViewerText = "ViewerText";	// INI option name
            public const string ViewerText2 = "ViewerText2";	// INI option name
            public const string WaitInterval = "WaitInterval";	// INI option name
            public const string ShowMenu = "ShowMenu";	// INI option name
            public const string SplashPage = "SplashPage";	// INI option name
            public const string ResultsPage = "ResultsPage";	// INI option name
            public const string WindowTitle = "WindowTitle";	// INI option name
            public const string DisplayHTMLDocTitle = "DisplayHTMLDocTitle";	// INI option name
            public const string ExitOnRunViewer = "ExitOnRunViewer";	// INI option name
            public const string ShowWindow = "ShowWindow";	// INI option name

            public class Defaults
            {
                public const string ViewerCommandDotNet = @"SelraBex\SelraBex.exe";
            }
        }

        public string CommandDir { get; set; }

        public string ViewerCommand { get; set; }

        public string ViewerCommandArgs { get; set; }

        public string ViewerWorkingDir { get; set; }

        public string ViewerCommand2 { get; set; }

        public string ViewerCommand2Args { get; set; }

        public string ViewerWorkingDir2 { get; set; }

        public string SplashPage { get; set; }

        public string ResultsPage { get; set; }

        public int WaitInterval { get; set; }

        public bool ExitOnRunViewer { get; set; }

        public string ViewerText { get; set; }

        public string ViewerText2 { get; set; }

        public string WindowTitle { get; set; }

        public bool DisplayHTMLDocTitle { get; set; }

        public System.Windows.WindowState ShowWindow { get; set; }

        public string ReadmeFilePath { get; set; }

        public CommandOptions()
        {
            try
            {
                string sTemp = string.Empty;
                // Set first so the detectors have a base folder; DetectCommandFile moves it to the
                // folder where COMMAND.TXT is found.
                CommandDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // An empty path means no COMMAND.TXT was found; every read below then falls back
                // to its default.
                string sIniPath = DetectCommandFile();

                // The DotNet key wins over the plain key, and the built-in viewer path is used
                // only when both are empty.
                string sViewerCommand = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerCommandDotNet, "");
                if (string.IsNullOrEmpty(sViewerCommand))
                {
                    sViewerCommand = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerCommand, "");
                }
                if (string.IsNullOrEmpty(sViewerCommand))
                {
                    sViewerCommand = INIOptions.Defaults.ViewerCommandDotNet;
                }

                // separate viewer command from parameters
                string[] returnStr = sViewerCommand.Split(' ');
                // ViewerCommandArgs stays null when there is only one piece.
                this.ViewerCommand = returnStr[0];
                if (returnStr.GetUpperBound(0) > 0)
                {
                    for (int i = 1; i <= returnStr.GetUpperBound(0); i++)
                    {
                        this.ViewerCommandArgs += ' ' + returnStr[i];
                    }
                    this.ViewerCommandArgs = this.ViewerCommandArgs.Trim();
                }
                sTemp = Path.Combine(this.CommandDir, this.ViewerCommand);

                this.ViewerWorkingDir = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerWorkingDir, "");

                sViewerCommand = null;
                returnStr = null;

                sViewerCommand = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerCommand2DotNet, "");
                if (string.IsNullOrEmpty(sViewerCommand))
                {
                    sViewerCommand = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerCommand2, "");
                }

                // separate viewer command from parameters
                returnStr = sViewerCommand.Split(' ');
                this.ViewerCommand2 = returnStr[0];
                if (returnStr.GetUpperBound(0) > 0)
                {
                    for (int i = 1; i <= returnStr.GetUpperBound(0); i++)
                    {
                        this.ViewerCommand2Args += ' ' + returnStr[i];
                    }
                    this.ViewerCommand2Args = this.ViewerCommand2Args.Trim();
                }
                sTemp = Path.Combine(this.CommandDir, this.ViewerCommand2);

                this.ViewerWorkingDir2 = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerWorkingDir2, "");

                this.SplashPage = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.SplashPage, "");
                // magic detection
                if (string.IsNullOrEmpty(this.SplashPage))
                {
                    // The found path is already absolute; combining it with CommandDir below
                    // leaves it unchanged, because Path.Combine keeps an absolute second part.
                    this.SplashPage = this.DetectSplashPage();
                }
                // make sure SplashPage is an absolute path
                if (!string.IsNullOrEmpty(this.SplashPage))
                {
                    // A relative setting is resolved against the folder of COMMAND.TXT, not the
                    // working directory.
                    this.SplashPage = Path.Combine(this.CommandDir, this.SplashPage);
                }

                this.ResultsPage = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ResultsPage, "");
                // magic detection
                if (string.IsNullOrEmpty(this.ResultsPage))
                {
                    this.ResultsPage = this.DetectResultsPage();
                }
                // make sure ResultsPage is an absolute path
                if (!string.IsNullOrEmpty(this.ResultsPage))
                {
                    this.ResultsPage = Path.Combine(this.CommandDir, this.ResultsPage);
                }
                // make sure ResultsPage exists
                if (!File.Exists(this.ResultsPage))
                {
                    this.ResultsPage = string.Empty;
                }

                // The setting is in seconds, default 10. Multiplying by 1000 gives milliseconds,
                // so 10 becomes 10000; a value above about 2147483 overflows int.
                this.WaitInterval = PrivateProfile.GetINIInteger(sIniPath, INIOptions.INISectionName, INIOptions.WaitInterval, 10);

                // convert from seconds to milliseconds
                this.WaitInterval = this.WaitInterval * 1000;

                bool bTemp = false;

                // bTemp is only a required out target; whether the key was missing is not used.
                this.ExitOnRunViewer = PrivateProfile.GetINIBool(sIniPath, INIOptions.INISectionName, INIOptions.ExitOnRunViewer, true, out bTemp); 
                
                this.ViewerText = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerText, "View Images");

                this.ViewerText2 = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ViewerText2, "View Images (2)");

                this.WindowTitle = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.WindowTitle, "Disc Start");

                this.DisplayHTMLDocTitle = PrivateProfile.GetINIBool(sIniPath, INIOptions.INISectionName, INIOptions.DisplayHTMLDocTitle, true, out bTemp);

                // Empty maps to Maximized through the fallback in GetWindowStateFromString.
                string strShowWindow = PrivateProfile.GetINIString(sIniPath, INIOptions.INISectionName, INIOptions.ShowWindow, string.Empty);
                this.ShowWindow = GetWindowStateFromString(strShowWindow);

                // Empty when no readme.txt exists in this folder or any folder above it.
                this.ReadmeFilePath = DetectFilePathGoingUp("readme.txt");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Matches by substring in the order max, normal, min. "MAX" is tested first, so a text
        /// holding both wins as Maximized. Unknown text gives Maximized.
        /// </summary>
        private System.Windows.WindowState GetWindowStateFromString(string strTmp)
        {
            WindowState state = WindowState.Maximized;

            // A null argument would throw here; the caller passes string.Empty as the default.
            strTmp = strTmp.ToUpper();

            if (strTmp.Contains("SW_SHOWMAXIMIZED") || strTmp.Contains("SW_MAXIMIZE") || strTmp.Contains("SW_MAX") || strTmp.Contains("MAX"))
            {
                state = WindowState.Maximized;
            }
            else if (strTmp.Contains("SW_SHOWNORMAL") || strTmp.Contains("SW_SHOWDEFAULT") 
                || strTmp.Contains("SW_NORMAL") || strTmp.Contains("DEF") || strTmp.Contains("NOR"))
            {
                state = WindowState.Normal;
            }
            else if (strTmp.Contains("SW_SHOWMINIMIZED") || strTmp.Contains("SW_MINIMIZE") 
                || strTmp.Contains("SW_FORCEMINIMIZE") || strTmp.Contains("MIN"))
            {
                state = WindowState.Minimized;
            }

            return state;
        }

        /// <summary>
        /// Walks from the exe folder up to the root and returns the first COMMAND.TXT found, or
        /// empty. On success it also resets CommandDir, so this must run before any path is
        /// resolved against CommandDir.
        /// </summary>
        private string DetectCommandFile()
        {
            // The detection method is to look for the file COMMAND.TXT.

            // Set the default in case we fail detection
            string fullPath = string.Empty;
            DirectoryInfo parentDir = null;
            // the loop found a success in detection
            bool bDetectionSuccess = false;

            try
            {
                // Obtain the running directory. This serves as our starting point for the
                // search.
                parentDir = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

                // compose the path to the potential COMMAND.TXT
                while (!bDetectionSuccess)
                {
                    fullPath = System.IO.Path.Combine(parentDir.FullName, INIOptions.INIFileName);
                    if (!File.Exists(fullPath))
                    {
                        //go to parent dir
                        parentDir = parentDir.Parent;
                        // no more parent dirs
                        if (parentDir == null)
                        {
                            break;
                        }
                    }
                    // success
                    else
                    {
                        bDetectionSuccess = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (bDetectionSuccess)
            {
                // set the command directory to be the dir where we found the COMMAND.TXT
                CommandDir = parentDir.FullName;
            }
            else
            {
                // detection failed. clear the full path.
                fullPath = string.Empty;
            }

            return fullPath;
        }

        /// <summary>
        /// Same upward search as DetectCommandFile, but it does not change CommandDir.
        /// </summary>
        private string DetectFilePathGoingUp(string filename)
        {
            // The detection method is to look for the path of this file going up the directory tree, all the way to the root.

            // Set the default in case we fail detection
            string fullPath = string.Empty;
            DirectoryInfo parentDir = null;
            // the loop found a success in detection
            bool bDetectionSuccess = false;

            try
            {
                // Obtain the running directory. This serves as our starting point for the
                // search.
                parentDir = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

                // compose the path to the potential file
                while (!bDetectionSuccess)
                {
                    fullPath = System.IO.Path.Combine(parentDir.FullName, filename);
                    if (!File.Exists(fullPath))
                    {
                        //go to parent dir
                        parentDir = parentDir.Parent;
                        // no more parent dirs
                        if (parentDir == null)
                        {
                            break;
                        }
                    }
                    // success
                    else
                    {
                        bDetectionSuccess = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (!bDetectionSuccess)
            {
                // detection failed. clear the full path.
                fullPath = string.Empty;
            }

            return fullPath;
        }

        /// <summary>
        /// Candidates are tried in this fixed order and the first existing file wins, so reordering
        /// changes which page opens when several exist.
        /// </summary>
        private string DetectSplashPage()
        {
            string sTemp = string.Empty;
            // file in subdir of results dir, code generated file
            sTemp = Path.Combine(CommandDir, "RESULTS\\START.HTM");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, code generated file
            sTemp = Path.Combine(CommandDir, "START.HTM");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in subdir of root dir, code generated file
            sTemp = Path.Combine(CommandDir, "PACSCUBE\\START.HTM");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, hand generated file
            sTemp = Path.Combine(CommandDir, "PacsCubeStart.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in subdir of root dir, hand generated file
            sTemp = Path.Combine(CommandDir, @"pacscube\start.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, hand generated file
            sTemp = Path.Combine(CommandDir, "start.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, common default page name
            sTemp = Path.Combine(CommandDir, "index.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, common default page name
            sTemp = Path.Combine(CommandDir, "index.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, common default page name
            sTemp = Path.Combine(CommandDir, "default.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, common default page name
            sTemp = Path.Combine(CommandDir, "default.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in subdir of root dir, sample IHE_PDI dir
            sTemp = Path.Combine(CommandDir, "IHE_PDI\\index.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            return string.Empty;
        }

        /// <summary>
        /// The first existing candidate in this order wins; empty when none exist.
        /// </summary>
        private string DetectResultsPage()
        {
            string sTemp = string.Empty;

            // file in subdir of root dir, old generated file
            sTemp = Path.Combine(CommandDir, "pacscube\\frameset.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, generated file
            sTemp = Path.Combine(CommandDir, "frameset.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in subdir of root dir, generated file
            sTemp = Path.Combine(CommandDir, "results\\frameset.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in subdir of root dir, sample IHE_PDI dir
            sTemp = Path.Combine(CommandDir, "IHE_PDI\\frameset.htm");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, hacked frameset, no splash page
            sTemp = Path.Combine(CommandDir, "PacsCubeFrameset.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            // file in root dir, hacked frameset, no splash page
            sTemp = Path.Combine(CommandDir, @"results\PacsCubeFrameset.html");
            if (File.Exists(sTemp))
            {
                return sTemp;
            }

            return string.Empty;
        }
    }
}
