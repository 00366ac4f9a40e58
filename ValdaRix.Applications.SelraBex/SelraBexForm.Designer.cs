namespace ValdaRix.Applications.SelraBex
{
    partial class SelraBexForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraBexForm));
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo2 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo3 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo4 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo5 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo6 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo7 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo8 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo9 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo10 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo11 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo12 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo13 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo14 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo15 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo16 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo17 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo18 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo22 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo19 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo20 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo21 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo23 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo24 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo25 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo26 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo27 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo28 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo29 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo30 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo31 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo32 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo33 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo34 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo41 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo35 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo36 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo37 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo38 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo39 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo40 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo42 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo43 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo44 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo45 = new DevComponents.DotNetBar.SuperTooltipInfo();
            DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo1 = new DevComponents.DotNetBar.SuperTooltipInfo();
            this.ribbonControl1 = new DevComponents.DotNetBar.RibbonControl();
            this.ribbonPanel5 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar4 = new DevComponents.DotNetBar.RibbonBar();
            this.DicomSendButton = new DevComponents.DotNetBar.ButtonItem();
            this.commandDicomSend = new DevComponents.DotNetBar.Command(this.components);
            this.DICOMFileExportButton = new DevComponents.DotNetBar.ButtonItem();
            this.DicomFileExportCommand = new DevComponents.DotNetBar.Command(this.components);
            this.Exportbutton = new DevComponents.DotNetBar.ButtonItem();
            this.NonDICOMButton = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel1 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar6 = new DevComponents.DotNetBar.RibbonBar();
            this.FlipHorizontalbutton = new DevComponents.DotNetBar.ButtonItem();
            this.FlipVerticalbutton = new DevComponents.DotNetBar.ButtonItem();
            this.RotateLeftbutton = new DevComponents.DotNetBar.ButtonItem();
            this.RotateRightbutton = new DevComponents.DotNetBar.ButtonItem();
            this.ImageSelectribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.ImagebuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.SeriesbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.NavigateribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.PrevSeriesButton = new DevComponents.DotNetBar.ButtonItem();
            this.NextSeriesButton = new DevComponents.DotNetBar.ButtonItem();
            this.ViewribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.MagnifybuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.magnifyZoomfactor = new DevComponents.DotNetBar.ButtonItem();
            this.magMagnificationMode = new DevComponents.DotNetBar.ButtonItem();
            this.magPixelValue = new DevComponents.DotNetBar.ButtonItem();
            this.magBspline = new DevComponents.DotNetBar.ButtonItem();
            this.magCubicSpline = new DevComponents.DotNetBar.ButtonItem();
            this.magMinificationMode = new DevComponents.DotNetBar.ButtonItem();
            this.minPixelValue = new DevComponents.DotNetBar.ButtonItem();
            this.minMovingValue = new DevComponents.DotNetBar.ButtonItem();
            this.ZoombuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.ZoomMagnificationMode = new DevComponents.DotNetBar.ButtonItem();
            this.ZoomPixelValue = new DevComponents.DotNetBar.ButtonItem();
            this.ZoomBspline = new DevComponents.DotNetBar.ButtonItem();
            this.ZoomCubicSpline = new DevComponents.DotNetBar.ButtonItem();
            this.ZoomMinificationMode = new DevComponents.DotNetBar.ButtonItem();
            this.minPixelValue1 = new DevComponents.DotNetBar.ButtonItem();
            this.ZoomMovingAverage = new DevComponents.DotNetBar.ButtonItem();
            this.PanButton = new DevComponents.DotNetBar.ButtonItem();
            this.UndoZoomPanButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.WindowLevelButton = new DevComponents.DotNetBar.ButtonItem();
            this.SensitivityButton = new DevComponents.DotNetBar.ButtonItem();
            this.Auto = new DevComponents.DotNetBar.ButtonItem();
            this.CTPreset1 = new DevComponents.DotNetBar.ButtonItem();
            this.CTPreset2 = new DevComponents.DotNetBar.ButtonItem();
            this.CTPreset3 = new DevComponents.DotNetBar.ButtonItem();
            this.CTPreset4 = new DevComponents.DotNetBar.ButtonItem();
            this.CTPreset5 = new DevComponents.DotNetBar.ButtonItem();
            this.CTPreset6 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset1 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset2 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset3 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset4 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset5 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset6 = new DevComponents.DotNetBar.ButtonItem();
            this.MRPreset7 = new DevComponents.DotNetBar.ButtonItem();
            this.OptionResetButton = new DevComponents.DotNetBar.ButtonItem();
            this.StackButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.SortbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.PositionbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.AscendingbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.DescendingbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.DICOMInfobuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.Labelbutton = new DevComponents.DotNetBar.ButtonItem();
            this.FileribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.DirectoryButton = new DevComponents.DotNetBar.ButtonItem();
            this.ResultsButton = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel3 = new DevComponents.DotNetBar.RibbonPanel();
            this.ToolsribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.LineMeasureButton = new DevComponents.DotNetBar.ButtonItem();
            this.EllipseMeasurementButton = new DevComponents.DotNetBar.ButtonItem();
            this.AngleMeasureButton = new DevComponents.DotNetBar.ButtonItem();
            this.MeasureClear = new DevComponents.DotNetBar.ButtonItem();
            this.ReferenceLinesButton = new DevComponents.DotNetBar.ButtonItem();
            this.HounsFieldbutton = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel2 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar3 = new DevComponents.DotNetBar.RibbonBar();
            this.itemContainer5 = new DevComponents.DotNetBar.ItemContainer();
            this.comboFont = new DevComponents.DotNetBar.ComboBoxItem();
            this.CommandFont = new DevComponents.DotNetBar.Command(this.components);
            this.comboFontSize = new DevComponents.DotNetBar.ComboBoxItem();
            this.CommandFontSize = new DevComponents.DotNetBar.Command(this.components);
            this.comboItem1 = new DevComponents.Editors.ComboItem();
            this.comboItem2 = new DevComponents.Editors.ComboItem();
            this.comboItem3 = new DevComponents.Editors.ComboItem();
            this.comboItem4 = new DevComponents.Editors.ComboItem();
            this.comboItem5 = new DevComponents.Editors.ComboItem();
            this.comboItem6 = new DevComponents.Editors.ComboItem();
            this.comboItem7 = new DevComponents.Editors.ComboItem();
            this.comboItem8 = new DevComponents.Editors.ComboItem();
            this.comboItem9 = new DevComponents.Editors.ComboItem();
            this.comboItem10 = new DevComponents.Editors.ComboItem();
            this.comboItem11 = new DevComponents.Editors.ComboItem();
            this.comboItem12 = new DevComponents.Editors.ComboItem();
            this.comboItem13 = new DevComponents.Editors.ComboItem();
            this.comboItem14 = new DevComponents.Editors.ComboItem();
            this.comboItem15 = new DevComponents.Editors.ComboItem();
            this.comboItem16 = new DevComponents.Editors.ComboItem();
            this.comboItem17 = new DevComponents.Editors.ComboItem();
            this.comboItem18 = new DevComponents.Editors.ComboItem();
            this.comboItem19 = new DevComponents.Editors.ComboItem();
            this.comboItem20 = new DevComponents.Editors.ComboItem();
            this.itemContainer6 = new DevComponents.DotNetBar.ItemContainer();
            this.buttonFontBold = new DevComponents.DotNetBar.ButtonItem();
            this.CommandFontBold = new DevComponents.DotNetBar.Command(this.components);
            this.buttonFontItalic = new DevComponents.DotNetBar.ButtonItem();
            this.CommandFontItalic = new DevComponents.DotNetBar.Command(this.components);
            this.buttonFontUnderline = new DevComponents.DotNetBar.ButtonItem();
            this.CommandFontUnderline = new DevComponents.DotNetBar.Command(this.components);
            this.buttonFontStrike = new DevComponents.DotNetBar.ButtonItem();
            this.CommandFontStrike = new DevComponents.DotNetBar.Command(this.components);
            this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
            this.ImageLayoutButton = new DevComponents.DotNetBar.ButtonItem();
            this.LayoutribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.SeriesLayoutButton = new DevComponents.DotNetBar.ButtonItem();
            this.reverseCheck = new DevComponents.DotNetBar.RibbonPanel();
            this.cineProperties = new DevComponents.DotNetBar.RibbonBar();
            this.cineOptions = new DevComponents.DotNetBar.ButtonItem();
            this.Forward = new DevComponents.DotNetBar.ButtonItem();
            this.ForwardRepeat = new DevComponents.DotNetBar.ButtonItem();
            this.Reverse = new DevComponents.DotNetBar.ButtonItem();
            this.ReverseRepeat = new DevComponents.DotNetBar.ButtonItem();
            this.Oscillate = new DevComponents.DotNetBar.ButtonItem();
            this.CineRate = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonBar5 = new DevComponents.DotNetBar.RibbonBar();
            this.CineribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.cineReverse = new DevComponents.DotNetBar.ButtonItem();
            this.cineForward = new DevComponents.DotNetBar.ButtonItem();
            this.cineStop = new DevComponents.DotNetBar.ButtonItem();
            this.frameScroll = new DevComponents.DotNetBar.ButtonItem();
            this.DirectoryTabItem = new DevComponents.DotNetBar.RibbonTabItem();
            this.LayoutTabItem = new DevComponents.DotNetBar.RibbonTabItem();
            this.ToolsTabItem = new DevComponents.DotNetBar.RibbonTabItem();
            this.CineTabItem = new DevComponents.DotNetBar.RibbonTabItem();
            this.ExportTabItem = new DevComponents.DotNetBar.RibbonTabItem();
            this.helpButton = new DevComponents.DotNetBar.ButtonItem();
            this.commandHelpButton = new DevComponents.DotNetBar.Command(this.components);
            this.SelraBexHelp = new DevComponents.DotNetBar.ButtonItem();
            this.SelraBexAbout = new DevComponents.DotNetBar.ButtonItem();
            this.office2007StartButton1 = new DevComponents.DotNetBar.Office2007StartButton();
            this.itemContainer2 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer1 = new DevComponents.DotNetBar.ItemContainer();
            this.OptionsbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.ShowHideLabels = new DevComponents.DotNetBar.ButtonItem();
            this.ShowHideOverlays = new DevComponents.DotNetBar.ButtonItem();
            this.ThumbnailsbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.ShowHideMitraMarkup = new DevComponents.DotNetBar.ButtonItem();
            this.ShowHideGSPS = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer4 = new DevComponents.DotNetBar.ItemContainer();
            this.ExitbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.Exitcommand = new DevComponents.DotNetBar.Command(this.components);
            this.PrintbuttonItem = new DevComponents.DotNetBar.ButtonItem();
            this.PrintCommand = new DevComponents.DotNetBar.Command(this.components);
            this.PrintLabels = new DevComponents.DotNetBar.ButtonItem();
            this.ShowLabelsCommand = new DevComponents.DotNetBar.Command(this.components);
            this.printsetup = new DevComponents.DotNetBar.ButtonItem();
            this.printerSetupCommand = new DevComponents.DotNetBar.Command(this.components);
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.qatCustomizeItem1 = new DevComponents.DotNetBar.QatCustomizeItem();
            this.ribbonTabItem1 = new DevComponents.DotNetBar.RibbonTabItem();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.ThumbnailBubbleBar = new DevComponents.DotNetBar.BubbleBar();
            this.SeriesBarTab1 = new DevComponents.DotNetBar.BubbleBarTab(this.components);
            this.dicomViewer1 = new DicomObjects.DicomViewer();
            this.bubbleBarTab2 = new DevComponents.DotNetBar.BubbleBarTab(this.components);
            this.SeriesbubbleBarTab = new DevComponents.DotNetBar.BubbleBarTab(this.components);
            this.bubbleBarTab1 = new DevComponents.DotNetBar.BubbleBarTab(this.components);
            this.WheelTimer1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.itemPanel2 = new DevComponents.DotNetBar.ItemPanel();
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.windowLevelResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.ribbonControl1.SuspendLayout();
            this.ribbonPanel5.SuspendLayout();
            this.ribbonPanel1.SuspendLayout();
            this.ribbonPanel3.SuspendLayout();
            this.ribbonPanel2.SuspendLayout();
            this.reverseCheck.SuspendLayout();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThumbnailBubbleBar)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.BackColor = System.Drawing.Color.Gray;
            // 
            // 
            // 
            this.ribbonControl1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonControl1.CaptionVisible = true;
            this.ribbonControl1.Controls.Add(this.ribbonPanel5);
            this.ribbonControl1.Controls.Add(this.ribbonPanel1);
            this.ribbonControl1.Controls.Add(this.ribbonPanel3);
            this.ribbonControl1.Controls.Add(this.ribbonPanel2);
            this.ribbonControl1.Controls.Add(this.reverseCheck);
            resources.ApplyResources(this.ribbonControl1, "ribbonControl1");
            this.ribbonControl1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.DirectoryTabItem,
            this.LayoutTabItem,
            this.ToolsTabItem,
            this.CineTabItem,
            this.ExportTabItem,
            this.helpButton});
            // 
            // 
            // 
            this.ribbonControl1.KeyTipsFont = new System.Drawing.Font("Tahoma", 7F);
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.QuickToolbarItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.office2007StartButton1,
            this.PrintbuttonItem,
            this.buttonItem1,
            this.qatCustomizeItem1});
            this.ribbonControl1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonControl1.SystemText.MaximizeRibbonText = resources.GetString("ribbonControl1.SystemText.MaximizeRibbonText");
            this.ribbonControl1.SystemText.MinimizeRibbonText = resources.GetString("ribbonControl1.SystemText.MinimizeRibbonText");
            this.ribbonControl1.SystemText.QatAddItemText = resources.GetString("ribbonControl1.SystemText.QatAddItemText");
            this.ribbonControl1.SystemText.QatCustomizeMenuLabel = resources.GetString("ribbonControl1.SystemText.QatCustomizeMenuLabel");
            this.ribbonControl1.SystemText.QatCustomizeText = resources.GetString("ribbonControl1.SystemText.QatCustomizeText");
            this.ribbonControl1.SystemText.QatDialogAddButton = resources.GetString("ribbonControl1.SystemText.QatDialogAddButton");
            this.ribbonControl1.SystemText.QatDialogCancelButton = resources.GetString("ribbonControl1.SystemText.QatDialogCancelButton");
            this.ribbonControl1.SystemText.QatDialogCaption = resources.GetString("ribbonControl1.SystemText.QatDialogCaption");
            this.ribbonControl1.SystemText.QatDialogCategoriesLabel = resources.GetString("ribbonControl1.SystemText.QatDialogCategoriesLabel");
            this.ribbonControl1.SystemText.QatDialogOkButton = resources.GetString("ribbonControl1.SystemText.QatDialogOkButton");
            this.ribbonControl1.SystemText.QatDialogPlacementCheckbox = resources.GetString("ribbonControl1.SystemText.QatDialogPlacementCheckbox");
            this.ribbonControl1.SystemText.QatDialogRemoveButton = resources.GetString("ribbonControl1.SystemText.QatDialogRemoveButton");
            this.ribbonControl1.SystemText.QatPlaceAboveRibbonText = resources.GetString("ribbonControl1.SystemText.QatPlaceAboveRibbonText");
            this.ribbonControl1.SystemText.QatPlaceBelowRibbonText = resources.GetString("ribbonControl1.SystemText.QatPlaceBelowRibbonText");
            this.ribbonControl1.SystemText.QatRemoveItemText = resources.GetString("ribbonControl1.SystemText.QatRemoveItemText");
            this.ribbonControl1.TabGroupHeight = 14;
            // 
            // ribbonPanel5
            // 
            // 
            // 
            // 
            this.ribbonPanel5.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanel5.Controls.Add(this.ribbonBar4);
            resources.ApplyResources(this.ribbonPanel5, "ribbonPanel5");
            this.ribbonPanel5.Name = "ribbonPanel5";
            // 
            // 
            // 
            this.ribbonPanel5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel5.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel5.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ribbonBar4
            // 
            this.ribbonBar4.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar4.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.ribbonBar4, "ribbonBar4");
            this.ribbonBar4.DragDropSupport = true;
            this.ribbonBar4.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.DicomSendButton,
            this.DICOMFileExportButton,
            this.Exportbutton});
            this.ribbonBar4.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar4.Name = "ribbonBar4";
            this.ribbonBar4.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ribbonBar4.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar4.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // DicomSendButton
            // 
            this.DicomSendButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.DicomSendButton.Command = this.commandDicomSend;
            this.DicomSendButton.Image = ((System.Drawing.Image)(resources.GetObject("DicomSendButton.Image")));
            this.DicomSendButton.Name = "DicomSendButton";
            this.DicomSendButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo2, "superTooltipInfo2");
            this.superTooltip1.SetSuperTooltip(this.DicomSendButton, superTooltipInfo2);
            // 
            // commandDicomSend
            // 
            this.commandDicomSend.Name = "commandDicomSend";
            this.commandDicomSend.Executed += new System.EventHandler(this.commandDicomSend_Executed);
            // 
            // DICOMFileExportButton
            // 
            this.DICOMFileExportButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.DICOMFileExportButton.Command = this.DicomFileExportCommand;
            this.DICOMFileExportButton.Image = ((System.Drawing.Image)(resources.GetObject("DICOMFileExportButton.Image")));
            this.DICOMFileExportButton.Name = "DICOMFileExportButton";
            this.DICOMFileExportButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo3, "superTooltipInfo3");
            this.superTooltip1.SetSuperTooltip(this.DICOMFileExportButton, superTooltipInfo3);
            // 
            // DicomFileExportCommand
            // 
            this.DicomFileExportCommand.Name = "DicomFileExportCommand";
            this.DicomFileExportCommand.Executed += new System.EventHandler(this.DicomFileExportCommand_Executed);
            // 
            // Exportbutton
            // 
            this.Exportbutton.CanCustomize = false;
            this.Exportbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Exportbutton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.Exportbutton.Image = ((System.Drawing.Image)(resources.GetObject("Exportbutton.Image")));
            this.Exportbutton.Name = "Exportbutton";
            this.Exportbutton.ShowSubItems = false;
            this.Exportbutton.StopPulseOnMouseOver = false;
            this.Exportbutton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.NonDICOMButton});
            this.Exportbutton.SubItemsExpandWidth = 24;
            resources.ApplyResources(superTooltipInfo4, "superTooltipInfo4");
            this.superTooltip1.SetSuperTooltip(this.Exportbutton, superTooltipInfo4);
            this.Exportbutton.Click += new System.EventHandler(this.JPEGMenuItem_Click);
            // 
            // NonDICOMButton
            // 
            this.NonDICOMButton.Name = "NonDICOMButton";
            resources.ApplyResources(this.NonDICOMButton, "NonDICOMButton");
            // 
            // ribbonPanel1
            // 
            // 
            // 
            // 
            this.ribbonPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanel1.Controls.Add(this.ribbonBar6);
            this.ribbonPanel1.Controls.Add(this.ImageSelectribbonBar);
            this.ribbonPanel1.Controls.Add(this.NavigateribbonBar);
            this.ribbonPanel1.Controls.Add(this.ViewribbonBar);
            this.ribbonPanel1.Controls.Add(this.FileribbonBar);
            resources.ApplyResources(this.ribbonPanel1, "ribbonPanel1");
            this.ribbonPanel1.Name = "ribbonPanel1";
            this.ribbonPanel1.ShowFocusRectangle = true;
            // 
            // 
            // 
            this.ribbonPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ribbonBar6
            // 
            this.ribbonBar6.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar6.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar6.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.ribbonBar6, "ribbonBar6");
            this.ribbonBar6.DragDropSupport = true;
            this.ribbonBar6.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.FlipHorizontalbutton,
            this.FlipVerticalbutton,
            this.RotateLeftbutton,
            this.RotateRightbutton});
            this.ribbonBar6.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar6.Name = "ribbonBar6";
            this.ribbonBar6.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ribbonBar6.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar6.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // FlipHorizontalbutton
            // 
            this.FlipHorizontalbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.FlipHorizontalbutton.Image = ((System.Drawing.Image)(resources.GetObject("FlipHorizontalbutton.Image")));
            this.FlipHorizontalbutton.Name = "FlipHorizontalbutton";
            this.FlipHorizontalbutton.Stretch = true;
            resources.ApplyResources(superTooltipInfo5, "superTooltipInfo5");
            this.superTooltip1.SetSuperTooltip(this.FlipHorizontalbutton, superTooltipInfo5);
            this.FlipHorizontalbutton.Click += new System.EventHandler(this.FlipHorizontalbutton_Click);
            // 
            // FlipVerticalbutton
            // 
            this.FlipVerticalbutton.BeginGroup = true;
            this.FlipVerticalbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.FlipVerticalbutton.Image = ((System.Drawing.Image)(resources.GetObject("FlipVerticalbutton.Image")));
            this.FlipVerticalbutton.Name = "FlipVerticalbutton";
            this.FlipVerticalbutton.Stretch = true;
            resources.ApplyResources(superTooltipInfo6, "superTooltipInfo6");
            this.superTooltip1.SetSuperTooltip(this.FlipVerticalbutton, superTooltipInfo6);
            this.FlipVerticalbutton.Click += new System.EventHandler(this.FlipVerticalbutton_Click);
            // 
            // RotateLeftbutton
            // 
            this.RotateLeftbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.RotateLeftbutton.Image = ((System.Drawing.Image)(resources.GetObject("RotateLeftbutton.Image")));
            this.RotateLeftbutton.Name = "RotateLeftbutton";
            this.RotateLeftbutton.Stretch = true;
            resources.ApplyResources(superTooltipInfo7, "superTooltipInfo7");
            this.superTooltip1.SetSuperTooltip(this.RotateLeftbutton, superTooltipInfo7);
            this.RotateLeftbutton.Click += new System.EventHandler(this.RotateLeftbutton_Click);
            // 
            // RotateRightbutton
            // 
            this.RotateRightbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.RotateRightbutton.Image = ((System.Drawing.Image)(resources.GetObject("RotateRightbutton.Image")));
            this.RotateRightbutton.Name = "RotateRightbutton";
            resources.ApplyResources(superTooltipInfo8, "superTooltipInfo8");
            this.superTooltip1.SetSuperTooltip(this.RotateRightbutton, superTooltipInfo8);
            this.RotateRightbutton.Click += new System.EventHandler(this.RotateRightbutton_Click);
            // 
            // ImageSelectribbonBar
            // 
            this.ImageSelectribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ImageSelectribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ImageSelectribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ImageSelectribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.ImageSelectribbonBar, "ImageSelectribbonBar");
            this.ImageSelectribbonBar.DragDropSupport = true;
            this.ImageSelectribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ImagebuttonItem,
            this.SeriesbuttonItem});
            this.ImageSelectribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ImageSelectribbonBar.Name = "ImageSelectribbonBar";
            this.ImageSelectribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ImageSelectribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ImageSelectribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ImagebuttonItem
            // 
            this.ImagebuttonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ImagebuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("ImagebuttonItem.Image")));
            this.ImagebuttonItem.Name = "ImagebuttonItem";
            resources.ApplyResources(superTooltipInfo9, "superTooltipInfo9");
            this.superTooltip1.SetSuperTooltip(this.ImagebuttonItem, superTooltipInfo9);
            this.ImagebuttonItem.Click += new System.EventHandler(this.SelectImage_Click);
            // 
            // SeriesbuttonItem
            // 
            this.SeriesbuttonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.SeriesbuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("SeriesbuttonItem.Image")));
            this.SeriesbuttonItem.Name = "SeriesbuttonItem";
            resources.ApplyResources(superTooltipInfo10, "superTooltipInfo10");
            this.superTooltip1.SetSuperTooltip(this.SeriesbuttonItem, superTooltipInfo10);
            this.SeriesbuttonItem.Click += new System.EventHandler(this.SelectAllInSeries_Click);
            // 
            // NavigateribbonBar
            // 
            this.NavigateribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.NavigateribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.NavigateribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.NavigateribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.NavigateribbonBar, "NavigateribbonBar");
            this.NavigateribbonBar.DragDropSupport = true;
            this.NavigateribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.PrevSeriesButton,
            this.NextSeriesButton});
            this.NavigateribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.NavigateribbonBar.Name = "NavigateribbonBar";
            this.NavigateribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.NavigateribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.NavigateribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // PrevSeriesButton
            // 
            this.PrevSeriesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.PrevSeriesButton.Image = ((System.Drawing.Image)(resources.GetObject("PrevSeriesButton.Image")));
            this.PrevSeriesButton.Name = "PrevSeriesButton";
            this.PrevSeriesButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo11, "superTooltipInfo11");
            this.superTooltip1.SetSuperTooltip(this.PrevSeriesButton, superTooltipInfo11);
            this.PrevSeriesButton.Click += new System.EventHandler(this.PrevSeriesButton_Click);
            // 
            // NextSeriesButton
            // 
            this.NextSeriesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.NextSeriesButton.Image = ((System.Drawing.Image)(resources.GetObject("NextSeriesButton.Image")));
            this.NextSeriesButton.Name = "NextSeriesButton";
            this.NextSeriesButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo12, "superTooltipInfo12");
            this.superTooltip1.SetSuperTooltip(this.NextSeriesButton, superTooltipInfo12);
            this.NextSeriesButton.Click += new System.EventHandler(this.NextSeriesButton_Click);
            // 
            // ViewribbonBar
            // 
            this.ViewribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ViewribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ViewribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ViewribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.ViewribbonBar, "ViewribbonBar");
            this.ViewribbonBar.DragDropSupport = true;
            this.ViewribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.MagnifybuttonItem,
            this.ZoombuttonItem,
            this.PanButton,
            this.UndoZoomPanButtonItem,
            this.WindowLevelButton,
            this.OptionResetButton,
            this.StackButtonItem,
            this.DICOMInfobuttonItem,
            this.Labelbutton});
            this.ViewribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ViewribbonBar.Name = "ViewribbonBar";
            this.ViewribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ViewribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ViewribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // MagnifybuttonItem
            // 
            this.MagnifybuttonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.MagnifybuttonItem.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.Search;
            this.MagnifybuttonItem.Name = "MagnifybuttonItem";
            this.MagnifybuttonItem.SplitButton = true;
            this.MagnifybuttonItem.Stretch = true;
            this.MagnifybuttonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.magnifyZoomfactor,
            this.magMagnificationMode,
            this.magMinificationMode});
            this.MagnifybuttonItem.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo13, "superTooltipInfo13");
            this.superTooltip1.SetSuperTooltip(this.MagnifybuttonItem, superTooltipInfo13);
            this.MagnifybuttonItem.Click += new System.EventHandler(this.MagnifyButtonItem_Click);
            // 
            // magnifyZoomfactor
            // 
            this.magnifyZoomfactor.Name = "magnifyZoomfactor";
            resources.ApplyResources(this.magnifyZoomfactor, "magnifyZoomfactor");
            this.magnifyZoomfactor.Click += new System.EventHandler(this.magnifyZoomfactor_Click);
            // 
            // magMagnificationMode
            // 
            this.magMagnificationMode.Name = "magMagnificationMode";
            this.magMagnificationMode.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.magPixelValue,
            this.magBspline,
            this.magCubicSpline});
            resources.ApplyResources(this.magMagnificationMode, "magMagnificationMode");
            // 
            // magPixelValue
            // 
            this.magPixelValue.Name = "magPixelValue";
            resources.ApplyResources(this.magPixelValue, "magPixelValue");
            this.magPixelValue.Click += new System.EventHandler(this.MagModePixelValue_Click);
            // 
            // magBspline
            // 
            this.magBspline.Name = "magBspline";
            resources.ApplyResources(this.magBspline, "magBspline");
            this.magBspline.Click += new System.EventHandler(this.bSpline_Click);
            // 
            // magCubicSpline
            // 
            this.magCubicSpline.Name = "magCubicSpline";
            resources.ApplyResources(this.magCubicSpline, "magCubicSpline");
            this.magCubicSpline.Click += new System.EventHandler(this.cubicSpline_Click);
            // 
            // magMinificationMode
            // 
            this.magMinificationMode.Name = "magMinificationMode";
            this.magMinificationMode.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.minPixelValue,
            this.minMovingValue});
            resources.ApplyResources(this.magMinificationMode, "magMinificationMode");
            // 
            // minPixelValue
            // 
            this.minPixelValue.Name = "minPixelValue";
            resources.ApplyResources(this.minPixelValue, "minPixelValue");
            this.minPixelValue.Click += new System.EventHandler(this.minModePixelValue_Click);
            // 
            // minMovingValue
            // 
            this.minMovingValue.Name = "minMovingValue";
            resources.ApplyResources(this.minMovingValue, "minMovingValue");
            this.minMovingValue.Click += new System.EventHandler(this.movingAverage_Click);
            // 
            // ZoombuttonItem
            // 
            this.ZoombuttonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ZoombuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("ZoombuttonItem.Image")));
            this.ZoombuttonItem.Name = "ZoombuttonItem";
            this.ZoombuttonItem.SplitButton = true;
            this.ZoombuttonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ZoomMagnificationMode,
            this.ZoomMinificationMode});
            this.ZoombuttonItem.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo14, "superTooltipInfo14");
            this.superTooltip1.SetSuperTooltip(this.ZoombuttonItem, superTooltipInfo14);
            this.ZoombuttonItem.Click += new System.EventHandler(this.ZoombuttonItem_Click);
            // 
            // ZoomMagnificationMode
            // 
            this.ZoomMagnificationMode.Name = "ZoomMagnificationMode";
            this.ZoomMagnificationMode.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ZoomPixelValue,
            this.ZoomBspline,
            this.ZoomCubicSpline});
            resources.ApplyResources(this.ZoomMagnificationMode, "ZoomMagnificationMode");
            // 
            // ZoomPixelValue
            // 
            this.ZoomPixelValue.Name = "ZoomPixelValue";
            resources.ApplyResources(this.ZoomPixelValue, "ZoomPixelValue");
            this.ZoomPixelValue.Click += new System.EventHandler(this.MagModePixelValue_Click);
            // 
            // ZoomBspline
            // 
            this.ZoomBspline.Name = "ZoomBspline";
            resources.ApplyResources(this.ZoomBspline, "ZoomBspline");
            this.ZoomBspline.Click += new System.EventHandler(this.bSpline_Click);
            // 
            // ZoomCubicSpline
            // 
            this.ZoomCubicSpline.Name = "ZoomCubicSpline";
            resources.ApplyResources(this.ZoomCubicSpline, "ZoomCubicSpline");
            this.ZoomCubicSpline.Click += new System.EventHandler(this.cubicSpline_Click);
            // 
            // ZoomMinificationMode
            // 
            this.ZoomMinificationMode.Name = "ZoomMinificationMode";
            this.ZoomMinificationMode.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.minPixelValue1,
            this.ZoomMovingAverage});
            resources.ApplyResources(this.ZoomMinificationMode, "ZoomMinificationMode");
            // 
            // minPixelValue1
            // 
            this.minPixelValue1.Name = "minPixelValue1";
            resources.ApplyResources(this.minPixelValue1, "minPixelValue1");
            this.minPixelValue1.Click += new System.EventHandler(this.minModePixelValue_Click);
            // 
            // ZoomMovingAverage
            // 
            this.ZoomMovingAverage.Name = "ZoomMovingAverage";
            resources.ApplyResources(this.ZoomMovingAverage, "ZoomMovingAverage");
            this.ZoomMovingAverage.Click += new System.EventHandler(this.movingAverage_Click);
            // 
            // PanButton
            // 
            this.PanButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.PanButton.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.Hand;
            this.PanButton.Name = "PanButton";
            this.PanButton.ShowSubItems = false;
            this.PanButton.Stretch = true;
            this.PanButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo15, "superTooltipInfo15");
            this.superTooltip1.SetSuperTooltip(this.PanButton, superTooltipInfo15);
            this.PanButton.Click += new System.EventHandler(this.PanButton_Click);
            // 
            // UndoZoomPanButtonItem
            // 
            this.UndoZoomPanButtonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.UndoZoomPanButtonItem.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.Undo;
            this.UndoZoomPanButtonItem.Name = "UndoZoomPanButtonItem";
            this.UndoZoomPanButtonItem.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo16, "superTooltipInfo16");
            this.superTooltip1.SetSuperTooltip(this.UndoZoomPanButtonItem, superTooltipInfo16);
            this.UndoZoomPanButtonItem.Click += new System.EventHandler(this.UndoZoomPanButtonItem_Click);
            // 
            // WindowLevelButton
            // 
            this.WindowLevelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.WindowLevelButton.Image = ((System.Drawing.Image)(resources.GetObject("WindowLevelButton.Image")));
            this.WindowLevelButton.Name = "WindowLevelButton";
            this.WindowLevelButton.SplitButton = true;
            this.WindowLevelButton.Stretch = true;
            this.WindowLevelButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.SensitivityButton,
            this.Auto,
            this.CTPreset1,
            this.CTPreset2,
            this.CTPreset3,
            this.CTPreset4,
            this.CTPreset5,
            this.CTPreset6,
            this.MRPreset1,
            this.MRPreset2,
            this.MRPreset3,
            this.MRPreset4,
            this.MRPreset5,
            this.MRPreset6,
            this.MRPreset7});
            this.WindowLevelButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo17, "superTooltipInfo17");
            this.superTooltip1.SetSuperTooltip(this.WindowLevelButton, superTooltipInfo17);
            this.WindowLevelButton.Click += new System.EventHandler(this.WindowLevelButton_Click);
            // 
            // SensitivityButton
            // 
            this.SensitivityButton.Name = "SensitivityButton";
            resources.ApplyResources(this.SensitivityButton, "SensitivityButton");
            this.SensitivityButton.Click += new System.EventHandler(this.WindowLevelSensitivity);
            // 
            // Auto
            // 
            this.Auto.Name = "Auto";
            resources.ApplyResources(this.Auto, "Auto");
            this.Auto.Click += new System.EventHandler(this.Auto_Click);
            // 
            // CTPreset1
            // 
            this.CTPreset1.Name = "CTPreset1";
            resources.ApplyResources(this.CTPreset1, "CTPreset1");
            this.CTPreset1.Visible = false;
            this.CTPreset1.Click += new System.EventHandler(this.Preset_Click);
            // 
            // CTPreset2
            // 
            this.CTPreset2.Name = "CTPreset2";
            resources.ApplyResources(this.CTPreset2, "CTPreset2");
            this.CTPreset2.Visible = false;
            this.CTPreset2.Click += new System.EventHandler(this.Preset_Click);
            // 
            // CTPreset3
            // 
            this.CTPreset3.Name = "CTPreset3";
            resources.ApplyResources(this.CTPreset3, "CTPreset3");
            this.CTPreset3.Visible = false;
            this.CTPreset3.Click += new System.EventHandler(this.Preset_Click);
            // 
            // CTPreset4
            // 
            this.CTPreset4.Name = "CTPreset4";
            resources.ApplyResources(this.CTPreset4, "CTPreset4");
            this.CTPreset4.Visible = false;
            this.CTPreset4.Click += new System.EventHandler(this.Preset_Click);
            // 
            // CTPreset5
            // 
            this.CTPreset5.Name = "CTPreset5";
            resources.ApplyResources(this.CTPreset5, "CTPreset5");
            this.CTPreset5.Visible = false;
            this.CTPreset5.Click += new System.EventHandler(this.Preset_Click);
            // 
            // CTPreset6
            // 
            this.CTPreset6.Name = "CTPreset6";
            resources.ApplyResources(this.CTPreset6, "CTPreset6");
            this.CTPreset6.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset1
            // 
            this.MRPreset1.Name = "MRPreset1";
            resources.ApplyResources(this.MRPreset1, "MRPreset1");
            this.MRPreset1.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset2
            // 
            this.MRPreset2.Name = "MRPreset2";
            resources.ApplyResources(this.MRPreset2, "MRPreset2");
            this.MRPreset2.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset3
            // 
            this.MRPreset3.Name = "MRPreset3";
            resources.ApplyResources(this.MRPreset3, "MRPreset3");
            this.MRPreset3.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset4
            // 
            this.MRPreset4.Name = "MRPreset4";
            resources.ApplyResources(this.MRPreset4, "MRPreset4");
            this.MRPreset4.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset5
            // 
            this.MRPreset5.Name = "MRPreset5";
            resources.ApplyResources(this.MRPreset5, "MRPreset5");
            this.MRPreset5.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset6
            // 
            this.MRPreset6.Name = "MRPreset6";
            resources.ApplyResources(this.MRPreset6, "MRPreset6");
            this.MRPreset6.Click += new System.EventHandler(this.Preset_Click);
            // 
            // MRPreset7
            // 
            this.MRPreset7.Name = "MRPreset7";
            resources.ApplyResources(this.MRPreset7, "MRPreset7");
            this.MRPreset7.Click += new System.EventHandler(this.Preset_Click);
            // 
            // OptionResetButton
            // 
            this.OptionResetButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OptionResetButton.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.WindowLevelUndo;
            this.OptionResetButton.Name = "OptionResetButton";
            this.OptionResetButton.Stretch = true;
            this.OptionResetButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo18, "superTooltipInfo18");
            this.superTooltip1.SetSuperTooltip(this.OptionResetButton, superTooltipInfo18);
            this.OptionResetButton.Click += new System.EventHandler(this.WindowLevelReset);
            // 
            // StackButtonItem
            // 
            this.StackButtonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.StackButtonItem.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.Stack;
            this.StackButtonItem.Name = "StackButtonItem";
            this.StackButtonItem.SplitButton = true;
            this.StackButtonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.SortbuttonItem});
            this.StackButtonItem.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo22, "superTooltipInfo22");
            this.superTooltip1.SetSuperTooltip(this.StackButtonItem, superTooltipInfo22);
            this.StackButtonItem.Click += new System.EventHandler(this.StackButtonItem_Click);
            // 
            // SortbuttonItem
            // 
            this.SortbuttonItem.Name = "SortbuttonItem";
            this.SortbuttonItem.SplitButton = true;
            this.SortbuttonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.PositionbuttonItem,
            this.AscendingbuttonItem,
            this.DescendingbuttonItem});
            resources.ApplyResources(this.SortbuttonItem, "SortbuttonItem");
            // 
            // PositionbuttonItem
            // 
            this.PositionbuttonItem.Name = "PositionbuttonItem";
            resources.ApplyResources(superTooltipInfo19, "superTooltipInfo19");
            this.superTooltip1.SetSuperTooltip(this.PositionbuttonItem, superTooltipInfo19);
            resources.ApplyResources(this.PositionbuttonItem, "PositionbuttonItem");
            this.PositionbuttonItem.Click += new System.EventHandler(this.SortMethodClick);
            // 
            // AscendingbuttonItem
            // 
            this.AscendingbuttonItem.Name = "AscendingbuttonItem";
            resources.ApplyResources(superTooltipInfo20, "superTooltipInfo20");
            this.superTooltip1.SetSuperTooltip(this.AscendingbuttonItem, superTooltipInfo20);
            resources.ApplyResources(this.AscendingbuttonItem, "AscendingbuttonItem");
            this.AscendingbuttonItem.Click += new System.EventHandler(this.SortMethodClick);
            // 
            // DescendingbuttonItem
            // 
            this.DescendingbuttonItem.Name = "DescendingbuttonItem";
            resources.ApplyResources(superTooltipInfo21, "superTooltipInfo21");
            this.superTooltip1.SetSuperTooltip(this.DescendingbuttonItem, superTooltipInfo21);
            resources.ApplyResources(this.DescendingbuttonItem, "DescendingbuttonItem");
            this.DescendingbuttonItem.Click += new System.EventHandler(this.SortMethodClick);
            // 
            // DICOMInfobuttonItem
            // 
            this.DICOMInfobuttonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.DICOMInfobuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("DICOMInfobuttonItem.Image")));
            this.DICOMInfobuttonItem.Name = "DICOMInfobuttonItem";
            this.DICOMInfobuttonItem.Stretch = true;
            this.DICOMInfobuttonItem.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo23, "superTooltipInfo23");
            this.superTooltip1.SetSuperTooltip(this.DICOMInfobuttonItem, superTooltipInfo23);
            this.DICOMInfobuttonItem.Click += new System.EventHandler(this.DICOMInfobuttonItem_Click);
            // 
            // Labelbutton
            // 
            this.Labelbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Labelbutton.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.ExpandAll;
            this.Labelbutton.Name = "Labelbutton";
            this.Labelbutton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo24, "superTooltipInfo24");
            this.superTooltip1.SetSuperTooltip(this.Labelbutton, superTooltipInfo24);
            resources.ApplyResources(this.Labelbutton, "Labelbutton");
            this.Labelbutton.Click += new System.EventHandler(this.Labelbutton_Click);
            // 
            // FileribbonBar
            // 
            this.FileribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.FileribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.FileribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.FileribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.FileribbonBar, "FileribbonBar");
            this.FileribbonBar.DragDropSupport = true;
            this.FileribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.DirectoryButton,
            this.ResultsButton});
            this.FileribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.FileribbonBar.Name = "FileribbonBar";
            this.FileribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.FileribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.FileribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // DirectoryButton
            // 
            this.DirectoryButton.CanCustomize = false;
            this.DirectoryButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.DirectoryButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.DirectoryButton.Image = ((System.Drawing.Image)(resources.GetObject("DirectoryButton.Image")));
            this.DirectoryButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.DirectoryButton.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.DirectoryButton.Name = "DirectoryButton";
            this.DirectoryButton.ShowSubItems = false;
            resources.ApplyResources(superTooltipInfo25, "superTooltipInfo25");
            this.superTooltip1.SetSuperTooltip(this.DirectoryButton, superTooltipInfo25);
            this.DirectoryButton.Click += new System.EventHandler(this.DirectoryButton_Click);
            // 
            // ResultsButton
            // 
            this.ResultsButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ResultsButton.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.Report;
            this.ResultsButton.Name = "ResultsButton";
            this.ResultsButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo26, "superTooltipInfo26");
            this.superTooltip1.SetSuperTooltip(this.ResultsButton, superTooltipInfo26);
            this.ResultsButton.Click += new System.EventHandler(this.ResultsButton_Click);
            // 
            // ribbonPanel3
            // 
            // 
            // 
            // 
            this.ribbonPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanel3.Controls.Add(this.ToolsribbonBar);
            resources.ApplyResources(this.ribbonPanel3, "ribbonPanel3");
            this.ribbonPanel3.Name = "ribbonPanel3";
            this.ribbonPanel3.ShowFocusRectangle = true;
            // 
            // 
            // 
            this.ribbonPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ToolsribbonBar
            // 
            this.ToolsribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ToolsribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ToolsribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ToolsribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.ToolsribbonBar, "ToolsribbonBar");
            this.ToolsribbonBar.DragDropSupport = true;
            this.ToolsribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.LineMeasureButton,
            this.EllipseMeasurementButton,
            this.AngleMeasureButton,
            this.MeasureClear,
            this.ReferenceLinesButton,
            this.HounsFieldbutton});
            this.ToolsribbonBar.ItemSpacing = 4;
            this.ToolsribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ToolsribbonBar.Name = "ToolsribbonBar";
            this.ToolsribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ToolsribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ToolsribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // LineMeasureButton
            // 
            this.LineMeasureButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.LineMeasureButton.Image = ((System.Drawing.Image)(resources.GetObject("LineMeasureButton.Image")));
            this.LineMeasureButton.Name = "LineMeasureButton";
            this.LineMeasureButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo27, "superTooltipInfo27");
            this.superTooltip1.SetSuperTooltip(this.LineMeasureButton, superTooltipInfo27);
            this.LineMeasureButton.Click += new System.EventHandler(this.LineMeasureButton_Click);
            // 
            // EllipseMeasurementButton
            // 
            this.EllipseMeasurementButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.EllipseMeasurementButton.Image = ((System.Drawing.Image)(resources.GetObject("EllipseMeasurementButton.Image")));
            this.EllipseMeasurementButton.Name = "EllipseMeasurementButton";
            this.EllipseMeasurementButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo28, "superTooltipInfo28");
            this.superTooltip1.SetSuperTooltip(this.EllipseMeasurementButton, superTooltipInfo28);
            this.EllipseMeasurementButton.Click += new System.EventHandler(this.EllipseMeasurementButton_Click);
            // 
            // AngleMeasureButton
            // 
            this.AngleMeasureButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.AngleMeasureButton.Image = ((System.Drawing.Image)(resources.GetObject("AngleMeasureButton.Image")));
            this.AngleMeasureButton.Name = "AngleMeasureButton";
            this.AngleMeasureButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo29, "superTooltipInfo29");
            this.superTooltip1.SetSuperTooltip(this.AngleMeasureButton, superTooltipInfo29);
            this.AngleMeasureButton.Click += new System.EventHandler(this.AngleMeasureButton_Click);
            // 
            // MeasureClear
            // 
            this.MeasureClear.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.MeasureClear.Image = ((System.Drawing.Image)(resources.GetObject("MeasureClear.Image")));
            this.MeasureClear.Name = "MeasureClear";
            this.MeasureClear.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo30, "superTooltipInfo30");
            this.superTooltip1.SetSuperTooltip(this.MeasureClear, superTooltipInfo30);
            this.MeasureClear.Click += new System.EventHandler(this.MeasureClear_Click);
            // 
            // ReferenceLinesButton
            // 
            this.ReferenceLinesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ReferenceLinesButton.Image = ((System.Drawing.Image)(resources.GetObject("ReferenceLinesButton.Image")));
            this.ReferenceLinesButton.Name = "ReferenceLinesButton";
            this.ReferenceLinesButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo31, "superTooltipInfo31");
            this.superTooltip1.SetSuperTooltip(this.ReferenceLinesButton, superTooltipInfo31);
            this.ReferenceLinesButton.Click += new System.EventHandler(this.ReferenceLinesButton_Click);
            // 
            // HounsFieldbutton
            // 
            this.HounsFieldbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.HounsFieldbutton.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.Hound;
            this.HounsFieldbutton.Name = "HounsFieldbutton";
            this.HounsFieldbutton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo32, "superTooltipInfo32");
            this.superTooltip1.SetSuperTooltip(this.HounsFieldbutton, superTooltipInfo32);
            this.HounsFieldbutton.Click += new System.EventHandler(this.HounsFieldbutton_Click);
            // 
            // ribbonPanel2
            // 
            // 
            // 
            // 
            this.ribbonPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanel2.Controls.Add(this.ribbonBar3);
            this.ribbonPanel2.Controls.Add(this.ribbonBar1);
            this.ribbonPanel2.Controls.Add(this.LayoutribbonBar);
            resources.ApplyResources(this.ribbonPanel2, "ribbonPanel2");
            this.ribbonPanel2.Name = "ribbonPanel2";
            this.ribbonPanel2.ShowFocusRectangle = true;
            // 
            // 
            // 
            this.ribbonPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ribbonBar3
            // 
            this.ribbonBar3.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar3.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.ContainerControlProcessDialogKey = true;
            this.ribbonBar3.DialogLauncherVisible = true;
            resources.ApplyResources(this.ribbonBar3, "ribbonBar3");
            this.ribbonBar3.DragDropSupport = true;
            this.ribbonBar3.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer5,
            this.itemContainer6});
            this.ribbonBar3.ItemSpacing = 5;
            this.ribbonBar3.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.ribbonBar3.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar3.Name = "ribbonBar3";
            this.ribbonBar3.ResizeItemsToFit = false;
            this.ribbonBar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ribbonBar3.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar3.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Middle;
            // 
            // itemContainer5
            // 
            // 
            // 
            // 
            this.itemContainer5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer5.Name = "itemContainer5";
            this.itemContainer5.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.comboFont,
            this.comboFontSize});
            // 
            // 
            // 
            this.itemContainer5.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // comboFont
            // 
            this.comboFont.ComboWidth = 96;
            this.comboFont.Command = this.CommandFont;
            this.comboFont.DropDownHeight = 106;
            this.comboFont.DropDownWidth = 242;
            this.comboFont.FontCombo = true;
            this.comboFont.ItemHeight = 14;
            this.comboFont.Name = "comboFont";
            resources.ApplyResources(this.comboFont, "comboFont");
            // 
            // CommandFont
            // 
            this.CommandFont.Name = "CommandFont";
            this.CommandFont.Executed += new System.EventHandler(this.CommandFont_Executed);
            // 
            // comboFontSize
            // 
            this.comboFontSize.ComboWidth = 40;
            this.comboFontSize.Command = this.CommandFontSize;
            this.comboFontSize.DropDownHeight = 106;
            this.comboFontSize.ItemHeight = 14;
            this.comboFontSize.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4,
            this.comboItem5,
            this.comboItem6,
            this.comboItem7,
            this.comboItem8,
            this.comboItem9,
            this.comboItem10,
            this.comboItem11,
            this.comboItem12,
            this.comboItem13,
            this.comboItem14,
            this.comboItem15,
            this.comboItem16,
            this.comboItem17,
            this.comboItem18,
            this.comboItem19,
            this.comboItem20});
            this.comboFontSize.Name = "comboFontSize";
            resources.ApplyResources(this.comboFontSize, "comboFontSize");
            // 
            // CommandFontSize
            // 
            this.CommandFontSize.Name = "CommandFontSize";
            this.CommandFontSize.Executed += new System.EventHandler(this.CommandFontSize_Executed);
            // 
            // comboItem1
            // 
            resources.ApplyResources(this.comboItem1, "comboItem1");
            // 
            // comboItem2
            // 
            resources.ApplyResources(this.comboItem2, "comboItem2");
            // 
            // comboItem3
            // 
            resources.ApplyResources(this.comboItem3, "comboItem3");
            // 
            // comboItem4
            // 
            resources.ApplyResources(this.comboItem4, "comboItem4");
            // 
            // comboItem5
            // 
            resources.ApplyResources(this.comboItem5, "comboItem5");
            // 
            // comboItem6
            // 
            resources.ApplyResources(this.comboItem6, "comboItem6");
            // 
            // comboItem7
            // 
            resources.ApplyResources(this.comboItem7, "comboItem7");
            // 
            // comboItem8
            // 
            resources.ApplyResources(this.comboItem8, "comboItem8");
            // 
            // comboItem9
            // 
            resources.ApplyResources(this.comboItem9, "comboItem9");
            // 
            // comboItem10
            // 
            resources.ApplyResources(this.comboItem10, "comboItem10");
            // 
            // comboItem11
            // 
            resources.ApplyResources(this.comboItem11, "comboItem11");
            // 
            // comboItem12
            // 
            resources.ApplyResources(this.comboItem12, "comboItem12");
            // 
            // comboItem13
            // 
            resources.ApplyResources(this.comboItem13, "comboItem13");
            // 
            // comboItem14
            // 
            resources.ApplyResources(this.comboItem14, "comboItem14");
            // 
            // comboItem15
            // 
            resources.ApplyResources(this.comboItem15, "comboItem15");
            // 
            // comboItem16
            // 
            resources.ApplyResources(this.comboItem16, "comboItem16");
            // 
            // comboItem17
            // 
            resources.ApplyResources(this.comboItem17, "comboItem17");
            // 
            // comboItem18
            // 
            resources.ApplyResources(this.comboItem18, "comboItem18");
            // 
            // comboItem19
            // 
            resources.ApplyResources(this.comboItem19, "comboItem19");
            // 
            // comboItem20
            // 
            resources.ApplyResources(this.comboItem20, "comboItem20");
            // 
            // itemContainer6
            // 
            // 
            // 
            // 
            this.itemContainer6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer6.BeginGroup = true;
            this.itemContainer6.Name = "itemContainer6";
            this.itemContainer6.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonFontBold,
            this.buttonFontItalic,
            this.buttonFontUnderline,
            this.buttonFontStrike});
            // 
            // 
            // 
            this.itemContainer6.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonFontBold
            // 
            this.buttonFontBold.Command = this.CommandFontBold;
            this.buttonFontBold.Enabled = false;
            this.buttonFontBold.Image = ((System.Drawing.Image)(resources.GetObject("buttonFontBold.Image")));
            this.buttonFontBold.Name = "buttonFontBold";
            this.buttonFontBold.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlB);
            resources.ApplyResources(this.buttonFontBold, "buttonFontBold");
            // 
            // CommandFontBold
            // 
            this.CommandFontBold.Name = "CommandFontBold";
            this.CommandFontBold.Executed += new System.EventHandler(this.CommandFontBold_Executed);
            // 
            // buttonFontItalic
            // 
            this.buttonFontItalic.Command = this.CommandFontItalic;
            this.buttonFontItalic.Enabled = false;
            this.buttonFontItalic.Image = ((System.Drawing.Image)(resources.GetObject("buttonFontItalic.Image")));
            this.buttonFontItalic.Name = "buttonFontItalic";
            this.buttonFontItalic.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlI);
            resources.ApplyResources(this.buttonFontItalic, "buttonFontItalic");
            // 
            // CommandFontItalic
            // 
            this.CommandFontItalic.Name = "CommandFontItalic";
            this.CommandFontItalic.Executed += new System.EventHandler(this.CommandFontItalic_Executed);
            // 
            // buttonFontUnderline
            // 
            this.buttonFontUnderline.Command = this.CommandFontUnderline;
            this.buttonFontUnderline.Enabled = false;
            this.buttonFontUnderline.Image = ((System.Drawing.Image)(resources.GetObject("buttonFontUnderline.Image")));
            this.buttonFontUnderline.Name = "buttonFontUnderline";
            this.buttonFontUnderline.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlU);
            resources.ApplyResources(this.buttonFontUnderline, "buttonFontUnderline");
            // 
            // CommandFontUnderline
            // 
            this.CommandFontUnderline.Name = "CommandFontUnderline";
            this.CommandFontUnderline.Executed += new System.EventHandler(this.CommandFontUnderline_Executed);
            // 
            // buttonFontStrike
            // 
            this.buttonFontStrike.Command = this.CommandFontStrike;
            this.buttonFontStrike.Enabled = false;
            this.buttonFontStrike.Image = ((System.Drawing.Image)(resources.GetObject("buttonFontStrike.Image")));
            this.buttonFontStrike.Name = "buttonFontStrike";
            resources.ApplyResources(this.buttonFontStrike, "buttonFontStrike");
            // 
            // CommandFontStrike
            // 
            this.CommandFontStrike.Name = "CommandFontStrike";
            this.CommandFontStrike.Executed += new System.EventHandler(this.CommandFontStrike_Executed);
            // 
            // ribbonBar1
            // 
            this.ribbonBar1.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar1.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.ribbonBar1, "ribbonBar1");
            this.ribbonBar1.DragDropSupport = true;
            this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ImageLayoutButton});
            this.ribbonBar1.ItemSpacing = 4;
            this.ribbonBar1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar1.Name = "ribbonBar1";
            this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ribbonBar1.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar1.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Bottom;
            this.ribbonBar1.ItemClick += new System.EventHandler(this.ribbonBar1_ItemClick);
            // 
            // ImageLayoutButton
            // 
            this.ImageLayoutButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ImageLayoutButton.Image = ((System.Drawing.Image)(resources.GetObject("ImageLayoutButton.Image")));
            this.ImageLayoutButton.Name = "ImageLayoutButton";
            this.ImageLayoutButton.Stretch = true;
            this.ImageLayoutButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo33, "superTooltipInfo33");
            this.superTooltip1.SetSuperTooltip(this.ImageLayoutButton, superTooltipInfo33);
            this.ImageLayoutButton.Click += new System.EventHandler(this.ImageLayoutButton_Click);
            // 
            // LayoutribbonBar
            // 
            this.LayoutribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.LayoutribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.LayoutribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LayoutribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.LayoutribbonBar, "LayoutribbonBar");
            this.LayoutribbonBar.DragDropSupport = true;
            this.LayoutribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.SeriesLayoutButton});
            this.LayoutribbonBar.ItemSpacing = 4;
            this.LayoutribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.LayoutribbonBar.Name = "LayoutribbonBar";
            this.LayoutribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.LayoutribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.LayoutribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LayoutribbonBar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Bottom;
            // 
            // SeriesLayoutButton
            // 
            this.SeriesLayoutButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.SeriesLayoutButton.Image = ((System.Drawing.Image)(resources.GetObject("SeriesLayoutButton.Image")));
            this.SeriesLayoutButton.Name = "SeriesLayoutButton";
            this.SeriesLayoutButton.Stretch = true;
            this.SeriesLayoutButton.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo34, "superTooltipInfo34");
            this.superTooltip1.SetSuperTooltip(this.SeriesLayoutButton, superTooltipInfo34);
            this.SeriesLayoutButton.Click += new System.EventHandler(this.SeriesLayoutButton_Click);
            // 
            // reverseCheck
            // 
            // 
            // 
            // 
            this.reverseCheck.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.reverseCheck.Controls.Add(this.cineProperties);
            this.reverseCheck.Controls.Add(this.ribbonBar5);
            this.reverseCheck.Controls.Add(this.CineribbonBar);
            this.reverseCheck.DefaultLayout = true;
            resources.ApplyResources(this.reverseCheck, "reverseCheck");
            this.reverseCheck.Name = "reverseCheck";
            // 
            // 
            // 
            this.reverseCheck.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.reverseCheck.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.reverseCheck.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // cineProperties
            // 
            this.cineProperties.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.cineProperties.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.cineProperties.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cineProperties.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.cineProperties, "cineProperties");
            this.cineProperties.DragDropSupport = true;
            this.cineProperties.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cineOptions});
            this.cineProperties.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.cineProperties.Name = "cineProperties";
            this.cineProperties.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.cineProperties.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.cineProperties.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // cineOptions
            // 
            this.cineOptions.AutoExpandOnClick = true;
            this.cineOptions.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cineOptions.Image = ((System.Drawing.Image)(resources.GetObject("cineOptions.Image")));
            this.cineOptions.Name = "cineOptions";
            this.cineOptions.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.Forward,
            this.ForwardRepeat,
            this.Reverse,
            this.ReverseRepeat,
            this.Oscillate,
            this.CineRate});
            this.cineOptions.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo41, "superTooltipInfo41");
            this.superTooltip1.SetSuperTooltip(this.cineOptions, superTooltipInfo41);
            resources.ApplyResources(this.cineOptions, "cineOptions");
            // 
            // Forward
            // 
            this.Forward.Image = ((System.Drawing.Image)(resources.GetObject("Forward.Image")));
            this.Forward.Name = "Forward";
            resources.ApplyResources(superTooltipInfo35, "superTooltipInfo35");
            this.superTooltip1.SetSuperTooltip(this.Forward, superTooltipInfo35);
            resources.ApplyResources(this.Forward, "Forward");
            this.Forward.Click += new System.EventHandler(this.forwardToolStripMenuItem_Click);
            // 
            // ForwardRepeat
            // 
            this.ForwardRepeat.Image = ((System.Drawing.Image)(resources.GetObject("ForwardRepeat.Image")));
            this.ForwardRepeat.Name = "ForwardRepeat";
            resources.ApplyResources(superTooltipInfo36, "superTooltipInfo36");
            this.superTooltip1.SetSuperTooltip(this.ForwardRepeat, superTooltipInfo36);
            resources.ApplyResources(this.ForwardRepeat, "ForwardRepeat");
            this.ForwardRepeat.Click += new System.EventHandler(this.forwardRepeatToolStripMenuItem_Click);
            // 
            // Reverse
            // 
            this.Reverse.Image = ((System.Drawing.Image)(resources.GetObject("Reverse.Image")));
            this.Reverse.Name = "Reverse";
            resources.ApplyResources(superTooltipInfo37, "superTooltipInfo37");
            this.superTooltip1.SetSuperTooltip(this.Reverse, superTooltipInfo37);
            resources.ApplyResources(this.Reverse, "Reverse");
            this.Reverse.Click += new System.EventHandler(this.reverseToolStripMenuItem_Click);
            // 
            // ReverseRepeat
            // 
            this.ReverseRepeat.Image = ((System.Drawing.Image)(resources.GetObject("ReverseRepeat.Image")));
            this.ReverseRepeat.Name = "ReverseRepeat";
            resources.ApplyResources(superTooltipInfo38, "superTooltipInfo38");
            this.superTooltip1.SetSuperTooltip(this.ReverseRepeat, superTooltipInfo38);
            resources.ApplyResources(this.ReverseRepeat, "ReverseRepeat");
            this.ReverseRepeat.Click += new System.EventHandler(this.reverseRepeatToolStripMenuItem_Click);
            // 
            // Oscillate
            // 
            this.Oscillate.Name = "Oscillate";
            resources.ApplyResources(superTooltipInfo39, "superTooltipInfo39");
            this.superTooltip1.SetSuperTooltip(this.Oscillate, superTooltipInfo39);
            resources.ApplyResources(this.Oscillate, "Oscillate");
            this.Oscillate.Click += new System.EventHandler(this.oscillToolStripMenuItem_Click);
            // 
            // CineRate
            // 
            this.CineRate.Name = "CineRate";
            resources.ApplyResources(superTooltipInfo40, "superTooltipInfo40");
            this.superTooltip1.SetSuperTooltip(this.CineRate, superTooltipInfo40);
            resources.ApplyResources(this.CineRate, "CineRate");
            this.CineRate.Click += new System.EventHandler(this.cineRateToolStripMenuItem_Click);
            // 
            // ribbonBar5
            // 
            this.ribbonBar5.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar5.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar5.ContainerControlProcessDialogKey = true;
            this.ribbonBar5.DragDropSupport = true;
            this.ribbonBar5.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBar5, "ribbonBar5");
            this.ribbonBar5.Name = "ribbonBar5";
            this.ribbonBar5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.ribbonBar5.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar5.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // CineribbonBar
            // 
            this.CineribbonBar.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.CineribbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.CineribbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CineribbonBar.ContainerControlProcessDialogKey = true;
            resources.ApplyResources(this.CineribbonBar, "CineribbonBar");
            this.CineribbonBar.DragDropSupport = true;
            this.CineribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cineReverse,
            this.cineForward,
            this.cineStop,
            this.frameScroll});
            this.CineribbonBar.ItemSpacing = 4;
            this.CineribbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.CineribbonBar.Name = "CineribbonBar";
            this.CineribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            // 
            // 
            // 
            this.CineribbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.CineribbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // cineReverse
            // 
            this.cineReverse.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cineReverse.Image = ((System.Drawing.Image)(resources.GetObject("cineReverse.Image")));
            this.cineReverse.ImageSmall = ((System.Drawing.Image)(resources.GetObject("cineReverse.ImageSmall")));
            this.cineReverse.Name = "cineReverse";
            this.cineReverse.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo42, "superTooltipInfo42");
            this.superTooltip1.SetSuperTooltip(this.cineReverse, superTooltipInfo42);
            this.cineReverse.Click += new System.EventHandler(this.cinePrevButton_Click);
            // 
            // cineForward
            // 
            this.cineForward.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cineForward.Image = ((System.Drawing.Image)(resources.GetObject("cineForward.Image")));
            this.cineForward.ImageSmall = ((System.Drawing.Image)(resources.GetObject("cineForward.ImageSmall")));
            this.cineForward.Name = "cineForward";
            this.cineForward.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo43, "superTooltipInfo43");
            this.superTooltip1.SetSuperTooltip(this.cineForward, superTooltipInfo43);
            this.cineForward.Click += new System.EventHandler(this.cineNextButton_Click);
            // 
            // cineStop
            // 
            this.cineStop.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cineStop.Image = ((System.Drawing.Image)(resources.GetObject("cineStop.Image")));
            this.cineStop.Name = "cineStop";
            this.cineStop.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo44, "superTooltipInfo44");
            this.superTooltip1.SetSuperTooltip(this.cineStop, superTooltipInfo44);
            this.cineStop.Click += new System.EventHandler(this.cineStopButton_Click);
            // 
            // frameScroll
            // 
            this.frameScroll.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.frameScroll.Image = ((System.Drawing.Image)(resources.GetObject("frameScroll.Image")));
            this.frameScroll.Name = "frameScroll";
            this.frameScroll.SubItemsExpandWidth = 14;
            resources.ApplyResources(superTooltipInfo45, "superTooltipInfo45");
            this.superTooltip1.SetSuperTooltip(this.frameScroll, superTooltipInfo45);
            this.frameScroll.Click += new System.EventHandler(this.FrameScrollButton_Click);
            // 
            // DirectoryTabItem
            // 
            this.DirectoryTabItem.Name = "DirectoryTabItem";
            this.DirectoryTabItem.Panel = this.ribbonPanel1;
            resources.ApplyResources(this.DirectoryTabItem, "DirectoryTabItem");
            this.DirectoryTabItem.Click += new System.EventHandler(this.DirectoryTabItem_Click);
            // 
            // LayoutTabItem
            // 
            this.LayoutTabItem.Name = "LayoutTabItem";
            this.LayoutTabItem.Panel = this.ribbonPanel2;
            resources.ApplyResources(this.LayoutTabItem, "LayoutTabItem");
            this.LayoutTabItem.Click += new System.EventHandler(this.LayoutTabItem_Click);
            // 
            // ToolsTabItem
            // 
            this.ToolsTabItem.Name = "ToolsTabItem";
            this.ToolsTabItem.Panel = this.ribbonPanel3;
            resources.ApplyResources(this.ToolsTabItem, "ToolsTabItem");
            // 
            // CineTabItem
            // 
            this.CineTabItem.Name = "CineTabItem";
            this.CineTabItem.Panel = this.reverseCheck;
            resources.ApplyResources(this.CineTabItem, "CineTabItem");
            // 
            // ExportTabItem
            // 
            this.ExportTabItem.Checked = true;
            this.ExportTabItem.Name = "ExportTabItem";
            this.ExportTabItem.Panel = this.ribbonPanel5;
            resources.ApplyResources(this.ExportTabItem, "ExportTabItem");
            // 
            // helpButton
            // 
            this.helpButton.AutoExpandOnClick = true;
            this.helpButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this.helpButton.Command = this.commandHelpButton;
            this.helpButton.Image = ((System.Drawing.Image)(resources.GetObject("helpButton.Image")));
            this.helpButton.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.helpButton.Name = "helpButton";
            this.helpButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.SelraBexHelp,
            this.SelraBexAbout});
            // 
            // commandHelpButton
            // 
            this.commandHelpButton.Name = "commandHelpButton";
            this.commandHelpButton.Executed += new System.EventHandler(this.commandHelpButton_Executed);
            // 
            // SelraBexHelp
            // 
            this.SelraBexHelp.Command = this.commandHelpButton;
            this.SelraBexHelp.Name = "SelraBexHelp";
            resources.ApplyResources(this.SelraBexHelp, "SelraBexHelp");
            // 
            // SelraBexAbout
            // 
            this.SelraBexAbout.Name = "SelraBexAbout";
            resources.ApplyResources(this.SelraBexAbout, "SelraBexAbout");
            this.SelraBexAbout.Click += new System.EventHandler(this.SelraBexAbout_Click);
            // 
            // office2007StartButton1
            // 
            this.office2007StartButton1.AutoExpandOnClick = true;
            this.office2007StartButton1.CanCustomize = false;
            this.office2007StartButton1.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.office2007StartButton1.ForeColor = System.Drawing.Color.White;
            this.office2007StartButton1.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Glow;
            this.office2007StartButton1.Icon = ((System.Drawing.Icon)(resources.GetObject("office2007StartButton1.Icon")));
            this.office2007StartButton1.Image = global::ValdaRix.Applications.SelraBex.Properties.Resources.GreenLogo48x48;
            this.office2007StartButton1.ImagePaddingHorizontal = 2;
            this.office2007StartButton1.ImagePaddingVertical = 1;
            this.office2007StartButton1.ImageSmall = ((System.Drawing.Image)(resources.GetObject("office2007StartButton1.ImageSmall")));
            this.office2007StartButton1.Name = "office2007StartButton1";
            this.office2007StartButton1.Shape = new DevComponents.DotNetBar.EllipticalShapeDescriptor();
            this.office2007StartButton1.ShowSubItems = false;
            this.office2007StartButton1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer2,
            this.itemContainer1});
            resources.ApplyResources(this.office2007StartButton1, "office2007StartButton1");
            this.office2007StartButton1.Visible = false;
            // 
            // itemContainer2
            // 
            // 
            // 
            // 
            this.itemContainer2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer2.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer2.Name = "itemContainer2";
            // 
            // 
            // 
            this.itemContainer2.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // itemContainer1
            // 
            // 
            // 
            // 
            this.itemContainer1.BackgroundStyle.Class = "RibbonFileMenuContainer";
            this.itemContainer1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer1.Name = "itemContainer1";
            this.itemContainer1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.OptionsbuttonItem,
            this.itemContainer4,
            this.ExitbuttonItem});
            // 
            // 
            // 
            this.itemContainer1.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // OptionsbuttonItem
            // 
            this.OptionsbuttonItem.AutoExpandOnClick = true;
            this.OptionsbuttonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.TextOnlyAlways;
            this.OptionsbuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("OptionsbuttonItem.Image")));
            this.OptionsbuttonItem.Name = "OptionsbuttonItem";
            this.OptionsbuttonItem.SplitButton = true;
            this.OptionsbuttonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ShowHideLabels,
            this.ShowHideOverlays,
            this.ThumbnailsbuttonItem,
            this.ShowHideMitraMarkup,
            this.ShowHideGSPS});
            resources.ApplyResources(this.OptionsbuttonItem, "OptionsbuttonItem");
            // 
            // ShowHideLabels
            // 
            this.ShowHideLabels.Checked = true;
            this.ShowHideLabels.Name = "ShowHideLabels";
            resources.ApplyResources(this.ShowHideLabels, "ShowHideLabels");
            this.ShowHideLabels.Click += new System.EventHandler(this.ShowHideLabels_Click);
            // 
            // ShowHideOverlays
            // 
            this.ShowHideOverlays.Checked = true;
            this.ShowHideOverlays.Name = "ShowHideOverlays";
            resources.ApplyResources(this.ShowHideOverlays, "ShowHideOverlays");
            this.ShowHideOverlays.Click += new System.EventHandler(this.ShowHideOverlays_Click);
            // 
            // ThumbnailsbuttonItem
            // 
            this.ThumbnailsbuttonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.TextOnlyAlways;
            this.ThumbnailsbuttonItem.Checked = true;
            this.ThumbnailsbuttonItem.Name = "ThumbnailsbuttonItem";
            resources.ApplyResources(this.ThumbnailsbuttonItem, "ThumbnailsbuttonItem");
            this.ThumbnailsbuttonItem.Click += new System.EventHandler(this.ThumbnailsButton_Click);
            // 
            // ShowHideMitraMarkup
            // 
            this.ShowHideMitraMarkup.Checked = true;
            this.ShowHideMitraMarkup.Name = "ShowHideMitraMarkup";
            resources.ApplyResources(this.ShowHideMitraMarkup, "ShowHideMitraMarkup");
            this.ShowHideMitraMarkup.Click += new System.EventHandler(this.ShowHideMitraMarkup_Click);
            // 
            // ShowHideGSPS
            // 
            this.ShowHideGSPS.Checked = true;
            this.ShowHideGSPS.Name = "ShowHideGSPS";
            resources.ApplyResources(this.ShowHideGSPS, "ShowHideGSPS");
            this.ShowHideGSPS.Click += new System.EventHandler(this.ShowHideGSPS_Click);
            // 
            // itemContainer4
            // 
            // 
            // 
            // 
            this.itemContainer4.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
            this.itemContainer4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer4.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Far;
            this.itemContainer4.Name = "itemContainer4";
            // 
            // 
            // 
            this.itemContainer4.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ExitbuttonItem
            // 
            this.ExitbuttonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.TextOnlyAlways;
            this.ExitbuttonItem.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.ExitbuttonItem.Command = this.Exitcommand;
            this.ExitbuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("ExitbuttonItem.Image")));
            this.ExitbuttonItem.Name = "ExitbuttonItem";
            this.ExitbuttonItem.SubItemsExpandWidth = 24;
            resources.ApplyResources(this.ExitbuttonItem, "ExitbuttonItem");
            // 
            // Exitcommand
            // 
            this.Exitcommand.Name = "Exitcommand";
            this.Exitcommand.Executed += new System.EventHandler(this.Exitcommand_Executed);
            // 
            // PrintbuttonItem
            // 
            this.PrintbuttonItem.Command = this.PrintCommand;
            this.PrintbuttonItem.Image = ((System.Drawing.Image)(resources.GetObject("PrintbuttonItem.Image")));
            this.PrintbuttonItem.ImageSmall = ((System.Drawing.Image)(resources.GetObject("PrintbuttonItem.ImageSmall")));
            this.PrintbuttonItem.Name = "PrintbuttonItem";
            this.PrintbuttonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.PrintLabels,
            this.printsetup});
            // 
            // PrintCommand
            // 
            this.PrintCommand.Name = "PrintCommand";
            this.PrintCommand.Executed += new System.EventHandler(this.PrintCommand_Executed);
            // 
            // PrintLabels
            // 
            this.PrintLabels.Command = this.ShowLabelsCommand;
            this.PrintLabels.Name = "PrintLabels";
            resources.ApplyResources(this.PrintLabels, "PrintLabels");
            // 
            // ShowLabelsCommand
            // 
            this.ShowLabelsCommand.Name = "ShowLabelsCommand";
            this.ShowLabelsCommand.Executed += new System.EventHandler(this.ShowLabelsCommand_Executed);
            // 
            // printsetup
            // 
            this.printsetup.Command = this.printerSetupCommand;
            this.printsetup.Name = "printsetup";
            resources.ApplyResources(this.printsetup, "printsetup");
            // 
            // printerSetupCommand
            // 
            this.printerSetupCommand.Name = "printerSetupCommand";
            this.printerSetupCommand.Executed += new System.EventHandler(this.printerSetupCommand_Executed);
            // 
            // buttonItem1
            // 
            this.buttonItem1.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this.buttonItem1.ForeColor = System.Drawing.Color.White;
            this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.SubItemsExpandWidth = 14;
            resources.ApplyResources(this.buttonItem1, "buttonItem1");
            // 
            // qatCustomizeItem1
            // 
            this.qatCustomizeItem1.Name = "qatCustomizeItem1";
            this.qatCustomizeItem1.Visible = false;
            // 
            // ribbonTabItem1
            // 
            this.ribbonTabItem1.Name = "ribbonTabItem1";
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.panelEx1.Controls.Add(this.ThumbnailBubbleBar);
            this.panelEx1.Controls.Add(this.dicomViewer1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.SizeChanged += new System.EventHandler(this.panelEx1_SizeChanged);
            // 
            // ThumbnailBubbleBar
            // 
            this.ThumbnailBubbleBar.Alignment = DevComponents.DotNetBar.eBubbleButtonAlignment.Left;
            this.ThumbnailBubbleBar.AntiAlias = true;
            // 
            // 
            // 
            this.ThumbnailBubbleBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderBottomWidth = 1;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderLeftWidth = 1;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderRightWidth = 1;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.BorderTopWidth = 1;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.PaddingBottom = 3;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.PaddingLeft = 3;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.PaddingRight = 3;
            this.ThumbnailBubbleBar.ButtonBackAreaStyle.PaddingTop = 3;
            this.ThumbnailBubbleBar.ButtonBackgroundStretch = false;
            resources.ApplyResources(this.ThumbnailBubbleBar, "ThumbnailBubbleBar");
            this.ThumbnailBubbleBar.ImageSizeLarge = new System.Drawing.Size(128, 128);
            this.ThumbnailBubbleBar.ImageSizeNormal = new System.Drawing.Size(44, 44);
            this.ThumbnailBubbleBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ThumbnailBubbleBar.MouseOverTabColors.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ThumbnailBubbleBar.Name = "ThumbnailBubbleBar";
            this.ThumbnailBubbleBar.SelectedTab = this.SeriesBarTab1;
            this.ThumbnailBubbleBar.SelectedTabColors.BorderColor = System.Drawing.Color.Black;
            this.ThumbnailBubbleBar.Tabs.Add(this.SeriesBarTab1);
            this.ThumbnailBubbleBar.TabsVisible = false;
            this.ThumbnailBubbleBar.TooltipFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ThumbnailBubbleBar.ButtonClick += new DevComponents.DotNetBar.ClickEventHandler(this.ThumbnailBubbleBarClick);
            this.ThumbnailBubbleBar.Click += new System.EventHandler(this.ThumbnailBubbleBar_Click);
            // 
            // SeriesBarTab1
            // 
            this.SeriesBarTab1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(230)))), ((int)(((byte)(247)))));
            this.SeriesBarTab1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(168)))), ((int)(((byte)(228)))));
            this.SeriesBarTab1.DarkBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.SeriesBarTab1.LightBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.SeriesBarTab1.Name = "SeriesBarTab1";
            this.SeriesBarTab1.PredefinedColor = DevComponents.DotNetBar.eTabItemColor.Blue;
            resources.ApplyResources(this.SeriesBarTab1, "SeriesBarTab1");
            this.SeriesBarTab1.TextColor = System.Drawing.Color.Black;
            this.SeriesBarTab1.Visible = false;
            // 
            // dicomViewer1
            // 
            this.dicomViewer1.AutoDisplay = false;
            resources.ApplyResources(this.dicomViewer1, "dicomViewer1");
            this.dicomViewer1.BackColor = System.Drawing.Color.Black;
            this.dicomViewer1.BackColour = System.Drawing.Color.Black;
            this.dicomViewer1.Border = ((short)(0));
            this.dicomViewer1.CellSpacing = ((short)(0));
            this.dicomViewer1.CineUpdateTime = 0;
            this.dicomViewer1.CurrentIndex = 0;
            this.dicomViewer1.HitMargin = 3;
            this.dicomViewer1.MultiColumns = ((short)(1));
            this.dicomViewer1.MultiRows = ((short)(1));
            this.dicomViewer1.Name = "dicomViewer1";
            this.dicomViewer1.PixelSize = new System.Drawing.SizeF(0.3F, 0.3F);
            this.dicomViewer1.ShowLabels = true;
            this.dicomViewer1.UseScrollBars = false;
            this.dicomViewer1.UseThreads = false;
            this.dicomViewer1.DrawStart += new System.Windows.Forms.PaintEventHandler(this.dicomViewer1_DrawStart);
            this.dicomViewer1.DrawException += new DicomObjects.Delegates.DrawExceptionHandler(this.dicomViewer1_DrawException);
            this.dicomViewer1.SizeChanged += new System.EventHandler(this.dicomViewer1_SizeChanged);
            this.dicomViewer1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dicomViewer1_KeyDown);
            this.dicomViewer1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dicomViewer1_KeyUp);
            this.dicomViewer1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dicomViewer1_MouseClick);
            this.dicomViewer1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dicomViewer1_MouseDoubleClick);
            this.dicomViewer1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dicomViewer1_MouseDown);
            this.dicomViewer1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dicomViewer1_MouseMove);
            this.dicomViewer1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dicomViewer1_MouseUp);
            this.dicomViewer1.Resize += new System.EventHandler(this.dicomViewer1_Resize);
            // 
            // bubbleBarTab2
            // 
            this.bubbleBarTab2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(240)))), ((int)(((byte)(226)))));
            this.bubbleBarTab2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(183)))), ((int)(((byte)(201)))), ((int)(((byte)(151)))));
            this.bubbleBarTab2.DarkBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.bubbleBarTab2.LightBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.bubbleBarTab2.Name = "bubbleBarTab2";
            this.bubbleBarTab2.PredefinedColor = DevComponents.DotNetBar.eTabItemColor.Green;
            resources.ApplyResources(this.bubbleBarTab2, "bubbleBarTab2");
            this.bubbleBarTab2.TextColor = System.Drawing.Color.Black;
            // 
            // SeriesbubbleBarTab
            // 
            this.SeriesbubbleBarTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(244)))), ((int)(((byte)(213)))));
            this.SeriesbubbleBarTab.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(216)))), ((int)(((byte)(105)))));
            this.SeriesbubbleBarTab.DarkBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.SeriesbubbleBarTab.LightBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.SeriesbubbleBarTab.Name = "SeriesbubbleBarTab";
            this.SeriesbubbleBarTab.PredefinedColor = DevComponents.DotNetBar.eTabItemColor.Yellow;
            resources.ApplyResources(this.SeriesbubbleBarTab, "SeriesbubbleBarTab");
            this.SeriesbubbleBarTab.TextColor = System.Drawing.Color.Black;
            // 
            // bubbleBarTab1
            // 
            this.bubbleBarTab1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(230)))), ((int)(((byte)(247)))));
            this.bubbleBarTab1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(168)))), ((int)(((byte)(228)))));
            this.bubbleBarTab1.DarkBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.bubbleBarTab1.LightBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.bubbleBarTab1.Name = "bubbleBarTab1";
            this.bubbleBarTab1.PredefinedColor = DevComponents.DotNetBar.eTabItemColor.Blue;
            resources.ApplyResources(this.bubbleBarTab1, "bubbleBarTab1");
            this.bubbleBarTab1.TextColor = System.Drawing.Color.Black;
            // 
            // WheelTimer1
            // 
            this.WheelTimer1.Interval = 500;
            this.WheelTimer1.Tick += new System.EventHandler(this.WheelTimer1_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel2});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // itemPanel2
            // 
            // 
            // 
            // 
            this.itemPanel2.BackgroundStyle.Class = "ItemPanel";
            this.itemPanel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemPanel2.ContainerControlProcessDialogKey = true;
            this.itemPanel2.DragDropSupport = true;
            this.itemPanel2.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemPanel2.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.itemPanel2, "itemPanel2");
            this.itemPanel2.Name = "itemPanel2";
            // 
            // superTooltip1
            // 
            this.superTooltip1.DefaultTooltipSettings = superTooltipInfo1;
            this.superTooltip1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            // 
            // windowLevelResetToolStripMenuItem
            // 
            this.windowLevelResetToolStripMenuItem.Name = "windowLevelResetToolStripMenuItem";
            resources.ApplyResources(this.windowLevelResetToolStripMenuItem, "windowLevelResetToolStripMenuItem");
            this.windowLevelResetToolStripMenuItem.Click += new System.EventHandler(this.WindowLevelReset);
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2007Silver;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(87)))), ((int)(((byte)(154))))));
            // 
            // SelraBexForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(205)))), ((int)(((byte)(214)))));
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.ribbonControl1);
            this.EnableGlass = false;
            this.Name = "SelraBexForm";
            this.ShowIcon = false;
            this.Activated += new System.EventHandler(this.SelraBexForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelraBexForm_FormClosing);
            this.Load += new System.EventHandler(this.SelraBexForm_Load);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.SelraBexForm_PreviewKeyDown);
            this.ribbonControl1.ResumeLayout(false);
            this.ribbonControl1.PerformLayout();
            this.ribbonPanel5.ResumeLayout(false);
            this.ribbonPanel1.ResumeLayout(false);
            this.ribbonPanel3.ResumeLayout(false);
            this.ribbonPanel2.ResumeLayout(false);
            this.reverseCheck.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ThumbnailBubbleBar)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
