/*
 * Main window of a DICOM image viewer built on a DotNetBar ribbon form. The constructor links each
 * mouse-mode ribbon button to three things: a ButtonInfo tag, a shared set of checkable buttons
 * and a table from mode to cursor. It also copies application settings into DicomObjects global
 * values and builds the label font list through SetLabelFonts. Fields hold viewer state such as
 * interaction flags, indexes, label tables and window-level preset tables, and plain properties
 * expose display options to callers. IsServerRunning and StartAll both walk ServiceList, so it
 * must be assigned first, and StartAll moves itself onto the UI thread. LoadGSPS reads each entry
 * of GSPSTable from the path held in its Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;         // Allow file manipulation
using System.Threading;  // Allow thread management
using System.Net.Sockets;
using Microsoft.VisualBasic.FileIO;

using ValdaRix.Common.Logger;

using DevComponents.DotNetBar;
using DevComponents.Editors;
using DevComponents.DotNetBar.Rendering;


using DicomObjects;
using DicomObjects.Rendering;
using DicomObjects.Enums;
using DicomObjects.Utility;

using ValdaRix.Config;



using ValdaRix.Dicom.Dictionary;

using Wintellect.PowerCollections;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        #region Private Fields
        private string _helpNamespace = string.Empty;
        /// <summary>
        /// Holds four fixed strings in this order; any index outside 0 to 3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string[] OTable = { "Sag", "Cor", "Ax", "Obl" };

        private float _BaseX;
        private float _BaseY;
        private string _startingDataDir = "";
        /// <summary>
        /// Passed as the second argument of every ReadEncrypted call in LoadGSPS.
        /// </summary>
        private string _password;

        /// <summary>
        /// Starts true, but the constructor overwrites it from the ShowPrivateLabels setting, so
        /// the initializer value only lasts until construction finishes.
        /// </summary>
        private bool _ShowMitraMarkup = true;

        /// <summary>
        /// Starts as an empty collection, so LoadGSPS reads nothing until entries are added or the
        /// collection is replaced; each entry is expected to carry its file path as a string Tag.
        /// </summary>
        private DicomDataSetCollection _GSPSTable = new DicomDataSetCollection();
        private int _currentMeasurementColor;

        private bool _bShowLabelsOnPrint = true;
        private bool _ShowLabelsOnDisplay = true;
        private bool _isCursorVisible = true;


        private CineMode _CineMode = CineMode.Forward;
        private CineMode _CineModeReverse = CineMode.Reverse;

        private CReadDicomDir theDicomDir;
        /// <summary>
        /// Stays null until ExamInfoList is set; nothing in this class creates the list.
        /// </summary>
        private System.Collections.Generic.List<DicomDirExamInfo> _examInfoList;

        private float _zoomFactor = 2.0F;
        private int _sensitivityValue = 20;

        private ImageList SliceOrMagnifyList = new ImageList();

        /// <summary>
        /// Public and not created here; IsServerRunning and StartAll both iterate it with foreach,
        /// so a null list makes either throw NullReferenceException.
        /// </summary>
        public System.Collections.Generic.List<System.ServiceProcess.ServiceController> ServiceList;


        private bool _showPresentationStates;

        private bool _NoRegistry = true;

        private bool _bShowExportOptions;

        private string _ImageRepositoryPath = "";

        private DCSDicomImage ZoomImage;
        private int ZoomIndex;

        private MouseDirection _leftright = MouseDirection.RIGHT;

        private bool _referenceLines = false;


        /// <summary>
        /// The constructor fills this with the nine mode buttons that receive a ButtonInfo tag:
        /// magnify, zoom, pan, window level, stack, line, ellipse, angle and probe.
        /// </summary>
        private Set<ButtonItem> _CheckableButtonSet = new Set<ButtonItem>();

        private bool _magnifying = false;
        private bool _zooming = false;
        private bool _panning = false;
        private bool _cineOn = false;
        private bool _leveling = false;

        /// <summary>
        /// Maps each MouseMode registered in the constructor to a cursor; Dictionary.Add throws
        /// ArgumentException on a repeated key, so each mode can be registered only once.
        /// </summary>
        private Dictionary<MouseMode, Cursor> _modeCursorTable = new Dictionary<MouseMode, Cursor>();

        private ZoomFactorForm zmform;

        private Thread _loadThread;

        private string _strModeSaved = "";

        #region Preset Windowing stuff
        /// <summary>
        /// Named WLPresetsDataSet and created with no tables.
        /// </summary>
        private DataSet _WindowLevelPresets = new DataSet("WLPresetsDataSet");

        /// <summary>
        /// Two-level lookup by string keys: the outer key gives an inner dictionary whose keys lead
        /// to ModalityWindowLevelPresets; it starts empty.
        /// </summary>
        private Dictionary<String, Dictionary<String, ModalityWindowLevelPresets>> WLPreset_table =
            new Dictionary<string, Dictionary<string, ModalityWindowLevelPresets>>();
        #endregion




        long _imageCounter;
        long _canRescale;
        int _canRun = 1;
        private int _ViewerHeight;
        private int _ViewerWidth;
        private float offsetX = 12.5F;
        private float offsetY = 12.5F;
        /// <summary>
        /// Both icon lists stay null until their properties are set.
        /// </summary>
        private List<Bitmap> _IconSmallImageList;
        private List<Bitmap> _IconImageList;
        private bool _FileSystemMode = false;
        private List<SeriesNode> _seriesCollection;

        private bool _slicing = false;
        private int _currindex;
        private int _printindex;
        private int _cineindex;
        private int _lastindex;


        private Font _labelFont;

        private Point _currpoint;
        private Point _lastpoint;

        /// <summary>
        /// Both label tables are keyed by int and start empty.
        /// </summary>
        Dictionary<int, DicomLabel> _labelTable = new Dictionary<int, DicomLabel>();
        Dictionary<int, DicomLabel> _probeTable = new Dictionary<int, DicomLabel>();

        private Point _previousPointOnScreen;

        private MouseDirection _updown;
        private MouseMode _mousefunction;


        private bool _framescrolling = false;
        private int _sliceBase;
        private int _levelBase;
        private int _widthBase;


        private ScreenMap theScreenMap;

        private ImageLayoutForm _imageLayout;
        private ImageLayoutForm _seriesLayout;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private PrinterSettings printerSettings1;


        private DicomLabel _currentLinelabel;
        private DicomLabel _currentProbeAnnotationlabel;
        private List<DicomLabel> _currentProbAnnotationlabelTable = new List<DicomLabel>();
        private bool _currentlineLabelInUse = false;
        private Cursor _saveCursor;
        #endregion

        #region Designer Fields
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.RibbonControl ribbonControl1;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanel1;
        private DevComponents.DotNetBar.RibbonTabItem ribbonTabItem1;
        private DevComponents.DotNetBar.RibbonBar FileribbonBar;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanel2;
        private DevComponents.DotNetBar.RibbonTabItem DirectoryTabItem;
        private DevComponents.DotNetBar.RibbonTabItem LayoutTabItem;
        private DevComponents.DotNetBar.Office2007StartButton office2007StartButton1;
        private DevComponents.DotNetBar.ItemContainer itemContainer1;
        private DevComponents.DotNetBar.ItemContainer itemContainer4;
        private DevComponents.DotNetBar.QatCustomizeItem qatCustomizeItem1;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanel3;
        private DevComponents.DotNetBar.RibbonTabItem ToolsTabItem;
        private DevComponents.DotNetBar.RibbonPanel reverseCheck;
        private DevComponents.DotNetBar.RibbonTabItem CineTabItem;
        private DevComponents.DotNetBar.ButtonItem DirectoryButton;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DicomObjects.DicomViewer dicomViewer1;
        private DevComponents.DotNetBar.RibbonBar ViewribbonBar;
        private DevComponents.DotNetBar.ButtonItem MagnifybuttonItem;
        private DevComponents.DotNetBar.ButtonItem WindowLevelButton;
        private DevComponents.DotNetBar.ButtonItem OptionResetButton;
        private DevComponents.DotNetBar.RibbonBar NavigateribbonBar;
        private DevComponents.DotNetBar.ButtonItem PrevSeriesButton;
        private DevComponents.DotNetBar.ButtonItem NextSeriesButton;
        private DevComponents.DotNetBar.RibbonBar LayoutribbonBar;
        private DevComponents.DotNetBar.ButtonItem SeriesLayoutButton;
        private DevComponents.DotNetBar.RibbonBar CineribbonBar;
        private DevComponents.DotNetBar.ButtonItem cineReverse;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.ButtonItem cineForward;
        private DevComponents.DotNetBar.ButtonItem cineStop;
        private DevComponents.DotNetBar.ButtonItem frameScroll;
        private DevComponents.DotNetBar.RibbonBar ToolsribbonBar;
        private DevComponents.DotNetBar.ButtonItem LineMeasureButton;
        private DevComponents.DotNetBar.ButtonItem EllipseMeasurementButton;
        private DevComponents.DotNetBar.ButtonItem MeasureClear;
        private DevComponents.DotNetBar.ButtonItem ReferenceLinesButton;
        private DevComponents.DotNetBar.BubbleBar ThumbnailBubbleBar;
        private DevComponents.DotNetBar.BubbleBarTab SeriesBarTab1;
        private DevComponents.DotNetBar.BubbleBarTab bubbleBarTab2;
        private DevComponents.DotNetBar.BubbleBarTab SeriesbubbleBarTab;
        private DevComponents.DotNetBar.BubbleBarTab bubbleBarTab1;
        private DevComponents.DotNetBar.RibbonBar ribbonBar1;
        private DevComponents.DotNetBar.ButtonItem ImageLayoutButton;
        private System.Windows.Forms.Timer WheelTimer1;
        private DevComponents.DotNetBar.RibbonBar ImageSelectribbonBar;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.FontDialog fontDialog1;
        private DevComponents.DotNetBar.ButtonItem PanButton;
        private DevComponents.DotNetBar.RibbonBar ribbonBar3;
        private DevComponents.DotNetBar.ItemContainer itemContainer5;
        private DevComponents.DotNetBar.ComboBoxItem comboFont;
        private DevComponents.DotNetBar.ComboBoxItem comboFontSize;
        private DevComponents.DotNetBar.ItemContainer itemContainer6;
        private DevComponents.DotNetBar.ButtonItem buttonFontBold;
        private DevComponents.DotNetBar.ButtonItem buttonFontItalic;
        private DevComponents.DotNetBar.ButtonItem buttonFontUnderline;
        private DevComponents.DotNetBar.ButtonItem buttonFontStrike;
        public DevComponents.DotNetBar.Command CommandFont;
        public DevComponents.DotNetBar.Command CommandFontSize;
        public DevComponents.DotNetBar.Command CommandFontBold;
        public DevComponents.DotNetBar.Command CommandFontItalic;
        public DevComponents.DotNetBar.Command CommandFontUnderline;
        public DevComponents.DotNetBar.Command CommandFontStrike;
        private DevComponents.Editors.ComboItem comboItem1;
        private DevComponents.Editors.ComboItem comboItem2;
        private DevComponents.Editors.ComboItem comboItem3;
        private DevComponents.Editors.ComboItem comboItem4;
        private DevComponents.Editors.ComboItem comboItem5;
        private DevComponents.Editors.ComboItem comboItem6;
        private DevComponents.Editors.ComboItem comboItem7;
        private DevComponents.Editors.ComboItem comboItem8;
        private DevComponents.Editors.ComboItem comboItem9;
        private DevComponents.Editors.ComboItem comboItem10;
        private DevComponents.Editors.ComboItem comboItem11;
        private DevComponents.Editors.ComboItem comboItem12;
        private DevComponents.Editors.ComboItem comboItem13;
        private DevComponents.Editors.ComboItem comboItem14;
        private DevComponents.Editors.ComboItem comboItem15;
        private DevComponents.Editors.ComboItem comboItem16;
        private DevComponents.Editors.ComboItem comboItem17;
        private DevComponents.Editors.ComboItem comboItem18;
        private DevComponents.Editors.ComboItem comboItem19;
        private DevComponents.Editors.ComboItem comboItem20;
        private DevComponents.DotNetBar.Command ShowLabelsCommand;
        private DevComponents.DotNetBar.Command PrintCommand;
        private DevComponents.DotNetBar.Command printerSetupCommand;
        private DevComponents.DotNetBar.ButtonItem AngleMeasureButton;
        private DevComponents.DotNetBar.ButtonItem ZoombuttonItem;
        private DevComponents.DotNetBar.Command Exitcommand;
        private DevComponents.DotNetBar.ButtonItem ResultsButton;
        private DevComponents.DotNetBar.ButtonItem StackButtonItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private DevComponents.DotNetBar.Command commandDicomSend;
        private DevComponents.DotNetBar.Command DicomFileExportCommand;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanel5;
        private DevComponents.DotNetBar.RibbonTabItem ExportTabItem;
        private DevComponents.DotNetBar.RibbonBar ribbonBar4;
        private DevComponents.DotNetBar.ButtonItem DicomSendButton;
        private DevComponents.DotNetBar.ButtonItem DICOMFileExportButton;
        private DevComponents.DotNetBar.ButtonItem HounsFieldbutton;
        private DevComponents.DotNetBar.ButtonItem UndoZoomPanButtonItem;
        private DevComponents.DotNetBar.RibbonBar ribbonBar5;
        private System.Windows.Forms.ToolStripMenuItem windowLevelResetToolStripMenuItem;
        private DevComponents.DotNetBar.ButtonItem PrintbuttonItem;
        private DevComponents.DotNetBar.ButtonItem PrintLabels;
        private DevComponents.DotNetBar.ButtonItem printsetup;
        private DevComponents.DotNetBar.ButtonItem OptionsbuttonItem;
        private DevComponents.DotNetBar.ButtonItem Exportbutton;
        private DevComponents.DotNetBar.ButtonItem NonDICOMButton;
        private DevComponents.DotNetBar.ButtonItem ExitbuttonItem;
        private DevComponents.DotNetBar.RibbonBar ribbonBar6;
        private DevComponents.DotNetBar.ItemPanel itemPanel2;
        private DevComponents.DotNetBar.ButtonItem FlipHorizontalbutton;
        private DevComponents.DotNetBar.ButtonItem FlipVerticalbutton;
        private DevComponents.DotNetBar.ButtonItem RotateLeftbutton;
        private DevComponents.DotNetBar.ButtonItem RotateRightbutton;
        private DevComponents.DotNetBar.RibbonBar cineProperties;
        private DevComponents.DotNetBar.ButtonItem cineOptions;
        private DevComponents.DotNetBar.ButtonItem Forward;
        private DevComponents.DotNetBar.ButtonItem ForwardRepeat;
        private DevComponents.DotNetBar.ButtonItem Reverse;
        private DevComponents.DotNetBar.ButtonItem ReverseRepeat;
        private DevComponents.DotNetBar.ButtonItem Oscillate;
        private DevComponents.DotNetBar.ButtonItem CineRate;
        private DevComponents.DotNetBar.ButtonItem DICOMInfobuttonItem;
        private DevComponents.DotNetBar.ButtonItem SensitivityButton;
        private DevComponents.DotNetBar.ButtonItem ShowHideLabels;
        private DevComponents.DotNetBar.ButtonItem ShowHideOverlays;
        private DevComponents.DotNetBar.ItemContainer itemContainer2;
        private DevComponents.DotNetBar.ButtonItem magnifyZoomfactor;
        private DevComponents.DotNetBar.ButtonItem magMagnificationMode;
        private DevComponents.DotNetBar.ButtonItem magMinificationMode;
        private DevComponents.DotNetBar.ButtonItem magPixelValue;
        private DevComponents.DotNetBar.ButtonItem magBspline;
        private DevComponents.DotNetBar.ButtonItem magCubicSpline;
        private DevComponents.DotNetBar.ButtonItem minPixelValue;
        private DevComponents.DotNetBar.ButtonItem minMovingValue;
        private DevComponents.DotNetBar.ButtonItem ZoomMagnificationMode;
        private DevComponents.DotNetBar.ButtonItem ZoomMinificationMode;
        private DevComponents.DotNetBar.ButtonItem ZoomPixelValue;
        private DevComponents.DotNetBar.ButtonItem ZoomBspline;
        private DevComponents.DotNetBar.ButtonItem ZoomCubicSpline;
        private DevComponents.DotNetBar.ButtonItem ThumbnailsbuttonItem;
        private DevComponents.DotNetBar.ButtonItem ImagebuttonItem;
        private DevComponents.DotNetBar.ButtonItem SeriesbuttonItem;
        private DevComponents.DotNetBar.ButtonItem helpButton;
        private DevComponents.DotNetBar.ButtonItem SelraBexHelp;
        private DevComponents.DotNetBar.ButtonItem SelraBexAbout;
        private DevComponents.DotNetBar.Command commandHelpButton;
        private DevComponents.DotNetBar.ButtonItem ShowHideMitraMarkup;
        private DevComponents.DotNetBar.ButtonItem SortbuttonItem;
        private DevComponents.DotNetBar.ButtonItem PositionbuttonItem;
        private DevComponents.DotNetBar.ButtonItem AscendingbuttonItem;
        private DevComponents.DotNetBar.ButtonItem DescendingbuttonItem;
        private DevComponents.DotNetBar.ButtonItem ShowHideGSPS;
        private DevComponents.DotNetBar.ButtonItem Auto;
        private DevComponents.DotNetBar.ButtonItem CTPreset1;
        private DevComponents.DotNetBar.ButtonItem CTPreset2;
        private DevComponents.DotNetBar.ButtonItem CTPreset3;
        private DevComponents.DotNetBar.ButtonItem CTPreset4;
        private DevComponents.DotNetBar.ButtonItem CTPreset5;
        private DevComponents.DotNetBar.ButtonItem MRPreset1;
        private DevComponents.DotNetBar.ButtonItem MRPreset2;
        private DevComponents.DotNetBar.ButtonItem MRPreset3;
        private DevComponents.DotNetBar.ButtonItem MRPreset4;
        private DevComponents.DotNetBar.ButtonItem MRPreset5;
        private DevComponents.DotNetBar.ButtonItem CTPreset6;
        private DevComponents.DotNetBar.ButtonItem MRPreset7;
        private DevComponents.DotNetBar.ButtonItem MRPreset6;
        private DevComponents.DotNetBar.StyleManager styleManager1;
        private DevComponents.DotNetBar.ButtonItem Labelbutton;
        private DevComponents.DotNetBar.ButtonItem minPixelValue1;
        private DevComponents.DotNetBar.ButtonItem ZoomMovingAverage;
        #endregion

        #region DotNetBar generated code

        /// <summary>
        /// Rebuilds the list reached through DicomLabel.Fonts with five fonts of the given name and
        /// style, smallest first: a quarter, a third, half, equal to and three times the given
        /// size. With the constructor's 12-point Arial the sizes are 3, 4, 6, 12 and 36 points.
        /// Clearing first keeps exactly five entries however often this runs, so position 3 always
        /// holds the full-size font.
        /// </summary>
        private void SetLabelFonts(Font tempFont)
        {
            DicomLabel.Fonts.Clear();
            DicomLabel.Fonts.Add(new Font(tempFont.Name, tempFont.Size / 4F, tempFont.Style));
            DicomLabel.Fonts.Add(new Font(tempFont.Name, tempFont.Size / 3F, tempFont.Style));
            DicomLabel.Fonts.Add(new Font(tempFont.Name, tempFont.Size / 2F, tempFont.Style));
            DicomLabel.Fonts.Add(new Font(tempFont.Name, tempFont.Size,      tempFont.Style));
            DicomLabel.Fonts.Add(new Font(tempFont.Name, tempFont.Size * 3F, tempFont.Style));
        }

        #endregion

        /// <summary>
        /// Setting this after construction replaces the value the constructor took from the
        /// ShowPrivateLabels setting.
        /// </summary>
        public bool ShowMitraMarkup
        {
            set
            {
                _ShowMitraMarkup = value;
            }
            get
            {
                return _ShowMitraMarkup;
            }
        }

        /// <summary>
        /// Replacing the collection changes what the next LoadGSPS call reads; assigning null makes
        /// the foreach in LoadGSPS throw NullReferenceException.
        /// </summary>
        public DicomDataSetCollection GSPSTable
        {
            get
            {
                return _GSPSTable;
            }
            set
            {
                _GSPSTable = value;
            }
        }

        public System.Collections.Generic.List<DicomDirExamInfo> ExamInfoList
        {
            get
            {
                return _examInfoList;
            }
            set
            {
                _examInfoList = value;
            }
        }

        public bool ShowLabelsOnPrint
        {
            get
            {
                return _bShowLabelsOnPrint;
            }
            set
            {
                _bShowLabelsOnPrint = value;
            }
        }

        public bool ShowLabelsOnDisplay
        {
            get
            {
                return _ShowLabelsOnDisplay;
            }
            set
            {
                _ShowLabelsOnDisplay = value;
            }
        }

        /// <summary>
        /// Ability to set presentation states on or off if present
        /// </summary>
        public bool ShowPresentationStates
        {
            get
            {
                return _showPresentationStates;
            }
            set
            {
                _showPresentationStates = value;
            }
        }

        /// <summary>
        /// List of icons that goes with the ribbon button images
        /// </summary>
        public List<Bitmap> IconSmallImageList
        {
            get
            {
                return _IconSmallImageList;
            }
            set
            {
                _IconSmallImageList = value;
            }
        }

        /// <summary>
        /// List of icons that goes with the ribbon button images
        /// </summary>
        public List<Bitmap> IconImageList
        {
            get
            {
                return _IconImageList;
            }
            set
            {
                _IconImageList = value;
            }
        }

        /// <summary>
        /// True if no access to registry; and registry entries are not readable, false if can access registry 
        /// and registry entries are readable.
        /// </summary>
        public bool NoRegistry
        {
            // Defaults to true through the field initializer.
            get
            {
                return _NoRegistry;
            }
            set
            {
                _NoRegistry = value;
            }
        }

        /// <summary>
        /// Get/Set whether using ImageRepository
        /// True if Using FileSystem *not* ImageRepository, false if Using ImageRepository.
        /// This odd setup is simply for upgrade compatibility.
        /// </summary>
        public bool FileSystemMode 
        {
            get
            {
                return _FileSystemMode;
            }
            set
            {
                _FileSystemMode = value;
            }
        }




        /// <summary>
        /// Location of Image Repository in fileroot format/syntax.
        /// </summary>
        public string ImageRepositoryPath
        {
            get
            {
                return _ImageRepositoryPath;
            }
            set
            {
                _ImageRepositoryPath = value;
            }
        }




        /// <summary>
        /// Uses RectangleF inequality, which compares X, Y, Width and Height, so any rectangle
        /// differing from _rect in one of the four gives true and an identical one gives false.
        /// </summary>
        private bool IsDisplayed(RectangleF r)
        {
            return r != _rect;
        }

        #region IService Members

        /// <summary>
        /// Determine if the services in the service list are running
        /// </summary>
        /// <returns>true if server is running and false if not</returns>
        public bool IsServerRunning()
        {
            // Starts false, so an empty ServiceList reports not running.
            bool bIsRunning = false;
            // The loop stops at the first service that is Stopped or StopPending and returns
            // false; any other status, such as StartPending, Paused or Running, counts as running.
            // Example: statuses Running, Stopped, Running give false after the second service, and
            // the third is never checked.
            foreach (ServiceController service in ServiceList)
            {
                try
                {
                    // ServiceController caches Status, so Refresh is needed to read the current
                    // state rather than the state from the last query.
                    service.Refresh();
                    if ((service.Status.Equals(ServiceControllerStatus.Stopped)) ||
                        (service.Status.Equals(ServiceControllerStatus.StopPending)))
                    {
                        bIsRunning = false;
                        break;
                    }
                    else
                    {
                        // Set on every service that is not stopped, so when no stop is found the
                        // result is true from whichever service was checked last.
                        bIsRunning = true;
                    }
                }
                catch (Exception ex)
                {
                    // A service that throws is logged and skipped, and bIsRunning keeps the value
                    // the previous service left; if the only service throws, the result stays
                    // false.
                    DCSLog.LogMessage(DCSLog.LogMessageType.ERROR, "IsServerRunning", string.Format("IsServerRunning caught an exception <<<< {0}", ex.ToString()));
                }
            }

            return bIsRunning;
        }
        #endregion //IService Members

        #region IService Members

        //This is a delegate for the StartAll() method
        public delegate void StartAllCallBack();


        /// <summary>
        /// Start the services in the service list if they are not running.
        /// </summary>
        public void StartAll()
        {

            if (this.InvokeRequired)
            {
                //We are being called from a different thread
                StartAllCallBack d = new StartAllCallBack(StartAll);
                // Invoke is synchronous, so a background caller blocks until the UI-thread run of
                // StartAll has finished, including every wait below.
                this.Invoke(d);
                // Returning here keeps the body from running a second time on the caller's thread
                // after the UI-thread run.
                return;
            }


            int ii = 0;
            foreach (ServiceController service in ServiceList)
            {
                try
                {
                    service.Refresh();
                    // Only services that are Stopped or StopPending are started; services in any
                    // other state are left alone.
                    if ((service.Status.Equals(ServiceControllerStatus.Stopped)) ||
                        (service.Status.Equals(ServiceControllerStatus.StopPending)))
                    {
                        try
                        {
                            #region  Start it for real
                            // ServiceController.Start raises InvalidOperationException when the
                            // service cannot be started, for instance when its state changed after
                            // the check above.
                            service.Start();
                            #endregion   // Start it for real
                        }
                        catch (System.InvalidOperationException)
                        {
                            // Its state could be changed by now, and this raises an exception, so just
                            // give it a chance to start.
                            try
                            {
                                // Gives the service up to 20 seconds to reach Running; a timeout
                                // or other failure here is only logged.
                                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(20));
                            }
                            catch (Exception ex)
                            {
                                // The message is written only when DCSLog.LowerLimit admits DEBUG
                                // messages; otherwise the exception is dropped silently.
                                if (DCSLog.LowerLimit >= DCSLog.LogMessageType.DEBUG)
                                {
                                    DCSLog.LogMessage(DCSLog.LogMessageType.DEBUG, "StartAll", string.Format("StartAll Caught an exception <<<< {0}", ex.ToString()));
                                }

                            }
                        }

                        try
                        {
                            // Refreshes, then waits up to another 20 seconds, so a service that
                            // went through the catch above can be waited on for up to 40 seconds
                            // in total, all on the UI thread.
                            service.Refresh();
                            service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(20));
                        }
                        catch (Exception ex)
                        {
                            if (DCSLog.LowerLimit >= DCSLog.LogMessageType.DEBUG)
                            {
                                DCSLog.LogMessage(DCSLog.LogMessageType.DEBUG, "StartAll", string.Format("StartAll Caught an exception <<<< {0}", ex.ToString()));
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from Refresh, Status or anything not handled by the inner catches are
                    // logged at ERROR, and the loop moves on to the next service.
                    DCSLog.LogMessage(DCSLog.LogMessageType.ERROR, "StartAll", string.Format("StartAll caught an exception <<<< {0}", ex.ToString()));
                }
                finally
                {
                    ii++;
                }
            }
        }

        #endregion //IService Members





        protected override void OnResize(EventArgs e)
        {
            // Only forwards to the base implementation, which raises the Resize event.
            base.OnResize(e);
        }

        public SelraBexForm()
        {

            // This style must be set before any BackColor with alpha below 255 is assigned to the
            // form; without it such an assignment throws ArgumentException.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent();

            DCSLog.serviceInteractive = false;

            //--- Register JPEG 2000 handler ---
            ValdaRix.Dicom.Objects.J2K.Factory.J2KCodecFactory.RegisterCodec();


            //--- Identify attributes for measurement mode buttons ----
            MagnifybuttonItem.Tag =
            	new ButtonInfo(MagnifybuttonItem, MouseMode.MAGNIFY, Cursors.Cross);
            // Each mode button goes through the same three steps: a ButtonInfo tag that ties the
            // button to its MouseMode and cursor, membership in _CheckableButtonSet, and an entry
            // in _modeCursorTable. A new mode button added the same way keeps the three structures
            // in step.
            _CheckableButtonSet.Add(MagnifybuttonItem);
            _modeCursorTable.Add(MouseMode.MAGNIFY, Cursors.Cross);


            ZoombuttonItem.Tag =
                new ButtonInfo(ZoombuttonItem, MouseMode.ZOOM, Cursors.SizeAll);
            _CheckableButtonSet.Add(ZoombuttonItem);
            _modeCursorTable.Add(MouseMode.ZOOM, Cursors.SizeAll);


            PanButton.Tag =
                new ButtonInfo(PanButton, MouseMode.PAN, Cursors.Hand);
            _CheckableButtonSet.Add(PanButton);
            _modeCursorTable.Add(MouseMode.PAN, Cursors.Hand);
            

            WindowLevelButton.Tag =
                new ButtonInfo(WindowLevelButton, MouseMode.WINDOWLEVEL, new Cursor(GetType(), "levels.cur"));
            _CheckableButtonSet.Add(WindowLevelButton);
            // The cursor is read back from the tag, so the table and the button share one Cursor
            // object loaded from the embedded levels.cur resource; the Cursor(Type, string)
            // constructor throws if that resource is not found.
            _modeCursorTable.Add(MouseMode.WINDOWLEVEL, ((ButtonInfo)WindowLevelButton.Tag).cur);


            StackButtonItem.Tag =
                new ButtonInfo(StackButtonItem, MouseMode.SLICE, new Cursor(GetType(), "stack1.cur"));
            _CheckableButtonSet.Add(StackButtonItem);
            // Same sharing as for window level, using the embedded stack1.cur resource.
            _modeCursorTable.Add(MouseMode.SLICE, ((ButtonInfo)StackButtonItem.Tag).cur);
            

            LineMeasureButton.Tag =
                new ButtonInfo(LineMeasureButton, MouseMode.LINE, Cursors.Default);
            _CheckableButtonSet.Add(LineMeasureButton);
            _modeCursorTable.Add(MouseMode.LINE, Cursors.Default);


            EllipseMeasurementButton.Tag =
                new ButtonInfo(EllipseMeasurementButton, MouseMode.ELLIPSE, Cursors.Default);
            _CheckableButtonSet.Add(EllipseMeasurementButton);
            _modeCursorTable.Add(MouseMode.ELLIPSE, Cursors.Default);


            AngleMeasureButton.Tag =
                new ButtonInfo(AngleMeasureButton, MouseMode.ANGLES, Cursors.Default);
            _CheckableButtonSet.Add(AngleMeasureButton);
            _modeCursorTable.Add(MouseMode.ANGLES, Cursors.Default);


            HounsFieldbutton.Tag =
                new ButtonInfo(HounsFieldbutton, MouseMode.PROBE, Cursors.Default);
            _CheckableButtonSet.Add(HounsFieldbutton);
            // The table maps PROBE to Cursors.Cross while the button's ButtonInfo holds
            // Cursors.Default, so a lookup through _modeCursorTable and a lookup through the tag
            // give different cursors for this mode.
            _modeCursorTable.Add(MouseMode.PROBE, Cursors.Cross);



            buttonItem1.Visible = true;
            buttonItem1.Image = global::ValdaRix.Applications.SelraBex.ValdaRixResources.LogoResources.ValdaRixLogocopysmall;

            office2007StartButton1.Visible = true;
            office2007StartButton1.Icon = global::ValdaRix.Applications.SelraBex.ValdaRixResources.LogoResources.GreenLogo32x321;
            office2007StartButton1.Image = global::ValdaRix.Applications.SelraBex.ValdaRixResources.LogoResources.GreenLogo32x32;

            DicomSendButton.Enabled = true;
            DicomSendButton.Visible = true;
            
            DICOMFileExportButton.Enabled = true;
            DICOMFileExportButton.Visible = true;

            DicomObjects.DicomGlobal.SetRegWord("RulerSpacing", 50);
            // The boolean setting is written as the word 1 or 0 under UseImageWLIfMissingFromPS,
            // so DicomObjects sees the same choice as the settings file.
            if (Properties.Settings.Default.UseImageWLIfMissingFromPS)
            {
                DicomObjects.DicomGlobal.SetRegWord("UseImageWLIfMissingFromPS", 1);
            }
            else
            {
                DicomObjects.DicomGlobal.SetRegWord("UseImageWLIfMissingFromPS", 0);
            }

            // Replaces the field's initial true with the ShowPrivateLabels setting, so a false
            // setting turns this markup off from the start.
            if (Properties.Settings.Default.ShowPrivateLabels)
            {
                _ShowMitraMarkup = true;
            }
            else
            {
                _ShowMitraMarkup = false;
            }

            // Wheel events from dicomViewer1 go to dicomViewer1_MouseWheel; the handler is
            // attached once here, and attaching it again would call it twice for each wheel event.
            this.dicomViewer1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.dicomViewer1_MouseWheel);



            theScreenMap = new ScreenMap(1, 1);
            // Two separate ImageLayoutForm instances are created, so each layout field keeps its
            // own form state.
            _imageLayout = new ImageLayoutForm();
            _seriesLayout = new ImageLayoutForm();

            _seriesCollection = new List<SeriesNode>();

            _currpoint = new Point(0, 0);


            // Temporary label fonts ..
            //
            _labelFont = new Font("Arial", 12);
            // Fills DicomLabel.Fonts from 12-point Arial, and the two ribbon commands below show
            // that same font name and size.
            SetLabelFonts(_labelFont);

            CommandFont.Text = _labelFont.Name;
            // The size is cast to int before display, so 12F shows as 12, and a size such as 10.5
            // would show as 10.
            CommandFontSize.Text = ((int)_labelFont.Size).ToString();



            // Initialize the printerSettings
            //
            printerSettings1 = new PrinterSettings();
        }

        /// <summary>
        /// Reads each GSPS data set in place from the path stored in its Tag and decrypts it with
        /// _password. The Tag must be a string, because any other type throws InvalidCastException
        /// inside the try. A failure on one entry is logged at ERROR and the loop moves on, so one
        /// unreadable file does not stop the remaining entries from loading.
        /// </summary>
        private void LoadGSPS()
        {
            foreach (DicomDataSet gsps in GSPSTable)
            {
                try
                {
                    gsps.ReadEncrypted((string)gsps.Tag, _password);
                }
                catch (Exception ex)
                {
                    DCSLog.LogMessage(DCSLog.LogMessageType.ERROR, "LoadGSPS", string.Format("Caught an exception <<<< {0}", ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Returns the value from LoadSingleImage unchanged.
        /// </summary>
        private long LoadAnImage(DCSDicomImage im)
        {
            return LoadSingleImage(im);
        }
    }
}
