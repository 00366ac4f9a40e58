/*
 * Helpers for starting and focusing viewer processes and reading an HTML page title, with no
 * shared state between them. RunChildProc resolves its paths against the running assembly's
 * directory and starts the target through the shell. GetRunningViewers finds processes by name,
 * and SetProcFocus restores a window and brings it to the front.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace JalroLia
{
    class StartUtils
    {
        public const int SW_RESTORE = 9;

        [DllImport("USER32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindowAsync(HandleRef hWnd, int nCmdShow);

        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("USER32.dll")]
        public static extern bool SetForegroundWindow(IntPtr WindowHandle);

        // Change player window state, and set focus/activate
        public static void SetProcFocus(IntPtr mainWindowHandle)
        {
            // Restoring comes first so that a minimized window is visible before it is made the
            // foreground window.
            StartUtils.ShowWindowAsync(new HandleRef(null, mainWindowHandle), StartUtils.SW_RESTORE);
            StartUtils.SetForegroundWindow(mainWindowHandle);
        }

        // processRelativePath is required parameter. Can be .exe or other file type that works with shell
        // workingFolder and commandArgs are optional parameters.
        // Returns process id on success, -1 on failure
        public static int RunChildProc(string processRelativePath, string workingFolder = null, string commandArgs = null)
        {
            Process child = null;

            string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // A rooted processRelativePath passes through Path.Combine unchanged, while a relative
            // one such as SelraBex\SelraBex.exe becomes the assembly directory plus
            // SelraBex\SelraBex.exe.
            string processAbsolutePath = System.IO.Path.Combine(dir, processRelativePath);
            // A null or empty workingFolder resolves to the assembly directory itself.
            string workingFolderAbsolutePath = System.IO.Path.Combine(dir, string.IsNullOrEmpty(workingFolder) ? "" : workingFolder);

            ProcessStartInfo info = new ProcessStartInfo(processAbsolutePath);

            if (!string.IsNullOrEmpty(commandArgs))
            {
                info.Arguments = commandArgs;
            }

            info.WorkingDirectory = Path.Combine(dir, workingFolderAbsolutePath);

            // Shell execution lets a non-executable file open with its associated program.
            info.UseShellExecute = true;
            info.CreateNoWindow = false;

            // Process.Start can return null when no new process is started, and that case is
            // reported as -1.
            child = Process.Start(info);

            if (child != null)
            {
                return child.Id;
            }
            else
            {
                return -1;
            }
        }

        // Gets content of HTML <title></title> tags
        public static string GetHTMLDocTitle(string content)
        {
            // The lazy group and the surrounding \s* drop padding inside the tags, and because .
            // does not match a newline, a title that spans lines yields "".
            Match m = Regex.Match(content, "<title>\\s*(.+?)\\s*</title>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                return m.Groups[1].Value;
            }
            else
            {
                return "";
            }
        }

        public static Process[] GetRunningViewers(string viewerCommand)
        {
            Process[] processes = null;
            try
            {
                // Any exception here makes the method return null rather than an empty array.
                processes = Process.GetProcessesByName(viewerCommand);
            }
            catch (Exception)
            {
            }
            return processes;
        }
    }
}
