/*
 * Runs the viewer's output commands by raising their ribbon buttons and checks what they produce.
 * The outputs are: on-screen labels, fonts, overlays and presentation states, the header dump,
 * printed PostScript, jobs queued on a private CUPS server, exported DICOM and JPEG files, a DICOM
 * send to storescp, the results page, help, about and exit. Answering runs a command while a timer
 * answers each modal dialog once and collects each answer's return value. Run starts external
 * programs and waits for a readiness check, and each test's finally stops them and removes its
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DicomObjects;
using ValdaRix.Applications.SelraBex;
using Xunit;

namespace SelraBex.Tests
{
	/// <summary>
	/// The viewer's output jobs (issue 10): labels, overlays and presentation states, header dump,
	/// print, export, send, results, help, about and exit, each run from its ribbon item on the
	/// sample disc's study; modal dialogs are answered from a timer on the UI thread.
	/// </summary>
	public class OutputTests
	{
		/// <summary>Answers each dialog that opens (once) while the form's job runs; the answers'
		/// texts (a message box's text, else the dialog's title) are collected.</summary>
		static List<string> Answering(Action job, Func<Form, string> answer)
		{
			// done holds the dialogs already answered, so a dialog that is still visible on the
			// next tick is not answered again.
			var seen = new List<string>();
			var done = new HashSet<Form>();
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					// Answered from the queue, so that a dialog the answer opens gets its own answer.
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						if (f.Visible && f.Modal && done.Add(f))
							f.BeginInvoke((Action)(() => seen.Add(answer(f))));
				};
				timer.Start();
				// job blocks inside the modal loops while dialogs are open. The timer is disposed
				// once job returns, so any dialog opened after that goes unanswered.
				job();
			}
			return seen;
		}

		static string MessageText(Form f)
		{
			// When the form has a private msgbox_text field, its value is returned; otherwise the
			// form's title is.
			FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			return text == null ? f.Text : (string)text.GetValue(f);
		}

		static T Item<T>(SelraBexForm form, string name)
		{
			return Viewer.Get<T>(form, name);
		}

		static int Grey(DicomImage img)
		{
			// The green channel of the centre pixel serves as a grey level for telling whether the
			// rendering changed.
			using (Bitmap b = (Bitmap)img.Bitmap())
				return b.GetPixel(b.Width / 2, b.Height / 2).G;
		}

		[Fact]
		public void LabelsFontsOverlaysMarkupAndPresentationStates()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				DicomImage img = Viewer.Screen(form).Images[0];
				Assert.NotNull(img.PresentationState);
				// The label count and the centre grey are saved here for comparison after toggling
				// labels and the presentation state off and back on.
				int labels = img.Labels.Count;
				int lung = Grey(img);
				img.DataSet.Remove(Keyword.StudyID);

				Item<ButtonItem>(form, "Labelbutton").RaiseClick();
				// Labelbutton removes some labels and unchecks ShowHideLabels; ShowHideLabels then
				// restores the full count on the image now on screen.
				Assert.True(img.Labels.Count < labels);
				Assert.False(Item<ButtonItem>(form, "ShowHideLabels").Checked);
				Item<ButtonItem>(form, "ShowHideLabels").RaiseClick();
				Assert.Equal(labels, Viewer.Screen(form).Images[0].Labels.Count);
				Assert.True(Item<ButtonItem>(form, "ShowHideLabels").Checked);
				// The Patient ID shows without a Study ID; the MR's field strength comes with its station name.
				Assert.Contains(img.Labels.Cast<DicomLabel>(), l => l.Text.Contains("[PatientID]"));
				Assert.Contains(Viewer.Screen(form).Images[4].Labels.Cast<DicomLabel>(), l => l.Text.StartsWith("1.5T MRSTATION"));

				ComboBoxItem sizes = Item<ComboBoxItem>(form, "comboFontSize"), fonts = Item<ComboBoxItem>(form, "comboFont");
				// Size 20, a font family other than the current one and bold all land in the
				// shared DicomLabel.Fonts[3]; a second bold click clears bold.
				sizes.SelectedItem = sizes.Items.Cast<object>().First(i => i.ToString() == "20");
				string family = fonts.Items.Cast<string>().First(f => f != DicomLabel.Fonts[3].Name);
				fonts.SelectedItem = family;
				Item<ButtonItem>(form, "buttonFontBold").RaiseClick();
				Assert.Equal(20f, DicomLabel.Fonts[3].Size);
				Assert.True(DicomLabel.Fonts[3].Bold);
				Assert.Equal(family, DicomLabel.Fonts[3].Name);
				Item<ButtonItem>(form, "buttonFontBold").RaiseClick();
				Assert.False(DicomLabel.Fonts[3].Bold);

				Item<ButtonItem>(form, "ShowHideOverlays").RaiseClick();
				Assert.False(img.OverlayVisible[0]);
				Item<ButtonItem>(form, "ShowHideMitraMarkup").RaiseClick();
				Assert.False(Item<ButtonItem>(form, "ShowHideMitraMarkup").Checked);

				Item<ButtonItem>(form, "ShowHideGSPS").RaiseClick();
				img = Viewer.Screen(form).Images[0];
				// Toggling GSPS replaces the image on screen, so img is fetched again each time.
				// Without the presentation state the centre grey differs, and it returns once GSPS
				// is back on.
				Assert.Null(img.PresentationState);
				Assert.NotEqual(lung, Grey(img));
				Item<ButtonItem>(form, "ShowHideGSPS").RaiseClick();
				img = Viewer.Screen(form).Images[0];
				Assert.NotNull(img.PresentationState);
				Assert.Equal(lung, Grey(img));

				// F12 steps through the image's presentation states: a second one is put beside PR1.
				((DCSDicomImage)img).GSPresentationStates.Add(form.GSPSTable[0]);
				Viewer.Call(form, "dicomViewer1_KeyDown", Viewer.Screen(form), new KeyEventArgs(Keys.F12));
				var cycled = (DCSDicomImage)Viewer.Screen(form).Images[0];
				// One F12 press moves CurrentPresentationState to 1, which is the state added from
				// GSPSTable[0].
				Assert.Equal(1, cycled.CurrentPresentationState);
				Assert.Same(form.GSPSTable[0], cycled.PresentationState);

				// Private markup held as OB is read as well as UN.
				var marked = new DicomDataSet();
				marked.Add(0x0029, 0x0010, "LO", "MITRA OBJECT 1.0");
				marked.Add(0x0029, 0x1000, "OB", System.Text.Encoding.UTF8.GetBytes("<mitra><markup><text start=\"1,2\" text=\"Note\"/></markup></mitra>"));
				marked.Add(0x0031, 0x0010, "LO", "END");
				// GetMitraLabels is created through reflection, with a non-public constructor
				// allowed.
				Type reader = typeof(SelraBexForm).Assembly.GetType("ValdaRix.Applications.SelraBex.GetMitraLabels");
				object read = Activator.CreateInstance(reader, true);
				Viewer.Call(read, "GetLabels", marked);
				// The markup's single text element must give exactly one entry in MitraLabels.
				Assert.Single((System.Collections.IList)reader.GetProperty("MitraLabels").GetValue(read));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void HeaderDumpNamesEveryAttribute()
		{
			SelraBexForm form = Viewer.Open(Viewer.Study2);
			try
			{
				Viewer.Click(form, "NextSeriesButton_Click"); // the JPEG 2000 CT
				string dump = null;
				var seen = Answering(() => Item<ButtonItem>(form, "DICOMInfobuttonItem").RaiseClick(), f =>
				{
					// The dump is the first TextBox's text; the dialog is closed, and its title,
					// which starts with the patient name, is collected.
					dump = f.Controls.OfType<TextBox>().First().Text;
					f.Close();
					return f.Text;
				});
				Assert.Equal(1, seen.Count);
				Assert.StartsWith("ROE", seen[0]);
				Assert.Contains("# Used TransferSyntax: JPEG 2000", dump);
				Assert.Contains("(0010,0010) PN [ROE^JANE]  # 1, PatientName", dump);
				// Encapsulated pixel data: the length of its fragments.
				Match pixels = Regex.Match(dump, @"\(7fe0,0010\) OB \[(\d+) bytes\]");
				// The captured number must exceed 100 bytes; the whole dump is passed as the
				// failure message.
				Assert.True(pixels.Success && int.Parse(pixels.Groups[1].Value) > 100, dump);
				Assert.DoesNotContain("UnknownTag", dump);

				// Without a Study Date the dump still opens.
				Viewer.Screen(form).Images[Viewer.Get<int>(form, "_currindex")].DataSet.Remove(Keyword.StudyDate);
				Assert.Single(Answering(() => Item<ButtonItem>(form, "DICOMInfobuttonItem").RaiseClick(), f => { f.Close(); return f.Text; }));
			}
			finally { form.Dispose(); }
		}

		static IEnumerable<Control> All(Control c)
		{
			// Lists all descendants depth-first, each control before its children.
			return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
		}

		static Button Button(Form f, string text)
		{
			// Finds the first button with exactly this text anywhere in the form; First throws if
			// there is none.
			return All(f).OfType<Button>().First(b => b.Text == text);
		}

		static string Temp()
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "selrabex-" + Path.GetRandomFileName())).FullName;
		}

		/// <summary>Starts a program and waits (10 s at most) until ready() holds.</summary>
		static Process Run(string file, string args, Func<bool> ready, string cups = null)
		{
			// Output and error are redirected. When cups is given, it becomes the child's
			// CUPS_SERVER variable.
			var start = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			if (cups != null)
				start.EnvironmentVariables["CUPS_SERVER"] = cups;
			Process p = Process.Start(start);
			// ready is polled up to 100 times, 100 ms apart, and checked once more before the
			// assert.
			for (int i = 0; i < 100 && !ready(); i++)
				System.Threading.Thread.Sleep(100);
			Assert.True(ready(), file + " did not start");
			return p;
		}

		static bool Listening(int port)
		{
			// An open connection means the port is listening; a refusal means it is not listening
			// yet.
			try { using (new TcpClient("127.0.0.1", port)) return true; }
			catch (SocketException) { return false; }
		}

		static DicomDataSet Read(string path)
		{
			var ds = new DicomDataSet();
			ds.ReadEncrypted(path, "");
			return ds;
		}

		/// <summary>The CUPS server this thread's printing talks to (null: the default again).</summary>
		[DllImport("libcups.so.2")]
		static extern void cupsSetServer(string server);

		[Fact]
		public void PrintWithAndWithoutLabelsThroughPrinterSetup()
		{
			// A private CUPS server with one queue: Mono prints only to an installed printer. The
			// page itself goes to a file ("Print to file" in the printer setup).
			string dir = Temp(), sock = Path.Combine(dir, "cups.sock");
			foreach (string d in new[] { "spool", "cache", "state", "tmp" })
				Directory.CreateDirectory(Path.Combine(dir, d));
			// cupsd.conf listens only on a Unix socket inside the folder, and cups-files.conf puts
			// every directory and log into the folder as well.
			File.WriteAllText(Path.Combine(dir, "cupsd.conf"), "Listen " + sock + "\n<Location />\nOrder allow,deny\nAllow all\n</Location>\n");
			File.WriteAllText(Path.Combine(dir, "cups-files.conf"), string.Format("ServerRoot {0}\nRequestRoot {0}/spool\nCacheDir {0}/cache\n"
				+ "StateDir {0}/state\nTempDir {0}/tmp\nErrorLog {0}/error_log\nAccessLog {0}/access_log\nPageLog {0}/page_log\n", dir));
			// cupsd runs in the foreground and counts as ready once its socket file exists.
			Process cupsd = Run("cupsd", string.Format("-f -c {0}/cupsd.conf -s {0}/cups-files.conf", dir), () => File.Exists(sock));
			SelraBexForm form = null;
			try
			{
				// lpadmin adds an enabled queue named SelraBex with the device file:/dev/null,
				// talking to the private server through CUPS_SERVER.
				Run("lpadmin", "-p SelraBex -E -v file:/dev/null", () => true, sock).WaitForExit(10000);
				// Points this thread's CUPS library calls at the private socket before the form is
				// opened.
				cupsSetServer(sock);
				form = Viewer.Open();
				Item<ButtonItem>(form, "ImagebuttonItem").RaiseClick();
				var seen = Answering(() => Item<ButtonItem>(form, "printsetup").RaiseClick(), f =>
				{
					// The setup dialog is answered by ticking its "Print to" check box and
					// pressing OK; this must be the only dialog that opens.
					All(f).OfType<CheckBox>().First(c => c.Text.StartsWith("Print to")).Checked = true;
					Button(f, "OK").PerformClick();
					return f.Text;
				});
				var settings = Viewer.Get<System.Drawing.Printing.PrinterSettings>(form, "printerSettings1");
				Assert.Equal(new[] { "Print" }, seen);
				Assert.Equal("SelraBex", settings.PrinterName);
				Assert.True(settings.PrintToFile);

				Func<string, string> page = name =>
				{
					settings.PrintFileName = Path.Combine(dir, name);
					// Printing to a file must open no dialog; the file that was written is
					// returned for comparison.
					Assert.Empty(Answering(() => Item<ButtonItem>(form, "PrintbuttonItem").RaiseClick(), MessageText));
					return File.ReadAllText(settings.PrintFileName);
				};
				string labelled = page("labels.ps");
				// PrintLabels switches label printing off and changes its caption to "Print with
				// Labels", so the plain page must differ from the labelled one.
				Item<ButtonItem>(form, "PrintLabels").RaiseClick();
				Assert.Equal("Print with Labels", Item<ButtonItem>(form, "PrintLabels").Text);
				string plain = page("plain.ps");
				Assert.StartsWith("%!PS", plain);
				Assert.Contains("image", plain);
				Assert.NotEqual(plain, labelled);

				// Two copies to the queue (stopped, so the jobs wait there): two jobs of one copy each.
				Run("cupsdisable", "SelraBex", () => true, sock).WaitForExit(10000);
				settings.PrintToFile = false;
				settings.Copies = 2;
				// With two copies, Copies must still read 2 afterwards, and the stopped queue must
				// hold two jobs, none of them listed as several copies.
				Assert.Empty(Answering(() => Item<ButtonItem>(form, "PrintbuttonItem").RaiseClick(), MessageText));
				Assert.Equal(2, settings.Copies);
				string queue = Run("lpq", "-l -P SelraBex", () => true, sock).StandardOutput.ReadToEnd();
				Assert.Equal(2, Regex.Matches(queue, @"\[job \d+").Count);
				Assert.DoesNotContain("copies of", queue);
			}
			finally
			{
				form?.Dispose();
				// Passing null returns CUPS to its default server; cupsd is killed and awaited
				// before its folder is deleted.
				cupsSetServer(null);
				cupsd.Kill();
				cupsd.WaitForExit(5000);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void ExportDicomFilesAndJpeg()
		{
			SelraBexForm form = Viewer.Open();
			string dir = Temp();
			try
			{
				var seen = Answering(() => Item<ButtonItem>(form, "DICOMFileExportButton").RaiseClick(), f =>
				{
					if (f is DicomExport)
					{
						f.Controls.OfType<TextBox>().First().Text = dir;
						Button(f, "OK").PerformClick();
					}
					else
						f.Close();
					return MessageText(f);
				});
				// The message box is answered while the export dialog's OK is still running, so
				// its text comes before the dialog's title.
				Assert.Equal(new[] { "8 files written to " + dir + ".", "Export DICOM files" }, seen);
				// The source files are keyed by SOP Instance UID (0008,0018), so each written file
				// can be matched to its original.
				var source = Directory.GetFiles(Path.Combine(Application.StartupPath, "IMAGES")).Select(Read)
					.ToDictionary(ds => ds[0x00080018].Value.ToString());
				foreach (string file in Directory.GetFiles(dir))
				{
					DicomDataSet written = Read(file), original = source[written[0x00080018].Value.ToString()];
					// Every attribute's group, element, VR and value must agree, in order, and the
					// pixel data (7FE0,0010) must be byte-identical.
					Assert.Equal(original.Select(a => a.Group + "," + a.Element + a.VR + a), written.Select(a => a.Group + "," + a.Element + a.VR + a));
					Assert.Equal(original[0x7FE00010].RawData, written[0x7FE00010].RawData);
				}

				string jpeg = Path.Combine(dir, "ct1.jpg");
				Answering(() => Item<ButtonItem>(form, "Exportbutton").RaiseClick(), f =>
				{
					// The save dialog's file name box, prefilled with CT1.jpg, is given the full
					// target path.
					All(f).OfType<ComboBox>().First(c => c.Text == "CT1.jpg").Text = jpeg;
					Button(f, "Save").PerformClick();
					return f.Text;
				});
				DicomImage img = Viewer.Screen(form).Images[0];
				using (var shown = (Bitmap)Image.FromFile(jpeg))
				using (var screen = (Bitmap)img.Bitmap())
				{
					Assert.Equal(screen.Size, shown.Size);
					// JPEG is lossy, so at (16,16) the saved pixel may differ from the on-screen
					// rendering by up to 8 in green.
					Assert.InRange(shown.GetPixel(16, 16).G - screen.GetPixel(16, 16).G, -8, 8);
				}
			}
			finally
			{
				form.Dispose();
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void DicomSendStoresTheStudyOnStorescp()
		{
			string dir = Temp();
			// A free port is taken from a briefly opened listener and handed to storescp.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// storescp stores what it receives in dir under the AE title STORESCP; it counts as
			// ready once the port accepts connections.
			Process storescp = Run("storescp", string.Format("-od {0} -aet STORESCP {1}", dir, port), () => Listening(port));
			SelraBexForm form = null;
			try
			{
				form = Viewer.Open();
				var seen = Answering(() => Item<ButtonItem>(form, "DicomSendButton").RaiseClick(), f =>
				{
					if (f is DICOMSend)
					{
						f.Controls.OfType<NumericUpDown>().First().Value = port;
						Button(f, "OK").PerformClick();
					}
					else
						f.Close();
					return MessageText(f);
				});
				// The summary message comes first, because it opens while the send dialog's OK is
				// still running.
				Assert.Equal(new[] { "8 objects sent to STORESCP at 127.0.0.1:" + port + ".", "DICOM send" }, seen);
				// The expected objects are the images on screen plus the presentation states in
				// GSPSTable, keyed by SOP Instance UID; each stored file must match its original's
				// name and pixel data.
				var sent = Viewer.Screen(form).Images.Cast<DicomImage>().Select(i => i.DataSet).Concat(form.GSPSTable)
					.ToDictionary(ds => ds[0x00080018].Value.ToString());
				string[] stored = Directory.GetFiles(dir);
				Assert.Equal(8, stored.Length);
				foreach (DicomDataSet ds in stored.Select(Read))
				{
					DicomDataSet original = sent[ds[0x00080018].Value.ToString()];
					Assert.Equal(original.Name, ds.Name);
					Assert.Equal(original[0x7FE00010].RawData, ds[0x7FE00010].RawData);
				}
			}
			finally
			{
				form?.Dispose();
				storescp.Kill();
				storescp.WaitForExit(5000);
				Directory.Delete(dir, true);
			}
		}

		/// <summary>Mono's WebBrowser has no engine, so the results window opens (after finding and
		/// decrypting results.xml and transforming it) without drawing the page; the page it
		/// computes is checked on its own.</summary>
		[Fact]
		public void ResultsPageFromPlainAndEncryptedDisc()
		{
			SelraBexForm form = Viewer.Open();
			string encrypted = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "disc-encrypted"));
			try
			{
				// The first run has no password and must fail with "Invalid password"; after
				// _password is set, the second run opens the window.
				Viewer.Set(form, "_startingDataDir", encrypted);
				Func<Form, string> close = f => { f.Close(); return f is ResultsForm ? "results window" : MessageText(f); };
				string[] seen = Answering(() => Item<ButtonItem>(form, "ResultsButton").RaiseClick(), close).ToArray();
				Viewer.Set(form, "_password", "1234");
				seen = seen.Concat(Answering(() => Item<ButtonItem>(form, "ResultsButton").RaiseClick(), close)).ToArray();
				string file = Path.Combine(encrypted, "results", "results.xml");
				Assert.Equal(new[] {
					"Fatal error loading results from " + file + ". Invalid password",
					"results window"
				}, seen);

				var results = new ResultsForm("", Application.StartupPath, "", Viewer.Screen(form).Images[0]);
				var xml = new System.Xml.XmlDocument();
				xml.Load(Path.Combine(Application.StartupPath, "results", "results.xml"));
				// The page is built by calling GenerateResultsHtmlForStudy directly; a study that
				// has no results gives an empty string.
				string html = (string)Viewer.Call(results, "GenerateResultsHtmlForStudy", xml, Viewer.Study1);
				Assert.Contains("<h2>Results: Sample study 1</h2>", html);
				Assert.Contains("<th>ReportText</th>", html);
				Assert.Contains("No acute findings.", html);
				Assert.Equal("", (string)Viewer.Call(results, "GenerateResultsHtmlForStudy", xml, Viewer.Study2));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void HelpAboutAndExit()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				// No help file ships on the disc and Mono has no CHM viewer: F1 is taken, nothing opens.
				Message key = Message.Create(form.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero);
				Assert.Empty(Answering(() => Assert.True((bool)Viewer.Call(form, "ProcessCmdKey", key, Keys.F1)), MessageText));
				string about = null;
				// Only the about box opens; its title and the start of its text are checked.
				Assert.Equal(new[] { "About SelraBex" }, Answering(() => Item<ButtonItem>(form, "SelraBexAbout").RaiseClick(), f =>
				{
					about = f.Controls.OfType<TextBox>().First().Text;
					f.Close();
					return f.Text;
				}));
				Assert.StartsWith("Warning: In the interest of patient privacy", about);

				// Exit must dispose the form; the Dispose in finally then adds nothing.
				Item<ButtonItem>(form, "ExitbuttonItem").RaiseClick();
				Assert.True(form.IsDisposed);
			}
			finally { form.Dispose(); }
		}
	}
}
