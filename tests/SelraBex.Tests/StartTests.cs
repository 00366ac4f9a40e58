/*
 * Runs the viewer end to end in a separate mono process. Each test stages a temporary folder with
 * the encrypted sample disc and the built program, compiles the driver source into it, and reads
 * back the lines the driver prints. The two facts compare those lines with the expected codes
 * typed and messages seen. The folder is removed whether the run passes, fails to compile or times
 * out.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace SelraBex.Tests
{
	/// <summary>
	/// The start job: SelraBex's own Program.Main runs in a process started from a copy of the
	/// encrypted sample disc (the viewer looks for dicomdir beside the program). A small driver
	/// program in the same folder answers the dialogs from a timer on the UI thread and prints what
	/// it saw; it ends the process at the copy check's answer or at the exit notice after Cancel.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// Each visible form is handled once, through the done set. Codes are typed in argument
		/// order, and an empty string is typed once they run out. An Invalid Password message gets
		/// Retry while codes remain, else Cancel. For example, with codes 999 and 1234, next is 1
		/// after the first code, so the answer is Retry; with 999 alone it is Cancel.
		/// </summary>
		const string Driver = @"
using System; using System.Linq; using System.Reflection; using System.Windows.Forms;
static class Driver {
	[STAThread] static void Main(string[] codes) {
		int next = 0;
		var done = new System.Collections.Generic.HashSet<Form>();
		var timer = new Timer { Interval = 100 };
		timer.Tick += delegate {
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) {
				if (!f.Visible || !done.Add(f)) continue;
				if (f.GetType().Name == ""PassWordForm"") {
					string code = next < codes.Length ? codes[next++] : """";
					Console.WriteLine(""code "" + code);
					f.Controls.OfType<TextBox>().First().Text = code;
					((IButtonControl)f.AcceptButton).PerformClick();
				} else if (f.GetType().Name == ""MessageBoxForm"") {
					string text = (string)f.GetType().GetField(""msgbox_text"", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
					Console.WriteLine(""message "" + text);
					if (text.StartsWith(""Invalid copy"") || text.Contains(""will now exit"")) Environment.Exit(0);
					f.DialogResult = text.Contains(""Invalid Password"") && next < codes.Length ? DialogResult.Retry
						: text.Contains(""Invalid Password"") ? DialogResult.Cancel : DialogResult.OK;
				}
			}
		};
		timer.Start();
		Assembly.LoadFrom(AppDomain.CurrentDomain.BaseDirectory + ""SelraBex.exe"").EntryPoint.Invoke(null, new object[] { new string[0] });
	}
}";

		static string Repo()
		{
			// Walks up from the base directory to the first ancestor holding the encrypted disc;
			// at the root Parent is null, the loop ends and the throw follows.
			for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "tests", "disc-encrypted", "dicomdir")))
					return d.FullName;
			throw new FileNotFoundException("No sample disc: run bash stubs/SampleDisc/make-disc.sh tests/disc");
		}

		static void Copy(string from, string to)
		{
			// Directories are made before files so every copied file's folder exists; paths map by
			// swapping the source prefix for the destination.
			foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(dir.Replace(from, to));
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
				File.Copy(file, file.Replace(from, to));
		}

		/// <summary>Starts SelraBex on a fresh copy of the encrypted disc, typing the codes in turn.</summary>
		static string[] Start(params string[] codes)
		{
			string repo = Repo();
			// A random name keeps repeated runs from sharing a folder.
			string disc = Path.Combine(Path.GetTempPath(), "selrabex-" + Path.GetRandomFileName());
			string bin = Path.Combine(repo, "ValdaRix.Applications.SelraBex", "bin", "Debug", "net48");
			Copy(Path.Combine(repo, "tests", "disc-encrypted"), disc);
			// This puts SelraBex.exe beside dicomdir, where the driver loads it from its own base
			// directory.
			Copy(bin, disc);
			try
			{
				CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll" },
					Path.Combine(disc, "driver.exe")) { GenerateExecutable = true };
				CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options, Driver);
				Assert.False(built.Errors.HasErrors, built.Errors.Count > 0 ? built.Errors[0].ToString() : "");
				// The config is copied so the driver process, which hosts SelraBex's entry point,
				// reads the same settings.
				File.Copy(Path.Combine(disc, "SelraBex.exe.config"), Path.Combine(disc, "driver.exe.config"));

				ProcessStartInfo start = new ProcessStartInfo("mono", "driver.exe " + string.Join(" ", codes))
				{
					WorkingDirectory = disc, UseShellExecute = false, RedirectStandardOutput = true
				};
				// Lets mono match file names regardless of case.
				start.EnvironmentVariables["MONO_IOMAP"] = "all";
				using (Process p = Process.Start(start))
				{
					// Output is read before waiting so a full pipe cannot stall the child; after a
					// kill, it holds whatever was printed.
					var output = p.StandardOutput.ReadToEndAsync();
					if (!p.WaitForExit(60000))
						p.Kill();
					return output.Result.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			finally
			{
				Directory.Delete(disc, true);
			}
		}

		[Fact]
		public void EncryptedDisc_WrongCodeRetries_RightCodePasses_CopyCheckRefuses()
		{
			// The first code gets Retry because a second remains; the second passes, and the copy
			// check's message ends the process.
			Assert.Equal(new[] {
				"code 999",
				"message You have entered an Invalid Password. ",
				"code 1234",
				"message Invalid copy of ValdaRix DicomViewer. Please contact ValdaRix Systems Technical Support."
			}, Start("999", "1234"));
		}

		[Fact]
		public void EncryptedDisc_CancelAfterWrongCode_Exits()
		{
			// With one code, the invalid password gets Cancel, and the exit notice ends the
			// driver.
			Assert.Equal(new[] {
				"code 999",
				"message You have entered an Invalid Password. ",
				"message The application will now exit."
			}, Start("999"));
		}
	}
}
