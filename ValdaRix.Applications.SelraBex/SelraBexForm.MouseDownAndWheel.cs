/*
 * Handles mouse-down and mouse-wheel input on the DICOM viewer and keeps zoom and scroll
 * consistent when an image's display area changes. A mouse-down hit-tests the image under the
 * cursor, refreshes the selection borders, and then prepares the state for the current mouse mode:
 * slicing, magnifying, zooming, panning, window/level, a measurement label or a pixel probe. A
 * wheel event steps through the frames of a multi-frame image or through a series' images by
 * moving the series' DisplayOffset, and a timer resets the cursor once wheeling stops. The shared
 * form fields `_currindex`, `_lastindex` and `_currpoint` carry the clicked image and point
 * between these handlers. The rescaling helpers carry an image's zoom and scroll over to a new
 * area size and store them on its SeriesNode.
 */
using ValdaRix.Common.Logger;
using DevComponents.DotNetBar;
using DicomObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Drawing.Drawing2D;
using DicomObjects.Enums;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : DevComponents.DotNetBar.Office2007RibbonForm
    {
        #region Variable declarations, accessors, mutators

        // Draw border around displayed image indicating selected image.
        private void refreshBorders(int selectedIndex)
        {
            // Refresh all current images except selected image and one with border of lightblue in same series and blue in different series
            for (int i = 0; i < dicomViewer1.Images.Count; i++)
            {
                // Only images that are actually displayed get their border restyled, and the
                // selected index is skipped because it is styled after the loop.
                if (i != selectedIndex && dicomViewer1.isImageDisplayed(i))
                {
                    DicomImage img = dicomViewer1.Images[i];
                    // Same-series neighbours get LightBlue and images of other series get Blue, so
                    // the selected series stands out on screen.
                    if (!InDifferentSeries(selectedIndex, i))
                        img.BorderPen.Color = System.Drawing.Color.LightBlue;
                    else
                        img.BorderPen.Color = System.Drawing.Color.Blue;
                    img.BorderPen.Width = 2.0f;
                    img.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    // Each image must be updated here for its new pen to be drawn.
                    img.Update();
                }
            }
            // Refresh current image, draw a dotted lightgreen border to indicate selection
            DCSDicomImage dcsDicomImage = (DCSDicomImage) dicomViewer1.Images[selectedIndex];
            // The cast assumes every viewer image is a DCSDicomImage, which the SeriesTag access
            // below needs; an index outside the image list throws here.
            dcsDicomImage.BorderPen.Color = Color.LightGreen;
            dcsDicomImage.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            dcsDicomImage.BorderPen.Width = 2.0f;
            // The series' bubble also gets the LightGreen selection colour, keeping it in step
            // with the image border.
            UpdateBubbleBorder(dcsDicomImage.SeriesTag, Color.LightGreen);
            dcsDicomImage.Update();
        }

        /// <summary>
        /// Runs on every button press over the viewer. Any exception from the steps below is caught
        /// at the end and shown in a single message box.
        /// </summary>
        private void dicomViewer1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (dicomViewer1.Images.Count <= 0)
                    return;
                // ImageIndex returns a negative value when no image lies under the point, and the
                // click is then ignored.
                int currindex = dicomViewer1.ImageIndex(new Point(e.X, e.Y));
                if (currindex >= 0)
                {
                    // The screen position, taken from Cursor.Position, is the base for
                    // window/level drags, while `_currpoint` keeps the client coordinates used by
                    // the other modes.
                    _previousPointOnScreen = new Point(Cursor.Position.X, Cursor.Position.Y);
                    _currpoint.X = e.X;
                    _currpoint.Y = e.Y;
                    _currindex = currindex;
                    refreshBorders(currindex);
                    // Presets are reloaded only when the clicked image belongs to a different
                    // series from the last clicked one, so clicks within one series keep the
                    // current preset list.
                    if(InDifferentSeries(_currindex, _lastindex))
                        UpdateWindowLevelPresets(((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag);
                    if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                    {
                        // A right-click always selects window/level, whatever the current mode. It
                        // records `_lastindex` and returns before any mode setup, so the
                        // left-button branches below never run for it.
                        if (e.Button == MouseButtons.Right)
                        {
                            PushCursor();
                            dicomViewer1.Cursor = GetModeCursor(MouseMode.WINDOWLEVEL);
                            _lastindex = _currindex;
                            return;
                        }
                        if (_mousefunction == MouseMode.SLICE)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            // The Y of the press becomes the base against which the slice drag is
                            // measured.
                            _sliceBase = _currpoint.Y;
                            _slicing = true;
                            if (_referenceLines)
                            {
                                try
                                {
                                    // Reference lines are rebuilt only when the series has changed
                                    // since the previous click, because `_lastindex` is not
                                    // updated until the end of this handler.
                                    if (InDifferentSeries(_lastindex, _currindex))
                                    {
                                        undoReferenceLines();
                                        doReferenceLines(_currindex);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageBoxEx.Show(ex.Message, "Reference Lines Error");
                                }
                            }
                        }
                        else if (_mousefunction == MouseMode.MAGNIFY)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            if (currindex < dicomViewer1.Images.Count)
                            {
                                _magnifying = true;
                                try
                                {
                                    // The magnifier is first created and then placed at the click
                                    // point. A failure here is only logged as a warning, so the
                                    // press still counts as a magnify start.
                                    SetNewMagnifier(_currpoint);
                                    SetMagnifier(_currpoint);
                                }
                                catch (Exception ex)
                                {
                                    DCSLog.LogMessage(DCSLog.LogMessageType.WARNING, "MouseDown", string.Format("Magnify Error: {0}", ex.Message));

                                }
                            }
                        }
                        else if (_mousefunction == MouseMode.ZOOM)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            if (currindex < dicomViewer1.Images.Count)
                                _zooming = true;
                        }
                        else if (_mousefunction == MouseMode.PAN)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            if (currindex < dicomViewer1.Images.Count)
                            {
                                _panning = true;
                                // Stores the click position minus the image's current scroll. For
                                // example, a click at X 300 on an image with Scroll.X 50 gives
                                // `_BaseX` 250.
                                _BaseX = e.X - dicomViewer1.Images[_currindex].Scroll.X;
                                _BaseY = e.Y - dicomViewer1.Images[_currindex].Scroll.Y;
                            }
                        }
                        else if (_mousefunction == MouseMode.WINDOWLEVEL)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            // The level base comes from the screen Y and the width base from the
                            // screen X.
                            _levelBase = _previousPointOnScreen.Y;
                            _widthBase = _previousPointOnScreen.X;
                        }
                        else if (_mousefunction == MouseMode.LINE || _mousefunction == MouseMode.ELLIPSE || _mousefunction == MouseMode.ANGLES)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            try
                            {
                                // The in-use flag alternates on successive clicks. On a click that
                                // finds it set, the label from the previous click is switched to
                                // Select mode and the colour index moves on, wrapping to 0 after
                                // the last ColorTable entry. For example, with four colours, index
                                // 3 becomes 0.
                                if (_currentlineLabelInUse)
                                {
                                    _currentLinelabel.SelectMode = SelectMode.Select;
                                    _currentlineLabelInUse = false;
                                    if (_currentMeasurementColor < (ColorTable.Length - 1))
                                        _currentMeasurementColor++;
                                    else
                                        _currentMeasurementColor = 0;
                                }
                                else
                                    _currentlineLabelInUse = true;
                                // Every click in these modes starts a new label. Angles also use
                                // the Line type, and the label's first point is the click
                                // position.
                                _currentLinelabel = new DicomLabel();
                                _currentLinelabel.Pen = new Pen(ColorTable[_currentMeasurementColor], 1f);
                                if (_mousefunction == MouseMode.LINE || _mousefunction == MouseMode.ANGLES)
                                    _currentLinelabel.LabelType = LabelType.Line;
                                else if (_mousefunction == MouseMode.ELLIPSE)
                                    _currentLinelabel.LabelType = LabelType.Ellipse;
                                // The label's coordinates are given in image coordinates.
                                _currentLinelabel.ScaleMode = ScaleMode.ImageCoords;
                                _currentLinelabel.Left = _currpoint.X;
                                _currentLinelabel.Top = _currpoint.Y;
                                _currentLinelabel.AddPoint(_currpoint.X,_currpoint.Y);
                                // The label is added to the viewer's label collection, not to a
                                // single image's.
                                dicomViewer1.Labels.Add(_currentLinelabel);
                            }
                            catch (Exception ex)
                            {
                                MessageBoxEx.Show(ex.Message, "Annotation Error");
                            }
                        }
                        else if (_mousefunction == MouseMode.PROBE)
                        {
                            dicomViewer1.Cursor = GetModeCursor(_mousefunction);
                            _currentProbeAnnotationlabel = new DicomLabel();
                            // Looks up the image under the click point again. This is the same
                            // image that was found at the start of the handler.
                            DCSDicomImage currentdicomimage = (DCSDicomImage)dicomViewer1.Images[dicomViewer1.ImageIndex(_currpoint)];
                            if (currentdicomimage.PresentationState != null && UnlockPresentationStateFeaturesUsed(currentdicomimage, PresentationStateFeatures.LabelsVectors)) //if this image has a presentation state then use it to overwrite any changes to it, don't overwrite the probe since that will always be active
                            {
                                // Clears the LabelsVectors flag, then re-applies the presentation
                                // state's labels and vectors through a matrix built for the
                                // image's current area size. The Labels collection is locked while
                                // this is done.
                                currentdicomimage.PresentationStateFeaturesUsed &= ~PresentationStateFeatures.LabelsVectors;
                                System.Drawing.Drawing2D.Matrix matrix = currentdicomimage.Matrix(GetSizeFromArea(currentdicomimage.Area));
                                lock (currentdicomimage.Labels)
                                {
                                    currentdicomimage.PresentationStateToCurrent(matrix, PresentationStateFeatures.LabelsVectors);
                                }
                            }
                            // Don't do probe for Color images as we are only changing luminosity to indicate selected pixel.
                            if (currentdicomimage.DataSet[DicomTags.PhotometricInterpretation].ToString().Contains("MONOCHROME"))
                            { 
                                //Only one pixel probe is allowed at a time -> remove all previous pixel probes (can't just remove all, others may exist, e.g. Check Annot)
                                foreach (DicomLabel prevProbeLabel in _currentProbAnnotationlabelTable)
                                {
                                    // Earlier probe labels that belong to other images fail this
                                    // Contains check and are left in place, so only this image
                                    // loses its old probe.
                                    if (currentdicomimage.Labels.Contains(prevProbeLabel))
                                        lock (currentdicomimage.Labels)
                                        {
                                            currentdicomimage.Labels.Remove(prevProbeLabel);
                                        }
                                }
                                // LabelType None makes the probe a text box with no outline shape;
                                // LabelDraw swaps None for Ellipse while it is drawn
                                // interactively.
                                _currentProbeAnnotationlabel.LabelType = LabelType.None;
                                DicomLabel thissinglepixellabel = new DicomLabel();
                                thissinglepixellabel.ScaleMode = ScaleMode.ImageCoords;
                                // A 1×1 ellipse is placed at the clicked pixel in image
                                // coordinates, truncated to whole pixels. ROIMean over it
                                // therefore yields that pixel's value.
                                thissinglepixellabel.Area = new RectangleF(Point.Truncate(dicomViewer1.ImagePosition(new Point(_currpoint.X, _currpoint.Y))), new Size(1,1));
                                thissinglepixellabel.LabelType = LabelType.Ellipse;
                                double ROIMeanValue = thissinglepixellabel.ROIMean(currentdicomimage, true);
                                // Only CT images get the HU suffix. The coordinates in the text
                                // are the click position in viewer coordinates taken from
                                // `_currpoint`, not the image pixel position.
                                if(currentdicomimage.DataSet.SOPClass == DicomUIDs.SOPClasses.CT)
                                    _currentProbeAnnotationlabel.Text = string.Format("({0:F0},{1:F0})={2:F2} HU", _currpoint.X, _currpoint.Y, ROIMeanValue);
                                else
                                    _currentProbeAnnotationlabel.Text = string.Format("({0:F0},{1:F0})={2:F2}", _currpoint.X, _currpoint.Y, ROIMeanValue);
                                _currentProbeAnnotationlabel.TextBrush = new SolidBrush(System.Drawing.Color.Black);
                                // The font index is chosen for this particular image.
                                _currentProbeAnnotationlabel.FontIndex = GetFontIndex(currentdicomimage);

                                _currentProbeAnnotationlabel.Pen = new Pen(ColorTable[_currentMeasurementColor], 1f);

                                _currentProbeAnnotationlabel.ShowTextBox = true;
                                _currentProbeAnnotationlabel.ScaleFontSize = true;
                                _currentProbeAnnotationlabel.AutoSize = true;
                                _currentProbeAnnotationlabel.RotateTextWithImage = false;
                                _currentProbeAnnotationlabel.RotateAlignmentWithImage = true;
                                _currentProbeAnnotationlabel.Height = 250.0f;
                                _currentProbeAnnotationlabel.Width = 800.0f;
                                // The text box is anchored at the top-left corner of the probed
                                // pixel.
                                _currentProbeAnnotationlabel.Top = thissinglepixellabel.Top;
                                _currentProbeAnnotationlabel.Left = thissinglepixellabel.Left;
                                _currentProbeAnnotationlabel.ScaleMode = ScaleMode.ImageCoords;
                                _currentProbeAnnotationlabel.SelectMode = SelectMode.Select;
                                _currentProbeAnnotationlabel.Brush = Brushes.WhiteSmoke;

                                // Labels is locked while adding, as it is for the removals above.
                                lock (currentdicomimage.Labels)
                                {
                                    currentdicomimage.Labels.Add(_currentProbeAnnotationlabel);
                                }
                                // The label is recorded so that the next probe on this image can
                                // find and remove it.
                                _currentProbAnnotationlabelTable.Add(_currentProbeAnnotationlabel);
                            }
                            // Refresh to show this label (and to remove any old pixel labels)
                            dicomViewer1.Refresh();
                        }
                        // Only left and right presses reach this point; right presses already set
                        // `_lastindex` before returning. A middle click leaves `_lastindex`
                        // unchanged, so the next series-change test still compares against the
                        // previous left or right click.
                        _lastindex = _currindex;
                    }
                }
            }
            catch (Exception ex)
            {
                // This reports any exception that escapes the mode-specific try blocks above.
                MessageBoxEx.Show(string.Format("Mouse Down Exception: {0}", ex.Message), "Error");
            }
        }

        /// <summary>
        /// Draws a label as it is being drawn interactively. Its type and Reversible flag are
        /// changed only for the duration of the DrawLabel call and restored afterwards.
        /// </summary>
        private void LabelDraw(DicomViewer v, DicomLabel l)
        {
            try
            {
                // The original type and Reversible flag are saved here so that they can be put
                // back after drawing.
                DicomObjects.Enums.LabelType oldtype = l.LabelType;
                bool oldreversible = l.Reversible;
                //if the label is the probe replace it with an Ellipse as we never want to see a temporary probe while we mouse move
                if (l.LabelType == LabelType.None)
                    l.LabelType = LabelType.Ellipse;
                // A polygon is previewed as an open polyline, so it is not closed until the label
                // is finished.
                if (l.LabelType == LabelType.Polygon)
                    l.LabelType = LabelType.PolyLine;

                
                // The label is drawn in reversible mode for the preview.
                l.Reversible = true;
                // The pen is replaced with the current measurement colour and is not restored, so
                // the label keeps this colour after the call.
                l.Pen = new Pen(ColorTable[_currentMeasurementColor], 1f);
                v.DrawLabel(l);
                l.LabelType = oldtype;
                l.Reversible = oldreversible;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, "Label Draw Error");
            }
        }

        /// <summary>
        /// Draws a label non-reversibly in the current measurement colour and restores only the
        /// Reversible flag. As in LabelDraw, the pen replacement is kept.
        /// </summary>
        private void LabelDrawInf(DicomViewer v, DicomLabel l)
        {
            bool oldreversible = l.Reversible;
            l.Reversible = false;
            l.Pen = new Pen(ColorTable[_currentMeasurementColor]);
            v.DrawLabel(l);
            l.Reversible = oldreversible;
        } 

        #endregion

        #region previous on wheel event code

        /// <summary>
        /// The wheel handler stops this timer on entry and restarts it on exit. The tick therefore
        /// fires only after wheeling has paused for a full interval, and then puts the default
        /// cursor back.
        /// </summary>
        private void WheelTimer1_Tick(object sender, EventArgs e)
        {
            WheelTimer1.Stop();
            dicomViewer1.Cursor = Cursors.Default;
        }

        private void dicomViewer1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Focus is taken first so that the viewer keeps receiving wheel events.
            dicomViewer1.Focus();
            if (dicomViewer1.Images.Count <= 0)
                return;
            int currindex = dicomViewer1.ImageIndex(new Point(e.X, e.Y));
            if (currindex < 0)
                return;
            _currindex = currindex;
            _currpoint.X = e.X;
            _currpoint.Y = e.Y;
            // Integer division gives whole wheel notches. For example, a Delta of -240 gives
            // eDelta 2. A Delta of 60 gives 0, and because 60 lies between -120 and 120, neither
            // branch below runs.
            int eDelta = Math.Abs(e.Delta / 120);
            refreshBorders(currindex);
            WheelTimer1.Stop();
            // Frame stepping applies only when frame scrolling is on and the image has more than
            // one frame. Frames are numbered from 1 to FrameCount, which the Min and Max bounds
            // enforce.
            if (_framescrolling && dicomViewer1.Images[_currindex].FrameCount > 1)
            {
                if (e.Delta <= -120)
                {
                    dicomViewer1.Cursor = new Cursor(GetType(), "stack1.cur");
                    // Wheeling down advances the frame and wheeling up goes back by the same
                    // number of notches, no further than the last or the first frame.
                    dicomViewer1.Images[_currindex].Frame = Math.Min(dicomViewer1.Images[_currindex].FrameCount, dicomViewer1.Images[_currindex].Frame + eDelta);
                    dicomViewer1.Images[_currindex].Update();
                }
                else if (e.Delta >= 120)
                {
                    dicomViewer1.Images[_currindex].Frame = Math.Max(1, dicomViewer1.Images[_currindex].Frame - eDelta);
                    dicomViewer1.Images[_currindex].Update();
                }
            }
            else
            {
                if (e.Delta <= -120)
                {
                    dicomViewer1.Cursor = new Cursor(GetType(), "stack1.cur");
                    DCSDicomImage trigimg = (DCSDicomImage)dicomViewer1.Images[_currindex];
                    SeriesNode trigseries = trigimg.SeriesTag;
                    // `endofseriespos` is one past the viewer index of the series' last image. The
                    // step runs only while the hovered index lies before it.
                    var endofseriespos = trigseries.SeriesPos + trigseries.ImageCount;
                    int startindex = trigseries.DisplayOffset;
                    if (_currindex < endofseriespos)
                    {
                        // DisplayOffset is clamped to the last image. For example, with ImageCount
                        // 10, offset 8 and eDelta 3, the sum 11 is greater than 9, so the offset
                        // becomes 9.
                        if (trigseries.DisplayOffset + eDelta > trigseries.ImageCount - 1)
                            trigseries.DisplayOffset = trigseries.ImageCount - 1;
                        else
                            trigseries.DisplayOffset += eDelta;
                        // In a 1×1 layout the single cell is reused. UpdateAwithB gives the new
                        // image at SeriesPos+DisplayOffset the area of the image shown before the
                        // step, which `startindex` remembers. In this branch `_currindex` keeps
                        // the hovered index.
                        if ((trigseries.ImageCols == 1) && (trigseries.ImageRows == 1))
                        {
                            try
                            {
                                if (_referenceLines)
                                    doReferenceLines(trigseries.SeriesPos + trigseries.DisplayOffset);
                                UpdateAwithB(dicomViewer1.Images[trigseries.SeriesPos + startindex].Area, trigseries.SeriesPos + startindex, trigseries.SeriesPos + trigseries.DisplayOffset);
                                refreshBorders(trigseries.SeriesPos + trigseries.DisplayOffset);
                            }
                            catch (Exception ex)
                            {
                                MessageBoxEx.Show(ex.Message, "Reference Line Error");
                            }
                        }
                        else
                        {
                            try
                            {
                                if (_referenceLines)
                                    doReferenceLines(trigseries.SeriesPos + trigseries.DisplayOffset);
                                // In a grid layout the whole series is redrawn from the new
                                // offset, and the current index moves to the first image now
                                // shown.
                                UpdateSeries(trigseries);
                                refreshBorders(trigseries.SeriesPos + trigseries.DisplayOffset);
                                _currindex = trigseries.SeriesPos + trigseries.DisplayOffset;
                            }
                            catch (Exception ex)
                            {
                                MessageBoxEx.Show(ex.Message, "Reference Line Error");
                            }
                        }
                    }
                }
                else if (e.Delta >= 120)
                {
                    dicomViewer1.Cursor = new Cursor(GetType(), "stack1.cur");
                    DCSDicomImage trigimg = (DCSDicomImage)dicomViewer1.Images[_currindex];
                    SeriesNode trigseries = trigimg.SeriesTag;
                    var endofseriespos = trigseries.SeriesPos + trigseries.ImageCount;
                    int startindex = trigseries.DisplayOffset;
                    if (_currindex < endofseriespos)
                    {
                        // Scrolling up is clamped at offset 0. For example, offset 1 with eDelta 3
                        // gives 0.
                        if (trigseries.DisplayOffset - eDelta < 0)
                            trigseries.DisplayOffset = 0;
                        else
                            trigseries.DisplayOffset -= eDelta;
                        if ((trigseries.ImageCols == 1) && (trigseries.ImageRows == 1))
                        {
                            try
                            {
                                if (_referenceLines)
                                    doReferenceLines(trigseries.SeriesPos + trigseries.DisplayOffset);
                                // This mirrors the downward 1×1 case: the previously shown image's
                                // area is handed to the new image.
                                UpdateAwithB(dicomViewer1.Images[trigseries.SeriesPos + startindex].Area, trigseries.SeriesPos + startindex, trigseries.SeriesPos + trigseries.DisplayOffset);
                                refreshBorders(trigseries.SeriesPos + trigseries.DisplayOffset);
                            }
                            catch (Exception ex)
                            {
                                MessageBoxEx.Show(ex.Message, "Reference Line Error");
                            }
                        }
                        else
                        {
                            try
                            {
                                if (_referenceLines)
                                    doReferenceLines(trigseries.SeriesPos + trigseries.DisplayOffset);
                                // This mirrors the downward grid case: the series is redrawn and
                                // `_currindex` follows the first image shown.
                                UpdateSeries(trigseries);
                                refreshBorders(trigseries.SeriesPos + trigseries.DisplayOffset);
                                _currindex = trigseries.SeriesPos + trigseries.DisplayOffset;
                            }
                            catch (Exception ex)
                            {
                                MessageBoxEx.Show(ex.Message, "Reference Line Error");
                            }
                        }
                    }
                }
            }
            // Restarting the timer means the stack cursor reverts only after the wheel has been
            // idle for one timer interval.
            WheelTimer1.Start();
        }
      
        #endregion 
        #region previously in DicomViewControl

        /// <summary>
        /// Visits each of the series' images at viewer indexes SeriesPos to SeriesPos+ImageCount-1,
        /// skipping any whose Area equals `_rect`. Images with a presentation state are recentred
        /// first, and then every visited image gets the series zoom and scroll.
        /// </summary>
        private void RecenterSeries(SeriesNode node)
        {
            for (int j = 0; j < node.ImageCount; j++)
                if (dicomViewer1.Images[j + node.SeriesPos].Area != _rect)
                {
                    if (dicomViewer1.Images[j + node.SeriesPos].PresentationState != null)
                        RecenterImage(dicomViewer1.Images[j + node.SeriesPos],true);
                    SetSeriesImageZoomandScroll((DCSDicomImage)dicomViewer1.Images[j + node.SeriesPos]);
                }
        }

        #endregion 
        #region previously in SelraBexForm
        /// <summary>
        /// Scales the zoom by the square root of the area ratio, so the zoom follows the linear
        /// size change. For example, going from 400×300 to 800×600 at zoom 1.5 gives 1.5 × √4 =
        /// 3.0.
        /// </summary>
        private float newZoomFunction(SizeF OldSize, SizeF NewSize, float OldZoom)
        {
            //multiply oldzoom by SQR root of (new area/old area), area is defined as image width * height
            float newZoom = (float) (OldZoom * Math.Sqrt(NewSize.Width / OldSize.Width * NewSize.Height / OldSize.Height));
            return newZoom;
        }
        /// <summary>
        /// Gives half the difference between the new area and the old area scaled by the zoom
        /// ratio. This shift keeps the image centred. For example, going from 400×400 to 800×400
        /// with zoom 1 → 1.414 gives deltax round((800−565.7)/2) = 117 and deltay
        /// round((400−565.7)/2) = −83.
        /// </summary>
        private Size DeltaScroll(SizeF OldArea, SizeF NewArea, float OldZoom, float NewZoom)
        {
            int deltax = (int)Math.Round((NewArea.Width - OldArea.Width * NewZoom / OldZoom) / 2);
            int deltay = (int)Math.Round((NewArea.Height - OldArea.Height * NewZoom / OldZoom) / 2);
            return new Size(deltax, deltay);
        }

        /// <summary>
        /// Carries an image's zoom and scroll over to a new display area and stores the result on
        /// its SeriesNode, so the other images of the series can share it.
        /// </summary>
        private void RescaleImage(int index, SizeF oldSize, RectangleF newArea)
        {
            DCSDicomImage o = (DCSDicomImage)dicomViewer1.Images[index];
            o.StretchMode = StretchModes.None;
            float oldZoom = 0;
            // For a displayed image, the live zoom and scroll are read and saved to the series
            // first, so the rescale starts from what is on screen. Otherwise the stored series
            // zoom is used.
            if(IsDisplayed(o.Area))
            {
                o.Zoom = GetZoom(o);
                o.SeriesTag.SeriesZoom = o.Zoom;
                oldZoom = o.SeriesTag.SeriesZoom;
                o.Scroll = GetScroll(o);
                o.SeriesTag.SeriesScroll = o.Scroll;
            }
            else
                oldZoom = o.SeriesTag.SeriesZoom;
           // newArea's width and height are taken as fractions of the viewer's size, giving the
           // new size in pixels.
           SizeF newSize = new SizeF(dicomViewer1.Width * newArea.Width, dicomViewer1.Height * newArea.Height);
            // An empty old size means there is nothing to scale from, so the stored series scroll
            // and zoom are re-applied instead.
            if (!oldSize.IsEmpty) // adjust zoom and scroll if new size and old size are different
            {
                if (newSize != oldSize)
                {
                    float newZoom = newZoomFunction(oldSize, newSize, oldZoom);
                    o.Zoom = newZoom;
                    Point newScroll = o.Scroll;
                    // Scroll is first scaled by the zoom ratio and then shifted by DeltaScroll.
                    // For example, Scroll (100, 50) with the zoom going from 1 to 2 becomes (200,
                    // 100) before the shift is added.
                    newScroll = new Point((int)Math.Round(newScroll.X * newZoom / oldZoom), (int)Math.Round(o.Scroll.Y * newZoom / oldZoom));
                    newScroll = newScroll + DeltaScroll(oldSize, newSize, oldZoom, newZoom);
                    o.Scroll = newScroll;
                    o.SeriesTag.SeriesScroll = newScroll;
                    o.SeriesTag.SeriesZoom = newZoom;
                }
            }
            else
            {
                o.Scroll = o.SeriesTag.SeriesScroll;
                o.Zoom = o.SeriesTag.SeriesZoom;
            }
            // The image is redrawn with its final zoom and scroll.
            o.Update();
        }
        #endregion


    }
}
