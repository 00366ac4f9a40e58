/*
 * Handles the ribbon, keyboard and menu commands of the viewer form. These cover flipping a
 * series, showing a DICOM attribute dump, toggling overlays, labels, Mitra markup and presentation
 * states, choosing zoom filters and image sorting, window-level presets and arrow-key scrolling.
 * Many handlers start from the image at _currindex and take its SeriesTag. They then visit that
 * series' images as dicomViewer1.Images[SeriesPos + i] for i below ImageCount. Before the series
 * flip state is toggled, the flip handlers fold the current image's presentation-state orientation
 * and VOI LUT into its current values. Each displayed image is then passed through
 * ProcessTransformations. Display-changing handlers finish with UpdateSeriesDisplays and, for
 * presentation states, BuildIcons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;


using DevComponents.DotNetBar;

using DicomObjects;
using DicomObjects.Enums;

using ValdaRix.Common.Logger;
using ValdaRix.Dicom.Dictionary;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        /// <summary>
        /// Flips the whole series of the current image horizontally by toggling the horizontal part
        /// of the series flip state, then brings every image of the series in line with it.
        /// </summary>
        private void FlipHorizontalbutton_Click(object sender, EventArgs e)
        {
            // Without images, _currindex would index an empty collection, so nothing is done.
            if (dicomViewer1.Images.Count <= 0)
            {
                return;
            }

            // The cast assumes every viewer image is a DCSDicomImage; the series node found here
            // is the one the flip acts on.
            DCSDicomImage currimg = (DCSDicomImage)dicomViewer1.Images[_currindex];
            SeriesNode snode = currimg.SeriesTag;
            // The current image's presentation-state VOI LUT and orientation are converted to
            // current values only when it has a presentation state and
            // UnlockPresentationStateFeaturesUsed returns true for those two features.
            if ((currimg.PresentationState != null) &&
                (UnlockPresentationStateFeaturesUsed(currimg,PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                    PresentationStateFeatures.ImageOrientation)))
            {
                {
                    var area = currimg.Area;
                    
                    Size areaSize = GetSizeFromArea(area);
                    // The matrix is taken for the display area before the conversion and is the
                    // input PresentationStateToCurrent works from.
                    Matrix areaMatrix = currimg.Matrix(areaSize);

                    // Labels is locked during the conversion, as it is wherever this class changes
                    // an image's labels.
                    lock (currimg.Labels)
                    {
                        currimg.PresentationStateToCurrent(areaMatrix, PresentationStateFeatures.SoftcopyVoiceLutApplied | PresentationStateFeatures.ImageOrientation);
                    }
                    // The matrix is read again after the conversion so the zoom derived from it
                    // matches the orientation now held as current values; scroll is then
                    // recomputed for that zoom.
                    Matrix _matrix = currimg.Matrix(areaSize);
                    currimg.Zoom = DicomGlobal.Zoom(_matrix);
                    currimg.Scroll = GetScroll(currimg);

                    currimg.StretchMode = StretchModes.UserDefined;
                    // The current image's rotation, scroll and zoom become the series values,
                    // which the other images of the series copy in the loop below.
                    SeriesUnlockPresentationStateFeaturesUsed(currimg.SeriesTag, PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                                                 PresentationStateFeatures.ImageOrientation);
                    currimg.SeriesTag.SeriesRotationState = currimg.RotateState;
                    currimg.SeriesTag.SeriesScroll = currimg.Scroll;
                    currimg.SeriesTag.SeriesZoom = currimg.Zoom;
                }
            }

            // Horizontal toggle table: None becomes Horizontally and back, Vertically becomes Both
            // and back, so the vertical part is kept.
            switch (snode.SeriesFlipState)
            {
                case FlipState.None:
                    snode.SeriesFlipState = FlipState.Horizontally;
                    break;
                case FlipState.Horizontally:
                    snode.SeriesFlipState = FlipState.None;
                    break;
                case FlipState.Vertically:
                    snode.SeriesFlipState = FlipState.Both;
                    break;
                case FlipState.Both:
                    snode.SeriesFlipState = FlipState.Vertically;
                    break;
            }

            // Visits each image of the series by absolute viewer index; for example SeriesPos 10
            // and ImageCount 3 give indexes 10, 11 and 12.
            for (int i = 0; i < snode.ImageCount; i++)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[i + snode.SeriesPos];
                // Only images shown in a display area are re-transformed; hidden ones only get
                // their feature flags cleared further down.
                if (IsDisplayed(img.Area))
                {
                    if (img.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(img,PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                               PresentationStateFeatures.ImageOrientation))
                        {
                            // Clears both feature bits with AND-NOT, leaving any other
                            // PresentationStateFeaturesUsed bits as they were.
                            img.PresentationStateFeaturesUsed &= ~(PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                                  PresentationStateFeatures.ImageOrientation);
                            Matrix _matrix = img.Matrix(GetSizeFromArea(img.Area));
                            lock (img.Labels)
                            {
                                img.PresentationStateToCurrent(_matrix, PresentationStateFeatures.SoftcopyVoiceLutApplied | 
                                                                        PresentationStateFeatures.ImageOrientation);
                            }

                            img.StretchMode = StretchModes.UserDefined;
                        }
                        // The current image keeps its own zoom, and the scroll returned by
                        // ProcessTransformations becomes the series scroll.
                        if (img == currimg)
                        {
                            img.StretchMode = StretchModes.UserDefined;
                            snode.SeriesScroll = ProcessTransformations(img.Zoom, img);
                            
                        }
                        else
                        {
                            // Other images take the series zoom before the transformation and the
                            // series scroll after it, so the scroll ProcessTransformations returns
                            // for them is not used.
                            img.Zoom = img.SeriesTag.SeriesZoom;
                            img.StretchMode = StretchModes.UserDefined;
                            ProcessTransformations(img.Zoom, img);
                            img.Scroll = img.SeriesTag.SeriesScroll;
                        }
                        
                    }
                    else
                    {
                        // Images without a presentation state are transformed with the series
                        // zoom; their own Zoom property is not assigned here.
                        ProcessTransformations(img.SeriesTag.SeriesZoom, img);
                        img.StretchMode = StretchModes.UserDefined;
                    }
                }
                else
                {
                    // Hidden images with a presentation state only lose the two feature flags, so
                    // no matrix or zoom is computed for them.
                    if (img.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(img,PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                               PresentationStateFeatures.ImageOrientation))
                        {
                            img.PresentationStateFeaturesUsed &= ~(PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                                  PresentationStateFeatures.ImageOrientation);
                         }
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of the horizontal flip; it follows the same steps and differs in
        /// the toggle table and in the order of StretchMode and ProcessTransformations for images
        /// without a presentation state.
        /// </summary>
        private void FlipVerticalbutton_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
            {
                return;
            }

            DCSDicomImage currimg = (DCSDicomImage)dicomViewer1.Images[_currindex];
            SeriesNode snode = currimg.SeriesTag;
            if ((currimg.PresentationState != null) &&
                (UnlockPresentationStateFeaturesUsed(currimg,PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                    PresentationStateFeatures.ImageOrientation)))
            {
                var area = currimg.Area;

                Size areaSize = GetSizeFromArea(area);
                Matrix areaMatrix = currimg.Matrix(areaSize);

                lock (currimg.Labels)
                {
                    currimg.PresentationStateToCurrent(areaMatrix, PresentationStateFeatures.SoftcopyVoiceLutApplied | PresentationStateFeatures.ImageOrientation);
                }
                
                Matrix _matrix = currimg.Matrix(areaSize);
                currimg.Zoom = DicomGlobal.Zoom(_matrix);
                currimg.Scroll = GetScroll(currimg);

                currimg.StretchMode = StretchModes.UserDefined;
                SeriesUnlockPresentationStateFeaturesUsed(currimg.SeriesTag, PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                                             PresentationStateFeatures.ImageOrientation);
                currimg.SeriesTag.SeriesRotationState = currimg.RotateState;
                currimg.SeriesTag.SeriesScroll = currimg.Scroll;
                currimg.SeriesTag.SeriesZoom = currimg.Zoom;
                
            }

            // Vertical toggle table: None becomes Vertically and back, Horizontally becomes Both
            // and back, so the horizontal part is kept.
            switch (snode.SeriesFlipState)
            {
                case FlipState.None:
                    snode.SeriesFlipState = FlipState.Vertically;
                    break;
                case FlipState.Vertically:
                    snode.SeriesFlipState = FlipState.None;
                    break;
                case FlipState.Horizontally:
                    snode.SeriesFlipState = FlipState.Both;
                    break;
                case FlipState.Both:
                    snode.SeriesFlipState = FlipState.Horizontally;
                    break;
            }

            // Same per-image pass as the horizontal flip, over indexes SeriesPos to SeriesPos +
            // ImageCount - 1.
            for (int i = 0; i < snode.ImageCount; i++)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[i + snode.SeriesPos];
                if (IsDisplayed(img.Area))
                {
                    if (img.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(img,PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                               PresentationStateFeatures.ImageOrientation))
                        {
                            img.PresentationStateFeaturesUsed &= ~(PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                                  PresentationStateFeatures.ImageOrientation);
                            Matrix _matrix = img.Matrix(GetSizeFromArea(img.Area));
                            lock (img.Labels)
                            {
                                img.PresentationStateToCurrent(_matrix, PresentationStateFeatures.SoftcopyVoiceLutApplied | PresentationStateFeatures.ImageOrientation);
                            }
                        }
                        // As in the horizontal flip, only the current image sets the series
                        // scroll; the other images copy series zoom and scroll.
                        if (img == currimg)
                        {
                            img.StretchMode = StretchModes.UserDefined;
                            snode.SeriesScroll = ProcessTransformations(img.Zoom, img);
                        }
                        else
                        {
                            img.Zoom = img.SeriesTag.SeriesZoom;
                            img.StretchMode = StretchModes.UserDefined;
                            ProcessTransformations(img.Zoom, img);
                            img.Scroll = img.SeriesTag.SeriesScroll;
                        }
                        
                    }
                    else
                    {
                        img.StretchMode = StretchModes.UserDefined;
                        ProcessTransformations(img.SeriesTag.SeriesZoom, img);
                    }
                }
                else
                {
                    // Hidden images only lose the VOI LUT and orientation feature flags.
                    if (img.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(img,PresentationStateFeatures.SoftcopyVoiceLutApplied |
                                                               PresentationStateFeatures.ImageOrientation))
                        {
                            img.PresentationStateFeaturesUsed &= ~(PresentationStateFeatures.SoftcopyVoiceLutApplied|
                                                                  PresentationStateFeatures.ImageOrientation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a text dump of the current image's meta header and data set and shows it in a
        /// dialog titled with the patient name and study date.
        /// </summary>
        private void DICOMInfobuttonItem_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count > 0)
            {
                StringBuilder sb = new StringBuilder(256);
                // The transfer syntax UID from meta element (0002,0010) is turned into readable
                // text by the dictionary lookup.
                String transferSyntax = MasterDicomDictionary.GetInstance().GetTransferSyntax(dicomViewer1.Images[_currindex].DataSet.Command[0x0002, 0x0010].Value.ToString());
                // The first argument is the fixed section heading, the second the transfer syntax
                // name, giving one header line.
                sb.AppendFormat(

                    "{0} {1}\r\n", 
                    "\r\n# Dicom-File-Format\r\n\r\n# Dicom-Meta-Information-Header\r\n# Used TransferSyntax:", 
                    transferSyntax);
                // Meta header attributes are appended first, then a data set heading, then the
                // data set attributes, all with an empty prefix.
                AppendAttributes(sb, "", dicomViewer1.Images[_currindex].DataSet.Command);
                sb.Append("\r\n# Dicom-Data-Set\r\n");
                AppendAttributes(sb, "", dicomViewer1.Images[_currindex].DataSet);
                // The header text is already in the builder at this point, so the dialog is shown
                // whenever images exist.
                if (sb.Length > 0)
                {
                    // Tag (0008,0020) is read as a DateTime. An image without this element, or
                    // with an empty one, shows no date.
                    DateTime? studyDate = dicomViewer1.Images[_currindex][0x0008, 0x0020].Value as DateTime?;
                    DicomDumpForm dlg = new DicomDumpForm(sb);
                    // A missing date formats as an empty string, leaving the title as the name
                    // followed by " - ".
                    dlg.SetHeaderTitle = string.Format("{0} - {1}", (dicomViewer1.Images[_currindex] as DCSDicomImage).FormattedName,studyDate?.ToLongDateString());
                    dlg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Inverts overlay 0 visibility on each image separately, so images that differed before
        /// still differ afterwards.
        /// </summary>
        private void ShowHideOverlays_Click(object sender, EventArgs e)
        {
            foreach (DCSDicomImage img in dicomViewer1.Images)
            {
                img.OverlayVisible[0] = (img.OverlayVisible[0] == true) ? false : true;
                // The check mark is set on every pass, so it ends up showing the last image's
                // overlay state.
                ShowHideOverlays.Checked = img.OverlayVisible[0];
            }
            UpdateSeriesDisplays(false);
        }

        /// <summary>
        /// Inverts the check mark, then ToggleLabelDisplay sets it again from ShowLabelsOnDisplay,
        /// so that flag decides the final state.
        /// </summary>
        private void ShowHideLabels_Click(object sender, EventArgs e)
        {
            if (ShowHideLabels.Checked)
            {
                ShowHideLabels.Checked = false;
            }
            else
            {
                ShowHideLabels.Checked = true;
            }
            ToggleLabelDisplay();
        }

        /// <summary>
        /// This handler and the four below pass a fixed filter mode to the series magnification or
        /// minification routine, chosen by which menu item was clicked.
        /// </summary>
        private void MagModePixelValue_Click(object sender, System.EventArgs e)
        {
            ApplyMagnificationToSeries(FilterMode.PixReplication);
        }

        private void bSpline_Click(object sender, System.EventArgs e)
        {
            ApplyMagnificationToSeries(FilterMode.BiLinear);
        }

        private void cubicSpline_Click(object sender, System.EventArgs e)
        {
            ApplyMagnificationToSeries(FilterMode.Cubic);
        }

        private void minModePixelValue_Click(object sender, System.EventArgs e)
        {
            ApplyMinificationToSeries(FilterMode.PixReplication);
        }

        private void movingAverage_Click(object sender, System.EventArgs e)
        {
            ApplyMinificationToSeries(FilterMode.MovingAvg);
        }

        /// <summary>
        /// The zoom factor dialog is created once, seeded with the current _zoomFactor, and reused
        /// on later clicks; _zoomFactor changes only when the dialog returns OK.
        /// </summary>
        private void magnifyZoomfactor_Click(object sender, System.EventArgs e)
        {
            if (zmform == null)
            {
                zmform = new ZoomFactorForm(this._zoomFactor);
            }
            zmform.ShowDialog();
            if (zmform.DialogResult == DialogResult.OK)
            {
                _zoomFactor = zmform.ZoomFactor;
            }
        }

        private void commandHelpButton_Executed(object sender, EventArgs e)
        {
            try
            {
                // Any exception from opening help is swallowed, so a failure shows no message.
                System.Windows.Forms.Help.ShowHelp(this, _helpNamespace, HelpNavigator.TableOfContents);
            }
            catch (System.Exception)
            {

            }
        }

        private void SelraBexAbout_Click(object sender, EventArgs e)
        {
            SelraBex.AboutBoxSelraBex AboutFormSelraBex = new SelraBex.AboutBoxSelraBex();
            AboutFormSelraBex.ShowDialog();
        }

        /// <summary>
        /// Adds or removes an image's Mitra labels, where bShow means they are currently displayed;
        /// a null or empty table leaves both the labels and IsMitraLabelDisplayed unchanged.
        /// </summary>
        private void doMitraMarkup(DCSDicomImage img, bool bShow)
        {
            if (img.MitraLabelTable != null && img.MitraLabelTable.Count > 0)
            {
                if (bShow)
                { //already being shown, so remove the labels
                    foreach (var lbl in img.MitraLabelTable)
                    {
                        // Each label is added or removed under its own lock on Labels instead of
                        // one lock for the whole loop.
                        lock (img.Labels)
                            img.Labels.Remove(lbl);
                    }
                    img.IsMitraLabelDisplayed = false;
                }
                else
                { //display the labels
                    foreach (var lbl in img.MitraLabelTable)
                    {
                        lock (img.Labels)
                            img.Labels.Add(lbl);
                    }
                    img.IsMitraLabelDisplayed = true;
                }
            }
        }
        /// <summary>
        /// The check mark is inverted, but each image is toggled from its own IsMitraLabelDisplayed
        /// flag, so images already out of step stay out of step.
        /// </summary>
        private void ShowHideMitraMarkup_Click(object sender, EventArgs e)
        {

            if (ShowHideMitraMarkup.Checked)     
                ShowHideMitraMarkup.Checked = false;
            else
                ShowHideMitraMarkup.Checked = true;

            for (int i = 0; i < dicomViewer1.Images.Count; i++)
            {
                doMitraMarkup(dicomViewer1.Images[i] as DCSDicomImage, (dicomViewer1.Images[i] as DCSDicomImage).IsMitraLabelDisplayed);
            }
        }

        /// <summary>
        /// Changes the sort method of the current image's series from the clicked menu item's text.
        /// </summary>
        private void SortMethodClick(object sender, EventArgs e)
        {

            ButtonItem item = (ButtonItem)sender;
            if (dicomViewer1.Images.Count <= 0) return;

            DCSDicomImage dimg = (DCSDicomImage)dicomViewer1.Images[_currindex];
            SeriesNode snode = dimg.SeriesTag;
            ImageSorting value = snode.SortMethod;
            ImageSorting oldvalue = value;
            // Text must match exactly; any other text leaves value equal to the old method.
            if (item.Text.CompareTo("Position") == 0)
            {
                value = ImageSorting.Position;
            }
            else if (item.Text.CompareTo("Ascending") == 0)
            {
                value = ImageSorting.Ascending;
            }
            else if (item.Text.CompareTo("Descending") == 0)
            {
                value = ImageSorting.Descending;
            }
            // SeriesSort runs only when the chosen method differs from the series' current one, so
            // clicking the active method does nothing.
            if (oldvalue.CompareTo(value) != 0)
            {
                value = SeriesSort(value, snode);
            }
        }

        /// <summary>
        /// Toggles presentation state display for every series: off resets each series, on
        /// reapplies states; both paths then rebuild icons and refresh the displays.
        /// </summary>
        private void ShowHideGSPS_Click(object sender, EventArgs e)
        {
            if (ShowPresentationStates)
            {
                ShowPresentationStates = false;
                ShowHideGSPS.Checked = false;
                foreach (SeriesNode snode in _seriesCollection)
                {
                    UnapplyPresentationStatesInSeries(snode);
                }
                BuildIcons(true);
                UpdateSeriesDisplays(false);
            }
            else
            {
                ShowPresentationStates = true;
                ShowHideGSPS.Checked = true;
                foreach (SeriesNode snode in _seriesCollection)
                {
                    ReApplyPresentationState(snode);
                }
                BuildIcons(true);
                UpdateSeriesDisplays(false);
            }
        }

        /// <summary>
        /// Replaces the image in the viewer with the result of ImageReset at the same index, so the
        /// later steps work on that new object through img2, not img.
        /// </summary>
        private void UnapplyPresentationState(DCSDicomImage img)
        {
            if (img.PresentationState != null)
            {
                int index = dicomViewer1.Images.IndexOf(img);
                dicomViewer1.Images[index] = img.ImageReset();
                DCSDicomImage img2 = (DCSDicomImage)dicomViewer1.Images[index];
                img2.PresentationState = null;
                img2.PresentationStateApplied = null;
                // Zoom and scroll are recomputed for the reset image before labels are rebuilt and
                // the image is recentred.
                img2.Zoom = GetZoom(img2);
                img2.Scroll = GetScroll(img2);
                img2.StretchMode = StretchModes.UserDefined;
                lock (img2.Labels)
                {
                    BuildImageLabels(img2);
                }
                RecenterImage(img2, true);
            }
        }

        /// <summary>
        /// Series version of the reset, visiting each image of the series and resetting only those
        /// that have a presentation state.
        /// </summary>
        private void UnapplyPresentationStatesInSeries(SeriesNode snode)
        {
            for (int i = 0; i < snode.ImageCount; i++)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[i + snode.SeriesPos];
                if (img.PresentationState != null)
                {
                    dicomViewer1.Images[i + snode.SeriesPos] = img.ImageReset();
                    DCSDicomImage img2 = (DCSDicomImage)dicomViewer1.Images[i + snode.SeriesPos];
                    img2.PresentationState = null;
                    img2.PresentationStateApplied = null;
                    // The series rotation and flip go back to None whenever any image of the
                    // series had a presentation state.
                    img2.SeriesTag.SeriesRotationState = RotateState.None;
                    img2.SeriesTag.SeriesFlipState = FlipState.None;
                    img2.Zoom = GetZoom(img2);
                    img2.Scroll = GetScroll(img2);
                    img2.StretchMode = StretchModes.UserDefined;
                    // Only a displayed image writes its fresh zoom and scroll into the series
                    // values.
                    if (IsDisplayed(img2.Area))
                    {
                        img2.SeriesTag.SeriesScroll = img2.Scroll;
                        img2.SeriesTag.SeriesZoom = img2.Zoom;
                    }
                    lock (img2.Labels)
                    {
                        BuildImageLabels(img2);
                    }
                    RecenterImage(dicomViewer1.Images[i + snode.SeriesPos], true);
                }
            }
        }

        /// <summary>
        /// Returns true only when ps applies to every image of the series, stopping at the first
        /// image it does not apply to; an empty series gives true.
        /// </summary>
        private bool IsPresentationStateForSeries(SeriesNode snode, DicomDataSet ps)
        {
            bool isatonce = true;
            for (int i = 0; i < snode.ImageCount; i++)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[i + snode.SeriesPos];
                if (!ps.IsPresentationStateFor(img))
                {
                    isatonce = false;
                    break;
                }
            }
            return isatonce;
        }

        /// <summary>
        /// Reapplies grayscale presentation states to each image of the series that has any,
        /// clearing its own rotation and flip first.
        /// </summary>
        private void ReApplyPresentationState(SeriesNode snode)
        {
            for (int i = 0; i < snode.ImageCount; i++)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[i + snode.SeriesPos];
                if (img.GSPresentationStates.Count > 0)
                {
                    img.RotateState = RotateState.None;
                    img.FlipState = FlipState.None;
                    if (IsDisplayed(img.Area))
                    {
                        // For displayed images, zoom and scroll are computed while StretchMode is
                        // DotNetSingleBit, and the mode is then set back to UserDefined before the
                        // states are applied.
                        img.StretchMode = StretchModes.DotNetSingleBit;
                        img.Zoom = GetZoom(img);
                        img.Scroll = GetScroll(img);
                        img.StretchMode = StretchModes.UserDefined;
                    }
                    ApplyPresentationStates(img);
                }
            }
        }



        private void ThumbnailBubbleBar_Click(object sender, EventArgs e)
        {
            BuildIcons(true);
        }

        /// <summary>
        /// A menu item whose Tag is null is ignored; otherwise the preset's key is applied to the
        /// current image.
        /// </summary>
        private void Preset_Click(object sender, EventArgs e)
        {
            ButtonItem item = (ButtonItem)sender;
            if (item.Tag == null) return;
            ModalityWindowLevelPresets wlp = (ModalityWindowLevelPresets)item.Tag;
            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            ProcessWLKey(img, wlp.key);
        }

        private void Auto_Click(object sender, EventArgs e)
        {
            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            // The true argument is passed to GetNextWindowLevel for the current image.
            GetNextWindowLevel(img, true);
        }

        /// <summary>
        /// Maps Up and Down to one mouse wheel notch of +120 or -120 at the last known pointer
        /// position _currpoint, so arrow keys scroll like the wheel.
        /// </summary>
        private void dicomViewer1_KeyUp(object sender, KeyEventArgs e)
        {
            // Focus is taken before the empty check, so it happens even without images.
            dicomViewer1.Focus();
            if (dicomViewer1.Images.Count <= 0) return;
            if (e.KeyCode == Keys.Up)
            {
                MouseEventArgs m = new MouseEventArgs(MouseButtons.None, 0, _currpoint.X, _currpoint.Y, 120);
                dicomViewer1_MouseWheel(sender, m);
            }
            else if (e.KeyCode == Keys.Down)
            {
                MouseEventArgs m = new MouseEventArgs(MouseButtons.None, 0, _currpoint.X, _currpoint.Y, -120);
                dicomViewer1_MouseWheel(sender, m);
            }
        }

        /// <summary>
        /// F1 is handled here for the whole form and consumed. Other keys go on to the base
        /// ProcessCmdKey handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // Help errors are swallowed here too; the key still counts as handled.
                try
                {
                    System.Windows.Forms.Help.ShowHelp(this, _helpNamespace, HelpNavigator.TableOfContents);
                   
                }
                catch (System.Exception)
                {

                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void SelraBexForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }

        private void ribbonBar6_ItemClick(object sender, EventArgs e)
        {

        }

        private void LayoutTabItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Inverts ShowLabelsOnDisplay and rebuilds every image's labels, full or minimal, then
        /// refreshes all displays; it does nothing when there are no images.
        /// </summary>
        private void ToggleLabelDisplay()
        {
            bool f = false;
            if (dicomViewer1.Images.Count <= 0)
            {
                return;
            }
            // When reference lines are on, ReferenceLines is called once before the rebuild and
            // once after it, so it runs on both sides of the label change.
            if (_referenceLines)
            {
                ReferenceLines();
                f = true;
            }
            ShowLabelsOnDisplay = (ShowLabelsOnDisplay == true) ? false : true;
            ShowHideLabels.Checked = ShowLabelsOnDisplay;
            for (int i = 0; i < dicomViewer1.Images.Count; i++)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[i];
                if (ShowLabelsOnDisplay == true)
                {
                    BuildImageLabels(img);
                }
                else
                {
                    BuildMinimalImagelabels((DCSDicomImage)dicomViewer1.Images[i]);
                }
                // Every entry of the rebuilt LabelTable is added to the image's Labels under the
                // lock.
                foreach (DicomLabel lbl in img.LabelTable)
                {
                    lock (img.Labels)
                        img.Labels.Add(lbl);
                }
            }
            if (f)
            {
                ReferenceLines();
            }
            UpdateSeriesDisplays(false);
        }

        private void Labelbutton_Click(object sender, EventArgs e)
        {
            ToggleLabelDisplay();
        }

        /// <summary>
        /// Managed components are disposed only on an explicit Dispose call, not from the finalizer
        /// path; base disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
