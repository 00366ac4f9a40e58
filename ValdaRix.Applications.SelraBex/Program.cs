namespace ValdaRix.Applications.SelraBex
{
  using System;
  using System.Windows.Forms;
  using System.Threading;
  using ValdaRix.Common.Logger;

   /// <summary>Main entry for DCS View executable.  Modified fromo windows pattern</summary>
   internal static class Program
   {
     /// <summary>
     /// Main entrypoint to application
     /// </summary>
     [STAThread]
     static void Main( string[] args )
     {
       // we do not want more than one instance of the viewer running - this is expensive on memory and susceptibile to multiple client syndrome.
       Mutex _mutex = null;

       try
        {
           // Success means a mutex with this name already exists, normally held by another copy.
           // Only WaitHandleCannotBeOpenedException is caught, so other failures such as denied
           // access end the program here.
           _mutex = Mutex.OpenExisting("SELRABEXRUNONLYONCE");
           // OK, we didn't get a Mutex exception, so another instance holds it.
        }
        catch (System.Threading.WaitHandleCannotBeOpenedException ex)
        { }

       if (_mutex == null)
       {
         // Created owned by this thread, and it stays owned until the process exits.
         _mutex = new Mutex(true,"SELRABEXRUNONLYONCE");
       }
       else
       {
          // The handle is closed before asking, so a copy started this way holds no mutex and
          // later starts still see the first copy's mutex.
          _mutex.Close();
          // explain why another instance may be running and let the user decide.
          string title = string.Format("There is either another instance of {0} running or an instance of the {0} did not shut down properly.\n",  Application.ProductName);
          title += string.Format("Enter <OK> if you are sure that {0} is not already running an you would like to run this instance of {0}.", Application.ProductName);

          DialogResult dr = MessageBox.Show(title,"Multiple Instances Error", MessageBoxButtons.OKCancel);

          if ( dr == DialogResult.OK)
          {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
               SelraBexForm mainForm = new SelraBexForm();
               mainForm.NoRegistry = false;

               Application.Run(mainForm);
            }
            catch (Exception ex)
            {
              MessageBox.Show(string.Format("Unrecoverable Error: {0}.\nPlease contact ValdaRix Technical Support.", ex.Message),"Execution Error",MessageBoxButtons.OKCancel,MessageBoxIcon.Error);
            }
          }

         // Returns whichever button was chosen, so the startup below runs only for the copy that
         // created the mutex.
         return;

       }

       // Thrown outside any try, so the process ends unhandled while owning the mutex, which
       // Windows then marks abandoned.
       if (args.Length>0 && args[0].CompareTo("CRASHTEST")==0)
       {
         throw new UnauthorizedAccessException();
       }

       Application.EnableVisualStyles();
       Application.SetCompatibleTextRenderingDefault(false);

       try
       {
         Application.Run(new SelraBexForm());
       }
       catch (Exception ex)
       {
         // The OK/Cancel choice is ignored, and the program ends either way.
         MessageBox.Show(string.Format("Unrecoverable Error: {0}.\nPlease contact ValdaRix Technical Support.", ex.Message),"Execution Error",MessageBoxButtons.OKCancel,MessageBoxIcon.Error);
       }

       // keep the single instance mutex alive while the viewer runs
       GC.KeepAlive(_mutex);
     }
   }
}
