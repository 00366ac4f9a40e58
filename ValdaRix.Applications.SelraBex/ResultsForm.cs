/*
 * Shows the stored results for one DICOM study as HTML in a browser tab. The constructor copies
 * the study's identity from the first image and builds a one-tab control whose BrowserItem is kept
 * in ItemList. The caller then runs Initialize, which searches a drive for results.xml, decrypts
 * it with the password if needed, and selects the Study whose StudyInstanceUID matches. It runs
 * that Study through an XSL stylesheet and puts the resulting HTML in a new WebBrowser on the
 * first tab. The rest of the file is small helpers: UID tests on XML strings, a holder pairing
 * each tab with its browser, a lazy stylesheet resource accessor and a label record.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ValdaRix.Common.AppPaths;
using DicomObjects;
using System.Text;
using System.Collections.Generic;

namespace ValdaRix.Applications.SelraBex
{
    public partial class ResultsForm : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// When empty, Initialize searches the whole drive that holds the application's startup
		/// folder.
		/// </summary>
		private string _startingDirectory="";
		private string _resultsText="";
		private string _studyInstanceUID="";
		private string _patientName="";
		/// <summary>
		/// Used only to decrypt results.xml when DicomGlobal reports the file as encrypted.
		/// </summary>
		private string _password = "";
		/// <summary>
		/// Initialize writes only into ItemList[0], so the list must hold at least one item before
		/// it runs; the constructor and ResultsForm_Load each create that first item.
		/// </summary>
		private List<BrowserItem> ItemList;

		private string _patientID = "";

        /// <summary>
        /// Used only for the tab caption; they stay at default(DateTime) and null if reading them
        /// from the image fails.
        /// </summary>
        private DateTime _studyDate;
        private string _studyDescription;

        private DevComponents.DotNetBar.TabControl tabControlxx1;

		/// <summary>
		/// ResultsText is only stored; the page shown comes from results.xml, which Initialize
		/// finds on disk.
		/// </summary>
		public ResultsForm(string ResultsText, string StartDir, string Password, DicomImage firstimage)
		{
			InitializeComponent();
			
			try
			{
				// The fields are read in this order inside one try, so an exception (null image,
				// missing element, or a Study Date that is not a DateTime) leaves earlier fields
				// filled and later ones at their initial values.
				_studyInstanceUID = firstimage.StudyUID;
				_patientName = firstimage.Name;
				_patientID = firstimage.PatientID;

				_studyDescription = firstimage.StudyDescription;

                // Element (0008,0020) is the DICOM Study Date; the cast succeeds only when the
                // library returns its value boxed as a DateTime.
                _studyDate = (DateTime) firstimage.DataSet[0x0008, 0x0020].Value;
            }
            catch (Exception e)
            {
                
            }
            _resultsText = ResultsText;
			_startingDirectory = StartDir;
			_password = Password;

			ItemList = new List<BrowserItem>();

			XmlDocument xmld = new XmlDocument();

            // InitializeComponent leaves components null, so this container is created here; the
            // tab item built with it is then disposed through the Dispose override.
            this.components = new System.ComponentModel.Container();
            this.tabControlxx1 = new DevComponents.DotNetBar.TabControl();
            TabControlPanel tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
            DevComponents.DotNetBar.TabItem tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            System.Windows.Forms.WebBrowser webBrowser2 = new System.Windows.Forms.WebBrowser();

            // Only this tab control goes into ResultsPanel; the designer's webBrowser1 is never
            // added to a control collection, so the browser the user sees is the one Initialize
            // creates.
            this.ResultsPanel.Controls.Add(this.tabControlxx1);

            this.tabControlxx1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.tabControlxx1.CanReorderTabs = true;
            this.tabControlxx1.Controls.Add(tabControlPanel2);
            this.tabControlxx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlxx1.Location = new System.Drawing.Point(0, 0);
            this.tabControlxx1.Name = "tabControl1";
            this.tabControlxx1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControlxx1.SelectedTabIndex = 1;
            this.tabControlxx1.Size = new System.Drawing.Size(590, 314);
            this.tabControlxx1.TabIndex = 0;
            this.tabControlxx1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControlxx1.Tabs.Add(tabItem1);
            this.tabControlxx1.Text = "tabControl1";

            // 
            // tabItem1
            // 
            tabItem1.AttachedControl = tabControlPanel2;
            tabItem1.Name = "tabItem1";
            tabItem1.Text = "tabItem1";
            // 
            // tabControlPanel2
            // 
            tabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlPanel2.Location = new System.Drawing.Point(0, 26);
            tabControlPanel2.Name = "tabControlPanel1";
            tabControlPanel2.Padding = new System.Windows.Forms.Padding(1);
            tabControlPanel2.Size = new System.Drawing.Size(590, 288);
            tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(233)))), ((int)(((byte)(240)))));
            tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            tabControlPanel2.Style.BorderColor.Color = System.Drawing.SystemColors.ControlDark;
            tabControlPanel2.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            tabControlPanel2.Style.GradientAngle = 90;
            tabControlPanel2.TabIndex = 1;
            tabControlPanel2.TabItem = tabItem1;

            // Pairing the tab item with its panel lets Initialize reach the panel through
            // TabItem.AttachedControl and dock the browser inside it.
            BrowserItem tabitem = new BrowserItem();
            tabitem.TabControlPanel = tabControlPanel2;
            tabitem.TabItem = tabItem1;

            ItemList.Add(tabitem);
		}


        /// <summary>
        /// Depth-first search: all files of a folder are tested before any subfolder, and the first
        /// hit ends the whole walk. With D:\a\results.xml and D:\b\results.xml, the result is
        /// whichever of a or b Directory.GetDirectories lists first.
        /// </summary>
        static public bool ProcessDirectory(string targetDirectory, string searchstr, ref string resultstr)
        {
            // Process the list of files found in the directory.
            bool resultfound = false;

            string[] fileEntries;
            try
            {
                // Only this call is guarded; an exception from Directory.GetDirectories below, or
                // any other IO error, goes on to the caller.
                fileEntries = Directory.GetFiles(targetDirectory);
            }
            catch (UnauthorizedAccessException)
            {
                // A folder the user may not read is passed over.
                return false;
            }
            foreach (string fileName in fileEntries)
            {
                // resultstr is filled only on a match, so on a miss the caller's value stays
                // unchanged.
                if (ProcessFile(fileName, searchstr, ref resultstr))
                {
                    resultfound = true;
                    break;
                }
            }

            if (!resultfound)
            {
                // Recurse into subdirectories of this directory.
                string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
                foreach (string subdirectory in subdirectoryEntries)
                {
                    // resultstr is passed by ref through each level, so the path found deep in the
                    // tree reaches the top caller directly.
                    if (ProcessDirectory(subdirectory, searchstr, ref resultstr))
                    {
                        resultfound = true;
                        break;
                    }
                }
            }


            return resultfound;
        }

        /// <summary>
        /// Only the file name is compared, never the folder part of path.
        /// </summary>
        static public bool ProcessFile(string path, string searchstr, ref string resultStr)
        {
            FileInfo fileinfo = new FileInfo(path);
            // Both sides are upper-cased first, so "C:\x\Results.XML" matches "results.xml"
            // ("RESULTS.XML" equals "RESULTS.XML") and resultStr becomes the full path.
            if (fileinfo.Name.ToUpper().CompareTo(searchstr.ToUpper()) == 0)
            {
                resultStr = path;
                return true;
            }
            return false;
        }

        public string StartingDirectory
		{
			set
			{
				_startingDirectory = value;
			}
			get
			{
				return _startingDirectory;
			}
		}
		public string StudyInstanceUID
		{
			set
			{
				_studyInstanceUID = value;
			}
			get
			{
				return _studyInstanceUID;
			}
		}

		public string PatientName
		{
			set
			{
				_patientName = value;
			}
			get
			{
				return _patientName;
			}
		}

        public string PatientID
        {
            set
            {
                _patientID = value;
            }
            get
            {
                return _patientID;
            }
        }

		/// <summary>
		/// Write-only; the text becomes the GroupPanel's caption.
		/// </summary>
		public  string SetHeaderTitle
		{
			set
			{
				ResultsPanel.Text = value;
			}
		}

        /// <summary>
        /// load the internal transform.xsl as a string
        /// </summary>
        /// <returns>The transform</returns>
        private string LoadTransformXslFromResource()
        {

            string transform = string.Empty;
            try
            {
                Assembly a = Assembly.GetExecutingAssembly();
                // The name is the default namespace plus the file name; if no such embedded
                // resource exists, the stream is null and an empty string is returned.
                string resName = string.Format("{0}.{1}", "ValdaRix.Applications.SelraBex", "Transform.xsl");
                using (Stream stream = a.GetManifestResourceStream(resName))
                {
                    if (stream != null)
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            transform = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Continue anyway
            }
            // Any failure also yields an empty string; a caller that passes it to
            // XmlDocument.LoadXml gets an XmlException.
            return transform;
        }

		/// <summary>
		/// Generates the html for the results of the given study found in the results document
		/// </summary>
		private string GenerateResultsHtmlForStudy(XmlDocument xmldoc, string studyinstanceuid)
		{
			string htmlResults = string.Empty;
            try
            {
                XmlNode doc = xmldoc.DocumentElement;
                XmlNode studyNode = null;

                // Selects Study elements under root-level Patient elements whose
                // Results/StudyInstanceUID text equals the UID, which is placed inside single
                // quotes in the expression.
                XmlNodeList nodelist = doc.SelectNodes(String.Format("./Patient/Study[Results/StudyInstanceUID='{0}']", studyinstanceuid));
                if (nodelist != null && nodelist.Count > 0)
                {
                    // When several Study elements match, only the first in document order is
                    // rendered.
                    studyNode = nodelist[0];

                    //load the xsl here
                    XslCompiledTransform xslt = new XslCompiledTransform();
                    // A transform.xsl beside the executable takes priority over the embedded one,
                    // so the page layout can be changed without a rebuild.
                    string xslpath = Path.Combine(Application.StartupPath, "transform.xsl");
					// load the transform (give priority to the external file)
					if (File.Exists(xslpath))
					{
						xslt.Load(xslpath);
					}
					else
					{
						XmlDocument resource_doc = new XmlDocument();
						// If the embedded resource was not found, LoadXml receives an empty string
						// and throws; Initialize's outer catch turns that into its "Fatal error"
						// message.
						resource_doc.LoadXml(LoadTransformXslFromResource());
						xslt.Load(resource_doc);
					}

                    // Pass no parameters to the stylesheet
                    XsltArgumentList argList = new XsltArgumentList();

                    XmlDocument resultNode = new XmlDocument();
                    // Copying the Study into its own document makes that Study the stylesheet's
                    // whole input, so no other Study or Patient in results.xml is visible to it.
                    resultNode.LoadXml(studyNode.OuterXml);

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        xslt.Transform(resultNode, argList, memoryStream);
                        // The transform leaves the position at the end of the stream; without
                        // rewinding, ReadToEnd would return an empty string.
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        using (StreamReader sr = new StreamReader(memoryStream))
                        {
                            htmlResults = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception reaches Initialize unchanged, where it becomes the "Fatal error"
                // message.
                throw;
            }

			return htmlResults;
		}


		/// <summary>
		/// Returns true once the page is handed to the browser; on false, errormessage says why.
		/// The preset message is what the caller sees when no results.xml is found.
		/// </summary>
		public bool Initialize(ref string errormessage)
		{
			bool success = true;
			errormessage = "No results available";

			string root = "";
			DirectoryInfo startdir;
			if (_startingDirectory != "")
			{        
				startdir = new DirectoryInfo(_startingDirectory);

				// With StartDir "D:\Exam" and a folder "D:\Exam\results", the search starts at
				// "D:\Exam"; without that folder it starts at "D:\". The file may then be found
				// anywhere under that root, not only inside "results".
				if (Directory.Exists(Path.Combine(startdir.FullName,"results")))
				{
					root = startdir.FullName;
				}
				else
					root = Directory.GetDirectoryRoot(_startingDirectory);
			}

			else
				root = Directory.GetDirectoryRoot(Application.StartupPath);
			
			
			string FileName="";
			// The root choice and search run outside the try below, so their exceptions leave
			// Initialize instead of setting errormessage.
			if (!ProcessDirectory(root, "results.xml", ref FileName))
				return false;
			
			XmlDocument results_doc = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities that the file
			// references.
			results_doc.XmlResolver = null;
			try
			{
				if (DicomGlobal.IsEncrypted(FileName))
				{
					// The decrypted text is written to a temporary file, and the finally block
					// deletes it whether or not loading succeeds.
					string tempfile = AppPaths.GetUserTempFileName();
					Directory.CreateDirectory(AppPaths.GetUserAppDataPath());
					DicomGlobal.Decrypt(FileName, tempfile, _password);
					try
					{
						results_doc.Load(tempfile);
					}
					catch (Exception)
					{
						success = false;
						errormessage = String.Format("Unable to load (encrypted) results data ({0})", FileName);
					}
					finally
					{
						File.Delete(tempfile);
					}
				}
				else
				{
					try
					{
						results_doc.Load(FileName);
					}
					catch (Exception ex)
					{
						errormessage = String.Format("Unable to load results data ({0})", FileName);				
						success = false;
					}
				}

				// Both load branches set success to false only on failure, with errormessage
				// already set to match.
				if (!success)
					return false;

                // We are loading results for the study in question here
                string htmlresults = GenerateResultsHtmlForStudy(results_doc, _studyInstanceUID);
                if (String.IsNullOrEmpty(htmlresults))
                {
                    errormessage = String.Format("Unable to interpret XML results data ({0}). XSL processing returned nothing.", FileName);
                    return false;
                }

                // A fresh browser is created for each call and docked into the panel of the first
                // tab.
                ItemList[0].WebBrowser1 = new System.Windows.Forms.WebBrowser();
                // add the webbroweser to the tab panels
                ItemList[0].TabItem.AttachedControl.Controls.Add(ItemList[0].WebBrowser1);
                ItemList[0].WebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
                ItemList[0].WebBrowser1.Location = new System.Drawing.Point(1, 1);
                ItemList[0].WebBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
                ItemList[0].WebBrowser1.Name = "webBrowserResults";
                ItemList[0].WebBrowser1.Size = new System.Drawing.Size(588, 286);
                ItemList[0].WebBrowser1.TabIndex = 0;
                // The page is handed over as DocumentText, which the browser loads once its blank
                // document is ready; navigation runs asynchronously, so Document is not there yet.
                ItemList[0].WebBrowser1.DocumentText = htmlresults;



                // With description "CT HEAD" the caption is "CT HEAD - " plus the study date in
                // the current culture's short format; a null description gives a caption beginning
                // " - ".
                ItemList[0].TabItem.Text = this._studyDescription + " - " + this._studyDate.ToShortDateString();

                ItemList[0].WebBrowser1.Refresh();

				return true;
			}
			catch (Exception ex)
			{
				// Reached by failures in decryption, in loading or running the stylesheet, or in
				// setting up the browser.
				errormessage = String.Format("Fatal error loading results from {0}. {1}", FileName, ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Searches every descendant StudyInstanceUID, not only direct children, and compares
		/// InnerXml. Escaped characters are compared in their escaped form, using culture-sensitive
		/// string comparison.
		/// </summary>
		private bool IsNodePartofStudy(string XMLString, string StudyInstanceUID)
		{
			bool ret=false;
			
			XmlDocument thedoc= new XmlDocument();
			thedoc.LoadXml(XMLString);
			XmlNodeList siunlist = thedoc.GetElementsByTagName("StudyInstanceUID");

			if (siunlist.Count == 0)
			{
				ret = false;
			}
			else
			{
				for (int i=0; i<siunlist.Count; i++)
				{
					if  (siunlist[i].InnerXml.CompareTo(StudyInstanceUID) == 0)
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}
		        

		/// <summary>
		/// This returns an empty string when the XML holds no Study element. Otherwise it returns
		/// the input string with the text of every non-matching Study removed.
		/// </summary>
		private string RemoveNonMatchingResults(string XMLString, string StudyInstanceUID)
		{
			// Nodes are found in a parsed copy, but removal is done on the original string. thedoc
			// is never changed, so the live node list keeps its length and order while the loop
			// runs.
			string ret=XMLString;

			XmlDocument thedoc= new XmlDocument();
			thedoc.LoadXml(XMLString);
			XmlNodeList studynodelist = thedoc.GetElementsByTagName("Study");

			if (studynodelist.Count == 0)
				{
					return "";
				}
			else
			{
				for (int i=0; i<studynodelist.Count; i++)
				{
					
					// Removal finds the node's OuterXml in the string. If parsing changed its text
					// (whitespace, attribute quoting), IndexOf returns -1 and Remove throws
					// ArgumentOutOfRangeException. Example: two Study elements holding UIDs 1.2
					// and 1.3, with UID 1.2, leaves only the first Study's text.
					if (!IsNodePartofStudy(studynodelist[i].OuterXml, StudyInstanceUID))
					{
						//This one is not for the current study so delete it
						ret = ret.Remove(ret.IndexOf(studynodelist[i].OuterXml), studynodelist[i].OuterXml.Length);
					}	
				}
			}
			return ret;
		}
		
		/// <summary>
		/// True when any StudyInstanceUID anywhere in XMLString has inner XML equal to
		/// StudyInstanceUID. The test is the same one IsNodePartofStudy makes.
		/// </summary>
		private bool ResultForThisStudy(string XMLString, string StudyInstanceUID)
		{
			bool ret=false;

			XmlDocument thedoc= new XmlDocument();
			thedoc.LoadXml(XMLString);
			XmlNodeList siunlist = thedoc.GetElementsByTagName("StudyInstanceUID");
			
			if (siunlist.Count == 0)
			{
				ret = false;
			}
			else
			{   //Check to see if the StudyInstanceUID is one corresponding to this StudyInstanceUID object.
				for (int i=0; i<siunlist.Count; i++)
				{
					if  (siunlist[i].InnerXml.CompareTo(StudyInstanceUID) == 0)
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}


		/// <summary>
		/// True if a Results element appears at any depth; malformed XMLString throws XmlException
		/// from LoadXml.
		/// </summary>
		public bool DoesPatientHaveResults(string XMLString)
		{
			bool ret=false;

			XmlDocument thedoc= new XmlDocument();
			thedoc.LoadXml(XMLString);
			XmlNodeList resultlist = thedoc.GetElementsByTagName("Results");
			
			if (resultlist.Count > 0)
			{
				ret = true;			
			}
			return ret;
		}

        /// <summary>
        /// Setting DialogResult first lets a ShowDialog caller read OK after the form closes.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Runs when the form is first shown. It replaces ItemList and adds a second tab control to
		/// ResultsPanel, so ItemList[0] then refers to this new tab, not the one the constructor
		/// built and Initialize may already have filled.
		/// </summary>
		private void ResultsForm_Load(object sender, EventArgs e)
		{
            ItemList = new List<BrowserItem>();

            XmlDocument xmld = new XmlDocument();

            this.components = new System.ComponentModel.Container();
            this.tabControlxx1 = new DevComponents.DotNetBar.TabControl();
            TabControlPanel tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
            DevComponents.DotNetBar.TabItem tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            System.Windows.Forms.WebBrowser webBrowser2 = new System.Windows.Forms.WebBrowser();

            this.ResultsPanel.Controls.Add(this.tabControlxx1);
            this.tabControlxx1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.tabControlxx1.CanReorderTabs = true;
            this.tabControlxx1.Controls.Add(tabControlPanel2);
            this.tabControlxx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlxx1.Location = new System.Drawing.Point(0, 0);
            this.tabControlxx1.Name = "tabControl1";
            this.tabControlxx1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControlxx1.SelectedTabIndex = 1;
            this.tabControlxx1.Size = new System.Drawing.Size(590, 314);
            this.tabControlxx1.TabIndex = 0;
            this.tabControlxx1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControlxx1.Tabs.Add(tabItem1);
            this.tabControlxx1.Text = "tabControl1";

            // 
            // tabItem1
            // 
            tabItem1.AttachedControl = tabControlPanel2;
            tabItem1.Name = "tabItem1";
            tabItem1.Text = "tabItem1";
            // 
            // tabControlPanel2
            // 
            tabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlPanel2.Location = new System.Drawing.Point(0, 26);
            tabControlPanel2.Name = "tabControlPanel1";
            tabControlPanel2.Padding = new System.Windows.Forms.Padding(1);
            tabControlPanel2.Size = new System.Drawing.Size(590, 288);
            tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(233)))), ((int)(((byte)(240)))));
            tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            tabControlPanel2.Style.BorderColor.Color = System.Drawing.SystemColors.ControlDark;
            tabControlPanel2.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            tabControlPanel2.Style.GradientAngle = 90;
            tabControlPanel2.TabIndex = 1;
            tabControlPanel2.TabItem = tabItem1;

            BrowserItem tabitem = new BrowserItem();
            tabitem.TabControlPanel = tabControlPanel2;
            tabitem.TabItem = tabItem1;

            ItemList.Add(tabitem);
        }
	}

    /// <summary>
    /// Groups one tab's item, panel and browser; WebBrowser1 stays null until Initialize creates
    /// the browser.
    /// </summary>
    public class BrowserItem
    {
        private DevComponents.DotNetBar.TabControlPanel _tabControlPanel;
        private DevComponents.DotNetBar.TabItem _tabitem;
        private System.Windows.Forms.WebBrowser _webbrowser1;

        public DevComponents.DotNetBar.TabControlPanel TabControlPanel
        {
            set { _tabControlPanel = value; }
            get { return _tabControlPanel; }
        }

        public DevComponents.DotNetBar.TabItem TabItem
        {
            set { _tabitem = value; }
            get { return _tabitem; }
        }

        public System.Windows.Forms.WebBrowser WebBrowser1
        {
            set { _webbrowser1 = value; }
            get { return _webbrowser1; }
        }


    }

/// <summary>
/// hold the stylesheet resource string
/// </summary>    
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
internal class StyleSheets
{
    
    /// <summary>
    /// Created on first use of ResourceManager and reused afterwards.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// While null, lookups use the current thread's UI culture.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal StyleSheets()
    {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                // The base name must match the embedded .resources name; if none is found,
                // GetString throws MissingManifestResourceException.
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValdaRix.Applications.SelraBex.StyleSheets", typeof(StyleSheets).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }
    
    /// <summary>
    ///   Looks up the full results stylesheet.
    /// </summary>
    internal static string XSL_FULL {
        get {
            // GetString returns null when the resource set has no entry with this key.
            return ResourceManager.GetString("XSL_FULL", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up the results page stylesheet.
    /// </summary>    
    internal static string XSL_RESULTS_PAGE {
        get {
            return ResourceManager.GetString("XSL_RESULTS_PAGE", resourceCulture);
        }
    }
}

/// <summary>
/// Plain data holder with public fields and no behaviour; the shown code never reads it.
/// </summary>
public class SubLabel
{
    /// <summary>
    /// Floating-point rectangle, so it can hold positions finer than whole pixels.
    /// </summary>
    public System.Drawing.RectangleF Area;
    public DicomObjects.Enums.LabelType LabelType;
    public string Text;

    public SubLabel()
    {
    }
}
}
