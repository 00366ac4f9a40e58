using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Threading;
using System.IO;

namespace JalroLia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private CommandOptions _Options = null;
        WaitWindow _waitWindow = null;

        public MainWindow()
        {
            InitializeComponent();

            // Close the wait window together with this window
            Closing += new CancelEventHandler(MainWindow_Closing);      

            // Get command line options
            try
            {
                // Any failure from here on is swallowed, leaving the window with whatever was set
                // before the failure.
                _waitWindow = new WaitWindow();
                _Options = new CommandOptions();

                // Set before the window is shown, so it starts in the configured state, such as
                // minimized.
                WindowState = _Options.ShowWindow;
                
                // Set the window title
                Title = _Options.WindowTitle;

                // Set the tool tips and button text
                buttonViewImages.ToolTip = _Options.ViewerText;
                textViewImages.Text = _Options.ViewerText;

                buttonViewImages2.ToolTip = _Options.ViewerText2;
                textViewImages2.Text = _Options.ViewerText2;

                textViewReports.Text = "View Reports";
                buttonViewReports.ToolTip = textViewReports.Text;

                textViewDiscInfo.Text = "Disc Info";
                buttonViewDiscInfo.ToolTip = textViewDiscInfo.Text;

                textSplashHome.Text = "Home";
                buttonSplashHome.ToolTip = textSplashHome.Text;

                // If there is no viewer command 2
                if (string.IsNullOrEmpty(_Options.ViewerCommand2))
                {
                    // Remove the button
                    SplashToolbar.Items.Remove(buttonViewImages2);
                }

                // Set the load event
                webBrowserSplash.LoadCompleted += webBrowserSplash_LoadCompleted;

                // If there is no results page
                if (string.IsNullOrEmpty(_Options.ResultsPage))
                {
                    // Disable the view report button
                    this.buttonViewReports.IsEnabled = false;
                }
                
                // Display the specified URL
                DisplayURL(_Options.SplashPage );
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The wait window is created with this window but is not owned by it until the first
        /// launch, so it is closed here explicitly.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Get rid of the dialog
                if (_waitWindow != null)
                {
                    _waitWindow.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fires after every navigation, including home, reports and the readme, so the title
        /// always reflects the page now shown. Document is a COM object and is reached through
        /// dynamic.
        /// </summary>
        void webBrowserSplash_LoadCompleted(object sender, NavigationEventArgs e)
        {
            string pageTitle = string.Empty;

            try
            {
                // Get the content document
                dynamic doc = webBrowserSplash.Document;
                dynamic html = doc.documentElement.InnerHtml;

                // The document contains any page information inc. the page title
                if (!string.IsNullOrEmpty(html))
                {
                    pageTitle = StartUtils.GetHTMLDocTitle(html);
                }

                if (!string.IsNullOrEmpty(pageTitle))
                {
                    Title = string.Format("{0} - {1}", _Options.WindowTitle, pageTitle);
                }
                else
                {
                    // The extra pageTitle argument is ignored by the format string, leaving just
                    // the window title.
                    Title = string.Format("{0}", _Options.WindowTitle, pageTitle);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns false only when a viewer with the same file name is running and the user answers
        /// No; in that case the first running instance is brought to the front.
        /// </summary>
        private bool AskLaunchNewViewer(string viewerCommand)
        {
            bool doLaunch = true;
            
            // Check if any instances of the viewer are already running
            string cmdName = Path.GetFileNameWithoutExtension(Path.Combine(_Options.CommandDir, viewerCommand));
            Process[] procs = StartUtils.GetRunningViewers(cmdName);

            // If any viewers are already running
            if (procs != null && procs.GetUpperBound(0) >= 0)
            {
                // Ask the user if they want to launch them another one
                int numProcs = procs.GetUpperBound(0) + 1;
                string msg = string.Format("It appears that there are {0} instance(s) of the viewer {1} already running. Do you want to launch a new instance?", numProcs.ToString(), cmdName);
                MessageBoxResult res = MessageBox.Show(msg, _Options.ViewerText, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (res == MessageBoxResult.No)
                {
                    // Bring the viewer into focus
                    StartUtils.SetProcFocus(procs[0].MainWindowHandle);

                    // Do not launch another viewer
                    doLaunch = false;                    
                }

            }

            return doLaunch;
        }
        
        private void buttonViewImages_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!AskLaunchNewViewer(_Options.ViewerCommand))
                {
                    return;
                }

                // Launch the first viewer
                StartLaunchViewer(_Options.ViewerCommand, _Options.ViewerWorkingDir, _Options.ViewerCommandArgs);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void buttonViewImages2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!AskLaunchNewViewer(_Options.ViewerCommand2))
                {
                    return;
                }

                // Launch the second viewer
                StartLaunchViewer(_Options.ViewerCommand2, _Options.ViewerWorkingDir2, _Options.ViewerCommand2Args);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void buttonSplashHome_Click(object sender, RoutedEventArgs e)
        {
            // Reload the home page
            DisplayURL(_Options.SplashPage);
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            webBrowserSplash.Refresh();
        }
        
        private void buttonViewReports_Click(object sender, RoutedEventArgs e)
        {
            DisplayURL(_Options.ResultsPage);
        }

        private void buttonViewDiscInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If file exists
                if (File.Exists(_Options.ReadmeFilePath))
                {
                    // Display file
                    DisplayURL(_Options.ReadmeFilePath);
                }
                else
                {
                    MessageBox.Show("README.TXT file not found.", _Options.WindowTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                }       
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }

        /// <summary>
        /// The Uri constructor throws on a relative or empty path, and the message is shown instead
        /// of navigating; a file path such as the readme becomes a file URI.
        /// </summary>
        private void DisplayURL(string url)
        {
            try
            {
                Uri myUri = new Uri(url);
                webBrowserSplash.Navigate(myUri);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Runs on a background thread, so it must not touch any WPF control; e.Argument is always
        /// the LaunchViewerInfo built in StartLaunchViewer.
        /// </summary>
        private void DoLaunchViewer(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Get the arguments
                LaunchViewerInfo info = (LaunchViewerInfo)e.Argument;

                // Launch the process using the specified args
                StartUtils.RunChildProc(info.viewerCommand, info.viewerWorkingDir, info.viewerArgs);

                // Simulate some action taking place for a few seconds
                // to give feedback to the user
                #region Launch viewer delay
                ManualResetEvent markTime = new ManualResetEvent(false);
                // Blocks the worker thread, not the UI, for WaitInterval so the busy notice stays
                // up at least that long even when the viewer starts at once; the event is never
                // set, so the wait always runs the full interval.
                markTime.WaitOne(_Options.WaitInterval);
                markTime.Close();
                #endregion // Launch viewer delay
            }
            catch (Exception err)
            {
                // Handed to DoLaunchViewerCompleted, which shows it on the UI thread.
                e.Result = err;
            }
        }

        /// <summary>
        /// Runs on the UI thread once DoLaunchViewer returns, whether or not the launch succeeded;
        /// DoLaunchViewer catches its own exceptions and passes a launch error in e.Result. Hiding
        /// rather than closing lets the same wait window be shown again for the next launch.
        /// </summary>
        private void DoLaunchViewerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Get rid of the dialog
            _waitWindow.Hide();

            // Tell the user the viewer could not be started
            if (e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // Close the parent window
            if (_Options.ExitOnRunViewer)
            {
                // Closing fires MainWindow_Closing, which closes the wait window as well.
                this.Close();
            }

            
        }
    
        /// <summary>
        /// Returns only after the wait dialog has been hidden, because ShowDialog blocks.
        /// </summary>
        private void StartLaunchViewer(string viewercommand, string viewerworkingdir, string viewerargs = null)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += DoLaunchViewer;
            worker.RunWorkerCompleted += DoLaunchViewerCompleted;
            
            // Create an arguments parameter
            LaunchViewerInfo info = new LaunchViewerInfo(viewercommand, viewerworkingdir, viewerargs);

            // Launch the do work event
            worker.RunWorkerAsync(info);

            // ShowDialog blocks this handler until the worker completes and
            // DoLaunchViewerCompleted hides the dialog, so the worker must be started before this
            // call. Setting the owner keeps the notice above this window.
            _waitWindow.Owner = this;
            _waitWindow.textblockWaitMessage.Text = "Launching DICOM viewer...";

            // Adjust the window width and height
            _waitWindow.Height = this.ActualHeight;
            _waitWindow.Width = this.ActualWidth;

            // Display the busy dialog
            _waitWindow.ShowDialog();
        }

    }
}
