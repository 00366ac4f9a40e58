/*
 * Handlers for the viewer form's ribbon and menu commands, covering image layout, panel sizing,
 * the DICOM header dump, label fonts, printing, language, cine settings, magnification filters and
 * VOI LUT cycling. Most handlers change state kept on the form or on the current image's series
 * (_labelFont, _zoomFactor, ShowLabelsOnPrint, _CineMode, SeriesNode fields) and then call
 * UpdateSeriesDisplays, directly or through CommandExecuted, so the viewer redraws. Images of one
 * series sit next to each other in dicomViewer1.Images, starting at SeriesNode.SeriesPos and
 * running for ImageCount entries, and the series loops index them that way. Printing works in two
 * steps: PrintCommand_Executed sets _printindex for each selected image and calls Print, and
 * printDocument1_PrintPage then renders the image at that index.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Text;
using DicomObjects;
using DicomObjects.Enums;
using System.Globalization;
using DevComponents.DotNetBar;
using ValdaRix.Dicom.Dictionary;
using ValdaRix.Common.Logger;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        private void ImageLayoutButton_Click(object sender, EventArgs e)
        {
            // ImageIndex maps the last stored point to an image slot and gives a negative value
            // when no image is there, which the check below turns into a no-op.
            int indx = dicomViewer1.ImageIndex(_currpoint);
            if ((indx >= 0) && (dicomViewer1.Images.Count > 0))
            {
                // The dialog opens showing the series' current grid, so pressing OK without
                // changes writes the same rows and columns back.
                _imageLayout.Rows = ((DCSDicomImage)dicomViewer1.Images[indx]).SeriesTag.ImageRows;
                _imageLayout.Cols = ((DCSDicomImage)dicomViewer1.Images[indx]).SeriesTag.ImageCols;
                _imageLayout.TitleText = "Image layout";
                _imageLayout.MsgString = "Image";
                _imageLayout.ShowDialog();
                if (_imageLayout.DialogResult == DialogResult.OK && dicomViewer1.Images.Count > 0)
                {
                    DCSDicomImage im = (DCSDicomImage)dicomViewer1.Images[indx];
                    SeriesNode temp = ((DCSDicomImage)dicomViewer1.Images[indx]).SeriesTag;
                    // Saves the current layout rectangle and resets the saved grid to 1 x 1 before
                    // the new rows and columns are applied.
                    temp.OldSeriesRect = _rect;
                    temp.ImageRows = _imageLayout.Rows;
                    temp.ImageCols = _imageLayout.Cols;
                    temp.SavedRows = 1;
                    temp.SavedCols = 1;

                    // Recompute layout dims, if the user made a change
                    UpdateSeriesDisplays(true);
                    refreshBorders(indx);
                }
            }
            // Focus returns to the viewer whether or not the dialog was accepted, so keyboard
            // handling keeps working.
            dicomViewer1.Focus();
        }
        private void panelEx1_SizeChanged(object sender, EventArgs e)
        {
            Rectangle ClientWindow = panelEx1.Bounds;
            Rectangle ViewerWindow = dicomViewer1.Bounds;

            // Nothing is resized while minimized, so the zero-sized client area is never pushed
            // onto the viewer.
            if (this.WindowState == FormWindowState.Minimized)
                return;

            // These hold the viewer's size before SetBounds; if SetBounds changes it, the viewer's
            // Resize handler stores the new size.
            _ViewerWidth = dicomViewer1.Bounds.Width;
            _ViewerHeight = dicomViewer1.Bounds.Height;

            Rectangle BubbleBarRect;
            // The viewer fills the panel and gives up the bubble bar's height only while the
            // thumbnail bar is shown; a panel 600 high with a 100 high bar leaves 500 for the
            // viewer.
            if (ThumbnailBubbleBar.Visible)
            {
                BubbleBarRect = ThumbnailBubbleBar.Bounds;
                dicomViewer1.SetBounds(ViewerWindow.X, ViewerWindow.Y,
                        ClientWindow.Width, ClientWindow.Height - BubbleBarRect.Height);
            }
            else
            {
                dicomViewer1.SetBounds(ViewerWindow.X, ViewerWindow.Y,
                        ClientWindow.Width, ClientWindow.Height);
            }
        }

        private void dicomViewer1_SizeChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Builds a text dump of the current image in three parts: a heading naming the transfer
        /// syntax, the file meta information attributes, then the main data set, and shows it in
        /// DicomDumpForm.
        /// </summary>
        private void DicomInfoItem_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count > 0)
            {
                StringBuilder OutString = new StringBuilder(256);
                // Tag (0002,0010) is the Transfer Syntax UID of the meta header; the dictionary
                // turns that UID into the readable name printed in the heading.
                String transferSyntax = MasterDicomDictionary.GetInstance().GetTransferSyntax(
                   dicomViewer1.Images[_currindex].DataSet.Command[0x0002, 0x0010].Value.ToString());
                OutString.AppendFormat("{0} {1}{2}", "\r\n# Dicom-File-Format\r\n\r\n"
                    + "# Dicom-Meta-Information-Header\r\n" +
                    "# Used TransferSyntax:", transferSyntax, "\r\n");
                // Both calls write into the same builder with an empty prefix, so meta attributes
                // come first and data set attributes follow the "# Dicom-Data-Set" marker.
                AppendAttributes(OutString, "", dicomViewer1.Images[_currindex].DataSet.Command);
                OutString.Append("\r\n# Dicom-Data-Set\r\n");
                AppendAttributes(OutString, "", dicomViewer1.Images[_currindex].DataSet);

                if (OutString.Length > 0)
                {
                    // Study Date (0008,0020) is read as a DateTime for the dialog title; without one
                    // the title shows no date.
                    DateTime? StudyDate = dicomViewer1.Images[_currindex][0x0008, 0x0020].Value as DateTime?;
                    DicomDumpForm dlg = new DicomDumpForm(OutString);
                    // With no Study Date the null-conditional yields null, which String.Format
                    // writes as empty, giving a title such as "NAME - ".
                    dlg.SetHeaderTitle = String.Format("{0} - {1}", ((DCSDicomImage)dicomViewer1.Images[_currindex]).FormattedName,
                                                                    StudyDate?.ToLongDateString());
                    dlg.ShowDialog();
                }
            }

        }

        private void flipNormalToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void MagnifyZoomFactorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The zoom dialog is made once and reused, so the zoom factor is passed in only on
            // first use and later openings show whatever the form kept.
            if (zmform == null)
            {
                zmform = new ZoomFactorForm(_zoomFactor);
            }
            zmform.ShowDialog();

            // _zoomFactor changes only on OK; cancelling leaves the previous factor in place.
            if (zmform.DialogResult == DialogResult.OK)
            {
                _zoomFactor = zmform.ZoomFactor;
            }
        }

        /// <summary>
        /// Shared tail of the font commands: redraws the series without the layout recompute that
        /// the layout dialog asks for, then puts focus back on the viewer.
        /// </summary>
        private void CommandExecuted()
        {
            if (dicomViewer1.Images.Count > 0)
            {
                UpdateSeriesDisplays(false);
            }
            dicomViewer1.Focus();
        }

        private void CommandFont_Executed(object sender, EventArgs e)
        {
            // The sender is the ribbon combo box; any other sender, or no selection, skips the
            // font change but still runs CommandExecuted.
            ComboBoxItem contMenu = sender as ComboBoxItem;
            if (contMenu != null && contMenu.SelectedItem != null)
            {
                // apply the font
                try
                {
                    // The selected family is combined with the current size; any exception here
                    // leaves _labelFont as it was.
                    Font font = new Font(contMenu.SelectedItem.ToString(),
                        _labelFont.Size);
                    _labelFont = font;
                    SetLabelFonts(_labelFont);
                }
                catch
                {
                }
            }
            CommandExecuted();
        }

        private void CommandFontSize_Executed(object sender, EventArgs e)
        {
            ComboBoxItem contMenu = sender as ComboBoxItem;
            if (contMenu != null && contMenu.SelectedItem != null)
            {
                // apply the font
                Font font = new Font(_labelFont.FontFamily,
                    float.Parse(contMenu.SelectedItem.ToString()));
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }
            CommandExecuted();
        }

        private void CommandFontBold_Executed(object sender, EventArgs e)
        {
            // Each style handler flips one FontStyle bit and keeps the rest, then applies the new
            // font to the labels.
            if (_labelFont.Bold)
            {
                // Style & ~(Style & Bold) clears only the Bold bit: with Bold|Italic (1|2 = 3) it
                // gives 3 & ~1 = 2, which is Italic alone.
                Font font = new Font(_labelFont, _labelFont.Style & ~(_labelFont.Style & FontStyle.Bold));
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }
            else
            {
                Font font = new Font(_labelFont, _labelFont.Style | FontStyle.Bold);
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }

            CommandExecuted();
        }

        private void CommandFontItalic_Executed(object sender, EventArgs e)
        {
            if (_labelFont.Italic)
            {
                Font font = new Font(_labelFont, _labelFont.Style & ~(_labelFont.Style & FontStyle.Italic));
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }
            else
            {
                Font font = new Font(_labelFont, _labelFont.Style | FontStyle.Italic);
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }

            CommandExecuted();
        }

        private void CommandFontUnderline_Executed(object sender, EventArgs e)
        {
            if (_labelFont.Underline)
            {
                Font font = new Font(_labelFont, _labelFont.Style & ~(_labelFont.Style & FontStyle.Underline));
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }
            else
            {
                Font font = new Font(_labelFont, _labelFont.Style | FontStyle.Underline);
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }

            CommandExecuted();
        }

        private void CommandFontStrike_Executed(object sender, EventArgs e)
        {
            if (_labelFont.Strikeout)
            {
                Font font = new Font(_labelFont, _labelFont.Style & ~(_labelFont.Style & FontStyle.Strikeout));
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }
            else
            {
                Font font = new Font(_labelFont, _labelFont.Style | FontStyle.Strikeout);
                _labelFont = font;
                SetLabelFonts(_labelFont);
            }

            CommandExecuted();
        }

        /// <summary>
        /// Each time the form is activated all six font commands are enabled again, whatever state
        /// they were in before.
        /// </summary>
        private void SelraBexForm_Activated(object sender, EventArgs e)
        {
            CommandFontBold.Enabled = true;
            CommandFontItalic.Enabled = true;
            CommandFontUnderline.Enabled = true;
            CommandFontStrike.Enabled = true;
            CommandFontSize.Enabled = true;
            CommandFont.Enabled = true;
        }

        private void showHideLabelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;

            // The answer drives ShowLabels directly: Yes shows the labels, and No or closing the
            // box hides them.
            DialogResult dr = MessageBoxEx.Show("Show image labels?",
                "Show Labels Dialog", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
                ShowLabels(true);
            else
                ShowLabels(false);
        }

        private void ShowLabelsCommand_Executed(object sender, EventArgs e)
        {
            // ShowLabelsOnPrint is the flag printDocument1_PrintPage passes to PrinterImage; the
            // menu text names the opposite action, the one a further click would choose.
            ShowLabelsOnPrint = ShowLabelsOnPrint ? false : true;
            if (ShowLabelsOnPrint)
                PrintLabels.Text = "Print without Labels";
            else
                PrintLabels.Text = "Print with Labels";
        }

        /// <summary>
        /// Renders one page for the image at _printindex, which PrintCommand_Executed sets before
        /// each Print call; PrintDocument.Print raises this event during the call.
        /// </summary>
        private void printDocument1_PrintPage(System.Object sender,
            System.Drawing.Printing.PrintPageEventArgs e)
        {
            DCSDicomImage im = (DCSDicomImage)dicomViewer1.Images[_printindex];
            // The page's own graphics (Mono's PrinterSettings has no CreateMeasurementGraphics).
            Graphics g = e.Graphics;
            // The target area is the margin box at the graphics' visible origin, and the image
            // matrix is built to fit that size.
            int width = e.MarginBounds.Width;
            int height = e.MarginBounds.Height;
            Rectangle clientR = new System.Drawing.Rectangle((Int32)g.VisibleClipBounds.X,
                (Int32)g.VisibleClipBounds.Y, width, height);
            Rectangle CellArea = dicomViewer1.CellArea(_printindex);
            Matrix printmatrix =
                im.Matrix(clientR.Size, StretchModes.SizeToFit);
            DicomImage printImage;

            // The image is rendered off screen to the print size with the fit matrix, the current
            // frame and the label flag, and is then drawn as a bitmap.
            printImage = dicomViewer1.Images[_printindex].PrinterImage(
                8, 1, ShowLabelsOnPrint, printmatrix, clientR, im.Frame, 0);

            Image Im = printImage.Bitmap();
            try
            {
                // With OriginAtMargins set by the caller, point (0, 0) is the top-left corner of
                // the margin box, not of the paper.
                e.Graphics.DrawImage(Im, 0, 0);
            }

            catch (Exception ex)
            {
                // A drawing failure is reported in a message box and the page event ends normally,
                // so Print does not see the error.
                MessageBoxEx.Show(String.Format("Printing Error: {0}, {1}",
                    ex.Message, ex.Source), "ValdaRix.Applications.SelraBex Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Prints every selected image of the current image's series, one Print call per copy, and
        /// stops early only when nothing is selected.
        /// </summary>
        private void PrintCommand_Executed(object sender, EventArgs e)
        {
            SeriesNode SeriesImages = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
            if (!(SeriesImages.AllSelected ||
                (SeriesImages.SelectionList.Count > 0)))
            {
                MessageBoxEx.Show("No Images have been Selected.", "Export Error",
                                 MessageBoxButtons.OK);
                return;
            }
            // A new PrintDocument is made on each run and given the settings chosen in printer
            // setup, with the page origin at the margins.
            printDocument1 = new PrintDocument();
            printDocument1.PrintPage +=
                new System.Drawing.Printing.PrintPageEventHandler(printDocument1_PrintPage);
            printDocument1.OriginAtMargins = true;
            printDocument1.PrinterSettings = printerSettings1;
            // Each Print is sent as one copy, as the loop below makes the others; the count chosen
            // is put back afterwards.
            short copies = printerSettings1.Copies;
            printerSettings1.Copies = 1;
            // SelectionList values are image indexes into dicomViewer1.Images; each becomes
            // _printindex in turn for the page handler.
            foreach (Int32 index in SeriesImages.SelectionList.Values)
            {
                _printindex = index;
                try
                {

                    // With 3 copies chosen, each selected image is sent as three one-copy jobs,
                    // since the settings now hold 1.
                    for (Int32 i = 0; i < copies; i++)
                    {
                        printDocument1.Print();
                    }
                }
                catch (Exception ex)
                {
                    // A failure is reported for that image and the loop goes on to the next one,
                    // and the copy count is still restored afterwards.
                    DevComponents.DotNetBar.MessageBoxEx.Show(String.Format("Print Error: {0}",
                        ex.Message), "ValdaRix.Applications.SelraBex Error",
                        MessageBoxButtons.OK);
                }
            }
            printerSettings1.Copies = copies;
        }

        /// <summary>
        /// Shows the printer dialog with page range, selection and current page options off; only
        /// OK replaces printerSettings1, which the next print run uses.
        /// </summary>
        private void printerSetupCommand_Executed(object sender, EventArgs e)
        {

            PrintDialog pd = new PrintDialog();
            pd.AllowSomePages = false;
            pd.AllowSelection = false;
            pd.AllowCurrentPage = false;
            pd.UseEXDialog = true;

            pd.Document = printDocument1;

            DialogResult res = pd.ShowDialog();
            if (res == DialogResult.OK)
            {
                printerSettings1 = pd.PrinterSettings;
            }

        }

        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmLanguageSelection objLanguage = new frmLanguageSelection();
            objLanguage.ShowDialog();

            // An empty or null culture name means nothing was chosen and the UI keeps its
            // language.
            if (objLanguage.CurrentCulture != null && objLanguage.CurrentCulture.Length > 0)
            {
                CultureInfo cult = new CultureInfo(objLanguage.CurrentCulture);
                // Both cultures are set: UI culture picks the resources and CurrentCulture sets
                // number and date formats, including the font size parsing above.
                System.Threading.Thread.CurrentThread.CurrentUICulture = cult;
                System.Threading.Thread.CurrentThread.CurrentCulture = cult;
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraBexForm));

                UpdateChildControlResources(Controls, resources);
            }
        }

        /// <summary>
        /// Walks the control tree depth first and re-applies each control's localized resources by
        /// its Name, so controls nested in panels are reached too.
        /// </summary>
        private void UpdateChildControlResources(Control.ControlCollection my_controls, System.ComponentModel.ComponentResourceManager my_resources)
        {
            foreach (Control my_object in my_controls)
            {
                my_resources.ApplyResources(my_object, my_object.Name);
                UpdateChildControlResources(my_object.Controls, my_resources);
            }
        }

        private void Exitcommand_Executed(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ResultsButton_Click(object sender, EventArgs e)
        {
            string Results = "";
            // The first loaded image is passed, so at least one image must be in the viewer before
            // this runs.
            ResultsForm rform = new ResultsForm(Results, _startingDataDir, _password,
                dicomViewer1.Images[0]);
            string errorMessage = String.Empty;
            // Initialize reports a failure through the ref message, which is shown instead of
            // opening the results form.
            if (rform.Initialize(ref errorMessage))
            {
                rform.ShowDialog();
            }
            else
            {
                MessageBoxEx.Show(errorMessage, this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void commandDicomSend_Executed(object sender, EventArgs e)
        {
            // Send and export both get the whole image collection together with the GSPS table.
            DICOMSend dep = new DICOMSend(dicomViewer1.Images, this.GSPSTable);
            dep.ShowDialog();
        }

        private void DicomFileExportCommand_Executed(object sender, EventArgs e)
        {
            DicomExport dlg = new DicomExport(dicomViewer1.Images, this.GSPSTable);
            dlg.ShowDialog();
        }

        private void DirectoryTabItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The cine menu handlers only store a mode in a field; no playback starts here.
        /// </summary>
        private void forwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _CineMode = CineMode.Forward;
        }

        private void forwardRepeatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _CineMode = CineMode.ForwardRepeat;
        }

        private void reverseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _CineModeReverse = CineMode.Reverse;
        }

        private void reverseRepeatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _CineModeReverse = CineMode.ReverseRepeat;
        }

        private void oscillToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _CineMode = CineMode.Oscillate;
        }

        private void cineRateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current image's cine rate and writes a new rate back to
            // that one image only on OK.
            CineRateForm crf = new CineRateForm();
            crf.RateMultiplier = dicomViewer1.Images[_currindex].CineRate;
            if (DialogResult.OK == crf.ShowDialog())
            {
                dicomViewer1.Images[_currindex].CineRate = crf.RateMultiplier;
            }
        }

        #region Spatial Transform Methods

        /// <summary>
        /// Zoom and scroll are computed while the image is in SizeToFit mode and then kept as
        /// explicit values once StretchMode goes back to Normal; setZoom false keeps the present
        /// zoom and only recenters.
        /// </summary>
        private void RecenterImage(DicomImage im, bool setZoom)
        {
            im.StretchMode = StretchModes.SizeToFit;
            if (setZoom)
                im.Zoom = GetZoom((DCSDicomImage)im);
            im.Scroll = GetScroll((DCSDicomImage)im);
            im.StretchMode = StretchModes.Normal;
        }

        private void UndoZoomPanButtonItem_Click(object sender, EventArgs e)
        {
            UndoSpatialTransformations(_currindex);
        }

        /// <summary>
        /// Resets rotation, flip, zoom and pan for the series holding the image at index, fitting
        /// every displayed image of that series to its cell again.
        /// </summary>
        private void UndoSpatialTransformations(int index)
        {
            SeriesNode SeriesImages = ((DCSDicomImage)dicomViewer1.Images[index]).SeriesTag;

            // Only deal with images in the same series
            SeriesLockPresentationStateFeaturesUsed(SeriesImages, PresentationStateFeatures.Rotation |
                PresentationStateFeatures.Flip);
            DCSDicomImage im = (DCSDicomImage)dicomViewer1.Images[index];
            // Rotation and flip are set to Exact for the series as a whole before the images are
            // refitted.
            im.SeriesTag.SeriesRotationState = RotateState.Exact;
            im.SeriesTag.SeriesFlipState = FlipState.Exact;
            bool doSecondToggle = false;
            // Temporarily toggle to normal dup mode - required for proper decimation transform
            // Do only if necc.
            if ((im.SeriesTag.ImageCols > 1) || (im.SeriesTag.ImageRows > 1))
            {
                // The second LayoutToggle below restores the multi-image layout once the images
                // are refitted.
                LayoutToggle(im);
                doSecondToggle = true;
            }
            for (int i = 0; i < SeriesImages.ImageCount; i++)
            {
                DCSDicomImage im1 = (DCSDicomImage)dicomViewer1.Images[i + SeriesImages.SeriesPos];

                // Images of the series that are off screen are skipped and keep their transforms.
                if (IsDisplayed(im1.Area))
                {
                    ProcessTransformations(SeriesImages.SeriesZoom, im1);
                    im1.StretchMode = StretchModes.SizeToFit;
                    im1.Zoom = GetZoom(im1);
                    // The series zoom and scroll are overwritten by each displayed image in turn,
                    // so the last displayed image decides the stored values.
                    SeriesImages.SeriesZoom = im1.Zoom;
                    im1.Scroll = GetScroll(im1);
                    SeriesImages.SeriesScroll = im1.Scroll;
                    im1.StretchMode = StretchModes.Normal;
                }
            }

            if (doSecondToggle)
            {
                LayoutToggle(im);
            }
            refreshBorders(index);
        }

        /// <summary>
        /// Magnification handlers map cubic spline, linear and B-spline to the series; minification
        /// handlers map linear and moving average.
        /// </summary>
        private void cubicSplineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplyMagnificationToSeries(FilterMode.CubicSpline);
        }

        private void pixelValueToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ApplyMagnificationToSeries(FilterMode.Linear);
        }

        private void bSplineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplyMagnificationToSeries(FilterMode.BSpline);
        }

        private void pixelValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplyMinificationToSeries(FilterMode.Linear);
        }

        private void movingAverageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplyMinificationToSeries(FilterMode.Average);
        }

        #endregion

        private void ribbonBar1_ItemClick(object sender, EventArgs e)
        {

        }

        private void dicomViewer1_Resize(object sender, EventArgs e)
        {
            // Compute layout after the viewer has resized
            if (Interlocked.Read(ref _canRescale) == 1)
            {
                _ViewerHeight = this.dicomViewer1.Height;
                _ViewerWidth = this.dicomViewer1.Width;
                try
                {
                    // The size is stored even while minimized, but the layout is not recomputed;
                    // any exception from the redraw is caught so resizing does not fail.
                    if (this.WindowState == FormWindowState.Minimized)
                        return;
                    UpdateSeriesDisplays(false);
                }
                catch (Exception ex)
                {
                    String s = ex.Message;
                }
            }
        }

        private void showHideOverlaysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DCSDicomImage img in dicomViewer1.Images)
            {
                // Overlay 0 is flipped on each image separately, so images that started in
                // different states stay different; the check mark ends up showing the last image's
                // state.
                img.OverlayVisible[0] = img.OverlayVisible[0] ? false : true;
                ShowHideOverlays.Checked = img.OverlayVisible[0];
            }
            UpdateSeriesDisplays(false);
        }

        private void enableDisableVOILUTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;

            DialogResult dr = MessageBoxEx.Show("Show image labels?",
                "Show Labels Dialog", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
                ShowLabels(true);
            else
                ShowLabels(false);

            foreach (DCSDicomImage img in dicomViewer1.Images)
            {
                // VoiLUT is flipped between off and the first table per image: any value above 0
                // becomes 0, and 0 becomes 1.
                img.VoiLUT = (img.VoiLUT > 0) ? (short)0 : (short)1;
            }
            UpdateSeriesDisplays(false);
        }

        /// <summary>
        /// Moves the image to its next VOI LUT, or to the first one when allowReset is set, resets
        /// window width and level, refreshes the label and copies the choice to the rest of the
        /// series; returns whether anything changed.
        /// </summary>
        private bool GetNextVoiLut(DCSDicomImage img, bool allowReset)
        {
            bool _didUpdate = false;
            Int32 tableDepth = img.VOILutTable.Count;
            if (img.VoiLUT > 0)
            {
                // VoiLUTInUse is 1-based and is made 0-based here; with 3 tables and VoiLUTInUse 2
                // the index is 1, which is below 2, so the image moves to table 3.
                Int16 _VoiLutInUse = img.VoiLUTInUse;
                _VoiLutInUse--;             // 0 Based Index
                if (_VoiLutInUse < tableDepth - 1)
                {
                    img.WindowLevelInUse = 0;
                    img.VoiLUT++;
                    _VoiLutInUse++;
                    DicomLabel WindowLevelLabel = img.WindowLevelLabel;
                    WindowLevelLabel.Text = "";
                    // Tag (0028,3010) is the VOI LUT Sequence; the label text and shift range are
                    // set only when it has a value, otherwise the label stays empty.
                    if (img[0x0028, 0x3010].ExistsWithValue)
                    {
                        if (tableDepth > 1)
                        {
                            // String.Format fills only the brace placeholders, so the
                            // square-bracket parts stay in the label text as written; with 3
                            // tables at index 2 it reads "3 of 3: <name> W: ...".
                            WindowLevelLabel.Text = String.Format(
                                "{1} of {2}: {0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                img.VOILutTable[_VoiLutInUse], _VoiLutInUse + 1, tableDepth);
                        }
                        else
                        {
                            WindowLevelLabel.Text = String.Format(
                                "{0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                img.VOILutTable[_VoiLutInUse]);
                        }
                        if (img[0x0028, 0x0101].ExistsWithValue)
                        {
                            // Tag (0028,0101) is Bits Stored; the shift range is half the value
                            // range, so 12 bits gives 4096 / 2 = 2048, and without the tag 128 is
                            // used, which is half of 8-bit range.
                            double pow = Convert.ToDouble(img[0x0028, 0x0101].ToString());
                            img.LevelShiftRange =
                                (float)(Math.Pow(2, pow) / 2.0);
                        }
                        else
                            img.LevelShiftRange = 128;
                    }

                    // The 0-based index is turned back into the 1-based value stored in VoiLUT;
                    // with index 2 VoiLUT becomes 3.
                    img.VoiLUT = (short)(_VoiLutInUse + 1);     // ReBased for DicomObjects
                    img.LevelShift = 0.0f;
                    img.WidthMultiplier = 1.0f;
                    img.Update();

                    ApplyVoiLUTPropertiesToSeries(img, _VoiLutInUse);
                    _didUpdate = true;

                }
                else
                {
                    // At the last table the image wraps to table 1 only when allowReset is set;
                    // otherwise nothing changes and false is returned.
                    if (allowReset)
                    {
                        img.WindowLevelInUse = 0;
                        img.VoiLUT = 1;
                        _VoiLutInUse = 0;

                        DicomLabel WindowLevelLabel = img.WindowLevelLabel;
                        WindowLevelLabel.Text = "";
                        if (img[0x0028, 0x3010].ExistsWithValue)
                        {
                            if (tableDepth > 1)
                            {
                                WindowLevelLabel.Text = String.Format(
                                    "{1} of {2}: {0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                    img.VOILutTable[_VoiLutInUse], _VoiLutInUse + 1, tableDepth);
                            }
                            else
                            {
                                WindowLevelLabel.Text = String.Format(
                                    "{0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                    img.VOILutTable[_VoiLutInUse]);
                            }
                            if (img[0x0028, 0x0101].ExistsWithValue)
                            {
                                double pow = Convert.ToDouble(img[0x0028, 0x0101].ToString());
                                img.LevelShiftRange =
                                    (float)(Math.Pow(2, pow) / 2.0);
                            }
                            else
                                img.LevelShiftRange = 128;
                        }

                        img.LevelShift = 0.0f;
                        img.WidthMultiplier = 1.0f;
                        img.Update();

                        ApplyVoiLUTPropertiesToSeries(img, _VoiLutInUse);
                        _didUpdate = true;
                    }
                }
            }
            else
            {
                // With VOI LUT off the image moves to table 1 only if reset is allowed and it has
                // at least one table.
                if ((allowReset) && (img.VOILutTable.Count > 0))
                {
                    img.VoiLUT = 1;
                    Int16 _VoiLutInUse = 0;

                    DicomLabel WindowLevelLabel = img.WindowLevelLabel;
                    WindowLevelLabel.Text = "";
                    if (img[0x0028, 0x3010].ExistsWithValue)
                    {
                        if (tableDepth > 1)
                        {
                            WindowLevelLabel.Text = String.Format(
                                "{1} of {2}: {0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                img.VOILutTable[_VoiLutInUse], _VoiLutInUse + 1, tableDepth);
                        }
                        else
                        {
                            WindowLevelLabel.Text = String.Format(
                                "{0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                img.VOILutTable[_VoiLutInUse]);
                        }
                        if (img[0x0028, 0x0101].ExistsWithValue)
                        {
                            double pow = Convert.ToDouble(img[0x0028, 0x0101].ToString());
                            img.LevelShiftRange =
                                (float)(Math.Pow(2, pow) / 2.0);
                        }
                        else
                            img.LevelShiftRange = 128;
                    }

                    img.LevelShift = 0.0f;
                    img.WidthMultiplier = 1.0f;
                    img.Update();

                    ApplyVoiLUTPropertiesToSeries(img, _VoiLutInUse);
                    _didUpdate = true;

                }
            }

            return _didUpdate;
        }

        /// <summary>
        /// Copies width multiplier, level shift and VoiLUT from img to the other images of its
        /// series and rebuilds their labels; the image at _currindex is skipped because the caller
        /// has already set it.
        /// </summary>
        private void ApplyVoiLUTPropertiesToSeries(DCSDicomImage img, Int16 depth)
        {
            SeriesNode SeriesImages = img.SeriesTag;
            for (Int32 idx0 = 0; idx0 < SeriesImages.ImageCount; idx0++)
            {
                if ((idx0 + SeriesImages.SeriesPos) != _currindex)
                {
                    DCSDicomImage img1 = (DCSDicomImage)dicomViewer1.Images[idx0 + SeriesImages.SeriesPos];

                    // depth is the 0-based table index and is used on each image's own table, so
                    // an image with a VOI LUT Sequence needs at least depth + 1 entries.
                    Int32 tableDepth = img1.VOILutTable.Count;
                    img1.WidthMultiplier = img.WidthMultiplier;
                    img1.LevelShift = img.LevelShift;
                    img1.VoiLUT = img.VoiLUT;
                    DicomLabel WindowLevelLabel = img1.WindowLevelLabel;
                    WindowLevelLabel.Text = "";
                    // The label and shift range are rebuilt the same way as in GetNextVoiLut, from
                    // the image's own VOI LUT Sequence and Bits Stored, using 128 when Bits Stored
                    // is absent.
                    if (img1[0x0028, 0x3010].ExistsWithValue)
                    {
                        if (tableDepth > 1)
                        {
                            WindowLevelLabel.Text = String.Format(
                                "{1} of {2}: {0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                img1.VOILutTable[depth], depth + 1, tableDepth);
                        }
                        else
                        {
                            WindowLevelLabel.Text = String.Format(
                                "{0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]",
                                img1.VOILutTable[depth]);
                        }
                        if (img1[0x0028, 0x0101].ExistsWithValue)
                        {
                            double pow = Convert.ToDouble(img1[0x0028, 0x0101].ToString());
                            img1.LevelShiftRange =
                                (float)(Math.Pow(2, pow) / 2.0);
                        }
                        else
                            img1.LevelShiftRange = 128;
                    }
                }
            }
        }


    }
}
