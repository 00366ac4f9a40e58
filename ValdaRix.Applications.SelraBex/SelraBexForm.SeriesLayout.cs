/*
 * Arranges series in a grid on the DICOM viewer, lets the user change which series fills a grid
 * cell, and prepares the overlay labels and window/level data shown on each image. The draw order
 * lives in theScreenMap.SortIndexCollection: next, previous and drop actions swap two of its
 * entries, clear the replaced series' IsVisible flag, then call UpdateSeriesDisplays and
 * UpdateWindowLevelPresets in that order. The layout pass turns the rows and columns into
 * normalized cell rectangles and collapses the area of every image no visible series claims.
 * Preset buttons get their Tag from mapWindowLevelButtons, and the show/hide helpers read that Tag
 * later, so mapping must run before showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Drawing;

using DicomObjects;
using DicomObjects.Enums;


using DevComponents.DotNetBar;


using Wintellect.PowerCollections;



using ValdaRix.Dicom.Dictionary;
using System.Linq;



namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : DevComponents.DotNetBar.Office2007RibbonForm
    {

        #region Key Display Buttons

        /// <summary>
        /// rearranges the key display buttons so that
        /// they correctly correspond to the data being displayed
        /// </summary>
        private void mapWindowLevelButtons()
        {
            // Walks the whole preset table, keyed by modality, comparing keys case-insensitively
            // through ToUpper. Only the CT and MR keys are used; any other modality key is
            // ignored.
            foreach (string key in WLPreset_table.Keys)
            {
                if (key.ToUpper().CompareTo("CT") == 0)
                {
                    // Inside a modality, each entry is keyed by a function-key name. F3 to F8 fill
                    // the six CT buttons in order, so F3 goes to CTPreset1 and F8 to CTPreset6.
                    Dictionary<string, ModalityWindowLevelPresets> modP = this.WLPreset_table[key];
                    foreach (string test in modP.Keys)
                    {
                        if (test.ToUpper().CompareTo("F3") == 0)
                        {
                            // The preset object is stored in the button's Tag so that ContainsWL
                            // can later cast it back and test whether it holds a usable
                            // window/level value.
                            this.CTPreset1.Text = modP[test].getButtonLabel();
                            this.CTPreset1.Tag = modP[test];

                        }
                        else
                            if (test.ToUpper().CompareTo("F4") == 0)
                            {
                                this.CTPreset2.Text = modP[test].getButtonLabel();
                                this.CTPreset2.Tag = modP[test];

                            }
                            else
                                if (test.ToUpper().CompareTo("F5") == 0)
                                {
                                    this.CTPreset3.Text = modP[test].getButtonLabel();
                                    this.CTPreset3.Tag = modP[test];

                                }
                                else
                                    if (test.ToUpper().CompareTo("F6") == 0)
                                    {
                                        this.CTPreset4.Text = modP[test].getButtonLabel();
                                        this.CTPreset4.Tag = modP[test];

                                    }
                                    else
                                        if (test.ToUpper().CompareTo("F7") == 0)
                                        {
                                            this.CTPreset5.Text = modP[test].getButtonLabel();
                                            this.CTPreset5.Tag = modP[test];

                                        }
                                        else
                                            if (test.ToUpper().CompareTo("F8") == 0)
                                            {
                                                this.CTPreset6.Text = modP[test].getButtonLabel();
                                                this.CTPreset6.Tag = modP[test];

                                            }

                    }

                }

                // MR uses one more key than CT: F3 to F9 map to the seven MR buttons. A button
                // whose key is absent keeps whatever Text and Tag it already had.
                if (key.ToUpper().CompareTo("MR") == 0)
                {
                    Dictionary<string, ModalityWindowLevelPresets> modP = this.WLPreset_table[key];
                    foreach (string test in modP.Keys)
                    {
                        if (test.ToUpper().CompareTo("F3") == 0)
                        {
                            this.MRPreset1.Text = modP[test].getButtonLabel();
                            this.MRPreset1.Tag = modP[test];

                        }
                        else
                            if (test.ToUpper().CompareTo("F4") == 0)
                            {
                                this.MRPreset2.Text = modP[test].getButtonLabel();
                                this.MRPreset2.Tag = modP[test];

                            }
                            else
                                if (test.ToUpper().CompareTo("F5") == 0)
                                {
                                    this.MRPreset3.Text = modP[test].getButtonLabel();
                                    this.MRPreset3.Tag = modP[test];
                                }
                                else
                                    if (test.ToUpper().CompareTo("F6") == 0)
                                    {
                                        this.MRPreset4.Text = modP[test].getButtonLabel();
                                        this.MRPreset4.Tag = modP[test];

                                    }
                                    else
                                        if (test.ToUpper().CompareTo("F7") == 0)
                                        {
                                            this.MRPreset5.Text = modP[test].getButtonLabel();
                                            this.MRPreset5.Tag = modP[test];

                                        }
                                        else
                                            if (test.ToUpper().CompareTo("F8") == 0)
                                            {
                                                this.MRPreset6.Text = modP[test].getButtonLabel();
                                                this.MRPreset6.Tag = modP[test];
                                            }
                                            else
                                                if (test.ToUpper().CompareTo("F9") == 0)
                                                {
                                                    // F9 only exists in the MR chain, which is why
                                                    // MRPreset7 has no CT counterpart.
                                                    this.MRPreset7.Text = modP[test].getButtonLabel();
                                                    this.MRPreset7.Tag = modP[test];
                                                }


                    }

                }


            }



        }

        /// <summary>
        /// With turnon true, each MR button is shown only if its Tag holds a preset that reports a
        /// window/level value. With false, all seven are hidden whatever their Tag holds.
        /// </summary>
        private void MRButtons(bool turnon)
        {
            if (turnon)
            {
                if (this.ContainsWL(this.MRPreset1))
                    this.MRPreset1.Visible = true;
                else
                    this.MRPreset1.Visible = false;

                if (this.ContainsWL(this.MRPreset2))
                    this.MRPreset2.Visible = true;
                else
                    this.MRPreset2.Visible = false;

                if (this.ContainsWL(this.MRPreset3))
                    this.MRPreset3.Visible = true;
                else
                    this.MRPreset3.Visible = false;

                if (this.ContainsWL(this.MRPreset4))
                    this.MRPreset4.Visible = true;
                else
                    this.MRPreset4.Visible = false;

                if (this.ContainsWL(this.MRPreset5))
                    this.MRPreset5.Visible = true;
                else
                    this.MRPreset5.Visible = false;

                if (this.ContainsWL(this.MRPreset6))
                    this.MRPreset6.Visible = true;
                else
                    this.MRPreset6.Visible = false;

                if (this.ContainsWL(this.MRPreset7))
                    this.MRPreset7.Visible = true;
                else
                    this.MRPreset7.Visible = false;

            }
            else
            {
                // The off path does not call ContainsWL, so no preset's containsValidWindowLevel
                // flag is touched when the buttons are hidden.
                this.MRPreset1.Visible = false;
                this.MRPreset2.Visible = false;
                this.MRPreset3.Visible = false;
                this.MRPreset4.Visible = false;
                this.MRPreset5.Visible = false;
                this.MRPreset6.Visible = false;
                this.MRPreset7.Visible = false;


            }

        }

        /// <summary>
        /// Chooses which preset group to show from the series modality, compared
        /// case-insensitively. An empty modality, or one that is neither CT nor MR, hides both
        /// groups. For example, "mr" shows only the MR buttons whose presets hold values.
        /// </summary>
        private void UpdateWindowLevelPresets(SeriesNode cNode)
        {
            if (cNode.SeriesModality.Equals(""))
            {
                CTButtons(false);
                MRButtons(false);
            }
            else if (cNode.SeriesModality.ToUpper().CompareTo("CT") == 0)
            {
                CTButtons(true);
                MRButtons(false);

            }
            else if (cNode.SeriesModality.ToUpper().CompareTo("MR") == 0)
            {

                CTButtons(false);
                MRButtons(true);
            }
            else
            {
                CTButtons(false);
                MRButtons(false);

            }
            // Refreshed after the visibility changes so the window/level button redraws with the
            // new set of preset items.
            this.WindowLevelButton.Refresh();

        }

        /// <summary>
        /// Reports whether a button carries a preset with a window/level value. A button with no
        /// Tag gives false.
        /// </summary>
        private bool ContainsWL(ButtonItem btn)
        {
            bool rval = false;

            if (btn.Tag == null)
                rval = false;
            else
            {
                ModalityWindowLevelPresets presets = (ModalityWindowLevelPresets)btn.Tag;
                // When the preset holds a value, this sets its containsValidWindowLevel flag to
                // true. Nothing here ever sets it back to false, so the flag only records that a
                // value was found at least once.
                if (presets.ContainsWLValue())
                {
                    presets.containsValidWindowLevel = true;
                    rval = true;
                }
            }
            return rval;
        }

        /// <summary>
        /// Mirrors MRButtons for the six CT buttons: with turnon true, each button's visibility
        /// follows ContainsWL, and with false all six are hidden.
        /// </summary>
        private void CTButtons(bool turnon)
        {
            if (turnon)
            {
                if (this.ContainsWL(this.CTPreset1))
                    this.CTPreset1.Visible = true;
                else
                    this.CTPreset1.Visible = false;

                if (this.ContainsWL(this.CTPreset2))
                    this.CTPreset2.Visible = true;
                else
                    this.CTPreset2.Visible = false;

                if (this.ContainsWL(this.CTPreset3))
                    this.CTPreset3.Visible = true;
                else
                    this.CTPreset3.Visible = false;

                if (this.ContainsWL(this.CTPreset4))
                    this.CTPreset4.Visible = true;
                else
                    this.CTPreset4.Visible = false;

                if (this.ContainsWL(this.CTPreset5))
                    this.CTPreset5.Visible = true;
                else
                    this.CTPreset5.Visible = false;

                if (this.ContainsWL(this.CTPreset6))
                    this.CTPreset6.Visible = true;
                else
                    this.CTPreset6.Visible = false;

            }
            else
            {
                this.CTPreset1.Visible = false;
                this.CTPreset2.Visible = false;
                this.CTPreset3.Visible = false;
                this.CTPreset4.Visible = false;
                this.CTPreset5.Visible = false;
                this.CTPreset6.Visible = false;

            }
        }
        #endregion

        //drag drop
        #region Drag and Drop Edit

        /// <summary>
        /// Takes a set of coordinates and uses the 
        /// viewing screen to figure out which series node to display next.
        /// </summary>
        private void FindAndDisplayDroppedSeries(SeriesNode node, int x, int y)
        {
            // Maps the drop point to the index of the viewer image under it. A negative index
            // means the drop landed outside any image, and then nothing changes.
            int imagenum = this.dicomViewer1.ImageIndex(new Point(x, y));
            if (imagenum >= 0)
            {
                // Each viewer image is a DCSDicomImage whose SeriesTag points back to the series
                // that owns it, so the cell under the pointer resolves to a series node.
                SeriesNode currSeries = ((DCSDicomImage)this.dicomViewer1.Images[imagenum]).SeriesTag;
                if (currSeries == node)	//dropping series on that series
                {
                    return;
                }
                // A dropped series that is already shown elsewhere is not swapped. The layout is
                // only rebuilt from the current order.
                if (node.IsVisible)
                {
                    this.UpdateSeriesDisplays(false);
                    return;
                }

                // SortPosition turns a series index into its position in the draw order. Swapping
                // the two positions puts the dropped series into the cell under the pointer.
                // Example: with order [3,0,1,2], currDrawPos 0 and dropPos 2, the order becomes
                // [1,0,3,2].
                int currDrawPos = this.theScreenMap.SortPosition(currSeries.SeriesIndex);
                int dropPos = this.theScreenMap.SortPosition(node.SeriesIndex);

                //update the ordering of the first visible series, which will discard it, so
                //we  can replace it with the dropped series
                currSeries.IsVisible = false;
                // The three-step exchange keeps every series index in SortIndexCollection exactly
                // once, so only the two swapped cells change content.
                int temp1 = theScreenMap.SortIndexCollection[currDrawPos];
                theScreenMap.SortIndexCollection[currDrawPos] = theScreenMap.SortIndexCollection[dropPos];
                theScreenMap.SortIndexCollection[dropPos] = temp1;

                //update the new series and all the visible series
                UpdateSeriesDisplays(false);
                // Called after the layout rebuild so that the preset buttons match the modality of
                // the series that was just brought in.
                UpdateWindowLevelPresets(node);
            }
        }


        /// <summary>
        /// Uses the viewing screen to figure out which series node to display next.
        /// </summary>
        private void FindAndDisplayNextSeries()
        {
            // Uses the last stored pointer position, _currpoint, instead of a parameter, so it
            // acts on whichever cell the pointer was last over.
            int imagenum = dicomViewer1.ImageIndex(_currpoint);
            SeriesNode nextnode = null;
            if (imagenum >= 0)	//sees a series
            {
                SeriesNode currSeries = ((DCSDicomImage)this.dicomViewer1.Images[imagenum]).SeriesTag;

                int currDrawPos = this.theScreenMap.SortPosition(currSeries.SeriesIndex);
                // Stays -1 unless a hidden series is found. In that case the check below skips the
                // swap and the display is left unchanged.
                int nextDrawPos = -1;

                // Asks theScreenMap for successive indices at most once per series and takes the
                // first series that is not currently visible. If every series is visible, the loop
                // ends with no choice made.
                for (int i = 0; i < this._seriesCollection.Count; i++)
                {
                    nextnode = this._seriesCollection[this.theScreenMap.NextIndex()];

                    if (!nextnode.IsVisible)
                    {
                        nextDrawPos = this.theScreenMap.SortPosition(nextnode.SeriesIndex);
                        // Records the chosen series' current image in _currindex before the swap
                        // happens.
                        this._currindex = nextnode.CurrentImage;
                        break;
                    }
                }
                if (currDrawPos >= 0 && nextDrawPos >= 0)
                {
                    //update the ordering of the first visible series, 
                    //which will discard it, so we can dump the new one in..
                    //the series itself will sort out its image positioning
                    currSeries.IsVisible = false;

                    //update the draw order positions
                    int temp1 = theScreenMap.SortIndexCollection[currDrawPos];
                    // Swaps the chosen hidden series into the draw position of the series under
                    // the pointer. The replaced series moves to the position the new one had.
                    theScreenMap.SortIndexCollection[currDrawPos] = theScreenMap.SortIndexCollection[nextDrawPos];
                    theScreenMap.SortIndexCollection[nextDrawPos] = temp1;

                    //update the new series and all the visible series
                    UpdateSeriesDisplays(false);

                    // Sets the preset buttons from the newly shown series, not from the one it
                    // replaced.
                    UpdateWindowLevelPresets(nextnode);
                }
            }
        }

        /// <summary>
        /// Uses the viewing screen to figure out which series node to display next.
        /// </summary>
        private void FindAndDisplayPrevSeries()
        {
            // Same procedure as FindAndDisplayNextSeries, except that candidates come from
            // PrevIndex, so the hidden series found is the one before, not after, in the screen
            // map's cycle.
            int imagenum = dicomViewer1.ImageIndex(_currpoint);
            SeriesNode nextnode = null;
            if (imagenum >= 0)	//sees a series
            {
                SeriesNode currSeries = ((DCSDicomImage)this.dicomViewer1.Images[imagenum]).SeriesTag;

                int currDrawPos = this.theScreenMap.SortPosition(currSeries.SeriesIndex);
                int nextDrawPos = -1;

                // The loop counts down only to bound the number of tries to the series count. The
                // order of candidates comes from PrevIndex, not from i.
                for (int i = this._seriesCollection.Count - 1; i >= 0; i--)
                {
                    nextnode = this._seriesCollection[this.theScreenMap.PrevIndex()];

                    if (!nextnode.IsVisible)
                    {
                        nextDrawPos = this.theScreenMap.SortPosition(nextnode.SeriesIndex);
                        this._currindex = nextnode.CurrentImage;
                        break;
                    }
                }
                if (currDrawPos >= 0 && nextDrawPos >= 0)
                {
                    //update the ordering of the first visible series, 
                    //which will discard it, so we can dump the new one in..
                    //the series itself will sort out its image positioning
                    currSeries.IsVisible = false;

                    //update the draw order positions
                    int temp1 = theScreenMap.SortIndexCollection[currDrawPos];
                    // Exchanges the draw positions of the series under the pointer and the chosen
                    // hidden series, as in the forward case.
                    theScreenMap.SortIndexCollection[currDrawPos] = theScreenMap.SortIndexCollection[nextDrawPos];
                    theScreenMap.SortIndexCollection[nextDrawPos] = temp1;

                    //update the new series and all the visible series
                    UpdateSeriesDisplays(false);
                    UpdateWindowLevelPresets(nextnode);
                }
            }
        }
        #endregion

        /// <summary>
        /// rescales the series buket rectangles (in the current grid layout) 
        /// to new grid layout and updates all the 
        /// layout coordinates in the DicomImages.
        /// </summary>
        private void RescaleUpdateSeriesDisplaysEx()
        {
            // A zero-sized rectangle, used below to collapse the area of any viewer image that no
            // placed series claims.
            RectangleF emptyrect = new RectangleF(0, 0, 0, 0);

            // Collects the viewer image indices that the placed series report as laid out. Every
            // other image is later given the empty area.
            Set<Int32> seenimages = new Set<Int32>(); //the known images

            // Each grid cell is a fraction of the unit square. Example: 2 rows and 3 columns give
            // rowvel 0.5 and colvel about 0.333.
            float rowvel = (1.0f / theScreenMap.SeriesRows);
            float colvel = (1.0f / theScreenMap.SeriesCols);

            Int32 seriesnum = 0;
            Int32 imagenum = 0;

            //any seen image not in this set will have a null area rectangle
            using (IEnumerator<SeriesNode> ie = this._seriesCollection.GetEnumerator())
            {
                // Every series starts hidden, so only those placed in a cell below end up with
                // IsVisible true.
                while (ie.MoveNext())
                {
                    ie.Current.IsVisible = false;
                }
            }

            for (int currRowNum = 0; currRowNum < theScreenMap.SeriesRows; currRowNum++)
            {
                for (int currColNum = 0; currColNum < theScreenMap.SeriesCols; currColNum++)
                {
                    // Cells are filled in row-major order, taking series from SortIndexCollection
                    // in draw order, so draw position n lands in cell n.
                    SeriesNode curnode = this._seriesCollection[this.theScreenMap.SortIndexCollection[seriesnum]];
                    imagenum = curnode.CurrentImage;

                    // A series is placed only while the cell count is not exceeded and its current
                    // image index is below ImageCount plus SeriesPos.
                    if (seriesnum < (theScreenMap.SeriesRows * theScreenMap.SeriesCols) && imagenum < (curnode.ImageCount + curnode.SeriesPos))
                    {
                        // Example: with 2 rows and 3 columns, row 1 and column 2 give the cell
                        // (0.667, 0.5, 0.333, 0.5).
                        RectangleF r = new RectangleF(currColNum * colvel, currRowNum * rowvel, colvel, rowvel);

                        //Info to passs too calculate image rectangle
                        curnode.SeriesRect = r;
                        curnode.IsVisible = true;
                        // This overload takes only the node, which already holds the SeriesRect
                        // set just above. The result is the set of viewer image indices used for
                        // the series.
                        Set<Int32> seriesimages = UpdateImagesInSeries(curnode);
                        //undo all the spatial transformations-- scrolling, rotating, zooming
                        RecenterSeries(curnode);
                        if (seriesimages.Count > 0)
                        {
                            seenimages.AddMany(seriesimages);
                        }
                    }
                    // Stops filling the current row once seriesnum reaches the last series. The
                    // outer loop has no such check and moves to the next row.
                    if (seriesnum >= (this._seriesCollection.Count - 1)) //cant find a series to show...
                    {
                        break;
                    }
                    seriesnum++;

                }
            }

            // Any image not claimed by a visible series gets the empty area, so images of hidden
            // series take up no space in the viewer.
            for (int i = 0; i < dicomViewer1.Images.Count; i++)
            {
                if (!seenimages.Contains(i))
                {
                    dicomViewer1.Images[i].Area = emptyrect;
                }
            }
        }

        /// <summary>
        /// rescales the series buket rectangles (in the current grid layout) 
        /// to new grid layout and updates all the 
        /// layout coordinates in the DicomImages.
        /// </summary>
        private void UpdateSeriesDisplays(bool bSeriesLayoutChanged)
        {
            // Zero-sized rectangle given to every image that no placed series claims. Those images
            // are also given StretchMode None.
            RectangleF emptyrect = new RectangleF(0, 0, 0, 0);

            try
            {
                Set<Int32> seenimages = new Set<Int32>(); //the known images

                // Cell sizes are fractions of the unit square. Example: 3 rows and 2 columns give
                // rowvel about 0.333 and colvel 0.5.
                float rowvel = (1.0f / theScreenMap.SeriesRows);
                float colvel = (1.0f / theScreenMap.SeriesCols);

                Int32 seriesnum = 0;
                Int32 imagenum = 0;

                //any seen image not in this set will have a null area rectangle
                using (IEnumerator<SeriesNode> ie = this._seriesCollection.GetEnumerator())
                {
                    // All series are marked hidden first. Visibility is then set again only for
                    // the series placed below, which keeps IsVisible in step with the grid.
                    while (ie.MoveNext())
                    {
                        ie.Current.IsVisible = false;
                    }
                }

                // The outer loop also stops once every series has been considered, so rows are not
                // visited when no series is left to place.
                for (int currRowNum = 0; currRowNum < theScreenMap.SeriesRows && seriesnum < this._seriesCollection.Count; currRowNum++)
                {
                    for (int currColNum = 0; currColNum < theScreenMap.SeriesCols; currColNum++)
                    {
                        // Series are taken in draw order and cells are filled left to right, then
                        // top to bottom. Draw position 0 is always the top-left cell.
                        SeriesNode curnode = this._seriesCollection[this.theScreenMap.SortIndexCollection[seriesnum]];
                        imagenum = curnode.CurrentImage;

                        // The series is skipped, and its cell left empty, when the grid is full or
                        // when its current image index is not below ImageCount plus SeriesPos.
                        if (seriesnum < (theScreenMap.SeriesRows * theScreenMap.SeriesCols) && imagenum < (curnode.ImageCount + curnode.SeriesPos))
                        {
                            RectangleF r = new RectangleF(currColNum * colvel, currRowNum * rowvel, colvel, rowvel);

                            //Info to passs too calculate image rectangle
                            curnode.SeriesRect = r;
                            curnode.IsVisible = true;
                            // Lays out the series' own sub-grid of ImageRows by ImageCols inside
                            // the cell r, starting at its current image and shifted by
                            // DisplayOffset. It returns the viewer indices it placed.
                            Set<Int32> seriesimages = UpdateImagesInSeries(r, curnode.ImageRows, curnode.ImageCols, imagenum, curnode.ImageCount, curnode.DisplayOffset);
                            //undo all the spatial transformations-- scrolling, rotating, zooming
                            UndoSpatialTransformations(curnode.CurrentImage);
                            RecenterSeries(curnode);
                            if (seriesimages.Count > 0)
                            {
                                seenimages.AddMany(seriesimages);
                            }
                        }
                        // Once the last series has been placed, no later cell is filled: the
                        // current row and the rows below stay empty.
                        if (++seriesnum >= this._seriesCollection.Count) //cant find a series to show...
                        {
                            break;
                        }

                    }
                }

                // Final pass over every viewer image: unclaimed images are collapsed and claimed
                // images take their view settings from their owning series.
                for (int i = 0; i < dicomViewer1.Images.Count; i++)
                {
                    if (!seenimages.Contains(i))
                    {
                        dicomViewer1.Images[i].Area = emptyrect;
                        dicomViewer1.Images[i].StretchMode = StretchModes.None;

                    }
                    else
                    {
                        // Scroll, zoom, rotation and flip are kept per series, so all images in
                        // one series share the same view after each relayout.
                        dicomViewer1.Images[i].Scroll = ((DCSDicomImage)dicomViewer1.Images[i]).SeriesTag.SeriesScroll;
                        dicomViewer1.Images[i].Zoom = ((DCSDicomImage)dicomViewer1.Images[i]).SeriesTag.SeriesZoom;
                        dicomViewer1.Images[i].RotateState = ((DCSDicomImage)dicomViewer1.Images[i]).SeriesTag.SeriesRotationState;
                        dicomViewer1.Images[i].FlipState = ((DCSDicomImage)dicomViewer1.Images[i]).SeriesTag.SeriesFlipState;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }




        #region Labels


        /// <summary>
        /// Creates a plain text label on the image with aspect scaling, font scaling, AutoSize and
        /// a Shadow value of 255, and returns it for the caller to position and fill.
        /// </summary>
        private DicomLabel AddNewTextLabel(DicomImage img)
        {
            DicomLabel l = img.Labels.AddNew();
            l.LabelType = LabelType.Text;
            l.ScaleMode = ScaleMode.Aspect;
            l.ScaleFontSize = true;
            // Both branches set FontIndex to 3, so the label font index is 3 whether or not
            // _labelFont is set.
            if (_labelFont != null)
            {
                l.FontIndex = 3;
            }
            else l.FontIndex = 3;
            l.AutoSize = true;
            l.Shadow = 255;
            return l;
        }

        /// <summary>
        /// Same settings as AddNewTextLabel, with the FormattedText label type.
        /// BuildMinimalImagelabels uses it for the window/level line.
        /// </summary>
        private DicomLabel AddNewFormattedLabel(DicomImage img)
        {
            DicomLabel l = img.Labels.AddNew();
            l.LabelType = LabelType.FormattedText;
            l.ScaleMode = ScaleMode.Aspect;
            l.ScaleFontSize = true;
            if (_labelFont != null)
            {
                l.FontIndex = 3;
            }
            else l.FontIndex = 3;
            l.AutoSize = true;
            l.Shadow = 255;
            return l;
        }

        /// <summary>
        /// Same settings as the other creators, with the Anatomic label type. It is also the
        /// starting point for the rulers and the selection label, which change LabelType
        /// afterwards.
        /// </summary>
        private DicomLabel AddNewAnatomicLabel(DicomImage img)
        {
            DicomLabel l = img.Labels.AddNew();
            l.LabelType = LabelType.Anatomic;
            l.ScaleMode = ScaleMode.Aspect;
            l.ScaleFontSize = true;
            if (_labelFont != null)
            {
                l.FontIndex = 3;
            }
            else l.FontIndex = 3;
            l.AutoSize = true;
            l.Shadow = 255;
            return l;
        }
        /// <summary>
        /// Makes an anatomic label and turns it into an AnatomicRuler. The flag picks one of two
        /// fixed areas in image-relative coordinates.
        /// </summary>
        private void AddRuler(DCSDicomImage img, Boolean isHoriz)
        {
            DicomLabel l = AddNewAnatomicLabel(img);
            l.LabelType = LabelType.AnatomicRuler;
            l.ScaleMode = ScaleMode.Aspect;
            l.StringFormat.Alignment = StringAlignment.Center;
            l.StringFormat.LineAlignment = StringAlignment.Far;
            if (isHoriz)
            {
                // The width is negative, so the stored extent runs back from 0.95 toward 0.92.
                // Vertically it spans 0.25 to 0.75 of the image.
                l.Area = new RectangleF(0.95f, 0.25f, -0.03f, 0.5f);
            }
            else
            {
                // Here the height is negative, so the extent runs from 0.96 back toward 0.93.
                // Horizontally it spans 0.25 to 0.75 of the image.
                l.Area = new RectangleF(0.25f, 0.96f, 0.5f, -0.03f);
            }
            l.AutoSize = true;
            l.Shadow = 255;
            return;
        }
        /// <summary>
        /// Adds an anatomic label whose text names the given edge and places it inside that edge,
        /// centred along the other axis. For example, LEFT covers 0.4 to 0.6 vertically. An edge
        /// value outside the four cases adds a label with no text or area set here.
        /// </summary>
        private void PlaceAnatomicalLabel(DCSDicomImage img, ScreenEdge edge)
        {
            DicomLabel l = AddNewAnatomicLabel(img);
            switch (edge)
            {
            case ScreenEdge.LEFT:
                l.Text = "LEFT";
                l.StringFormat.Alignment = StringAlignment.Near;
                l.StringFormat.LineAlignment = StringAlignment.Center;
                l.Area = new RectangleF(0.01f, 0.4f, .4f, 0.2f);
                break;
            case ScreenEdge.RIGHT:
                l.Text = "RIGHT";
                l.StringFormat.Alignment = StringAlignment.Far;
                l.StringFormat.LineAlignment = StringAlignment.Center;
                // 0.595 plus 0.4 ends at 0.995, so the right label sits just inside the right
                // edge, like the left one at 0.01.
                l.Area = new RectangleF(.595f, 0.4f, .4f, 0.2f);
                break;
            case ScreenEdge.TOP:
                l.Text = "TOP";
                l.StringFormat.Alignment = StringAlignment.Center;
                l.StringFormat.LineAlignment = StringAlignment.Near;
                l.Area = new RectangleF(0.4f, 0.01f, 0.2f, .4f);
                break;
            case ScreenEdge.BOTTOM:
                l.Text = "BOTTOM";
                l.StringFormat.Alignment = StringAlignment.Center;
                l.StringFormat.LineAlignment = StringAlignment.Far;
                // 0.59 plus 0.4 ends at 0.99, mirroring the top label's 0.01 offset from the top
                // edge.
                l.Area = new RectangleF(0.4f, .59f, 0.2f, 0.4f);
                break;
            }
        }
        /// <summary>
        /// Builds a rows-by-columns display string from the image header. MR and CT are handled
        /// differently, and every other SOP class gives an empty string.
        /// </summary>
        private String GetModalityRowColDisplay(DCSDicomImage img)
        {
            String rc = "";
            if (img.DataSet.SOPClass == DicomUIDs.SOPClasses.MR)
            {
                // For MR the value is an array of four UInt16. The second tag's text decides which
                // pair is shown: ROW uses elements 1 and 2, COL uses elements 0 and 3. Any other
                // text leaves the result empty.
                if (img[0x0018, 0x1310].Exists)
                {
                    if (!(img[0x0018, 0x1310].IsNull))
                    {
                        UInt16[] mrft = (UInt16[])img[0x0018, 0x1310].Value;
                        if (img[0x0018, 0x1312].Exists && !(img[0x0018, 0x1312].IsNull))
                        {
                            if (img[0x0018, 0x1312].Value.ToString().CompareTo("ROW") == 0)
                            {
                                // Example: an array {0, 256, 192, 0} with ROW gives "256 x 192".
                                rc = mrft[1].ToString() + " x " + mrft[2].ToString();
                            }
                            else if (img[0x0018, 0x1312].Value.ToString().CompareTo("COL") == 0)
                            {
                                rc = mrft[0].ToString() + " x " + mrft[3].ToString();
                            }
                        }
                        else
                        {
                            // Without the selector tag, the ROW pairing of elements 1 and 2 is
                            // used.
                            rc = mrft[1].ToString() + " x " + mrft[2].ToString();
                        }
                    }
                }
            }
            else if (img.DataSet.SOPClass == DicomUIDs.SOPClasses.CT)
            {
                // For CT the two values are read directly and joined with " x ". The Exists checks
                // used on the MR path are not made here.
                rc = img[0x0028, 0x0010].Value.ToString() + " x " + img[0x0028, 0x0011].Value.ToString();
            }
            return rc;
        }



        /// <summary>
        /// Rebuilds the image's window/level table and returns the number of entries added. Every
        /// path that completes adds at least one.
        /// </summary>
        private int ParseWindowLevel(DCSDicomImage img)
        {
            int count = 0;
            // Cleared first, so repeated calls replace the table instead of adding to it.
            img.WindowLevelTable.Clear();
            // Values are read from the image only for monochrome images that have both tags set.
            // When either tag is absent or the image is not monochrome, one entry from the
            // current Width and Level is used instead.
            if (img[0x0028, 0x1050].ExistsWithValue && img[0x0028, 0x1051].ExistsWithValue && img[0x0028, 0x0004].ToString().Contains("MONOCHROME"))
            {
                // With several values, the tag read as Levels and the tag read as Widths are
                // paired by index. VM gives the count. Example: Levels {"40","400"} and Widths
                // {"400","1500"} give two entries, and the image starts at width 400, level 40.
                if (img[0x0028, 0x1050].IsMultiple)
                {
                    int vol = img[0x0028, 0x1050].VM;
                    string[] Levels = (string[])img[0x0028, 0x1050].Value;
                    string[] Widths = (string[])img[0x0028, 0x1051].Value;
                    for (int j = 0; j < vol; j++)
                    {
                        float width = Convert.ToSingle(Widths[j]);
                        float level = Convert.ToSingle(Levels[j]);
                        // The WindowLevel constructor takes width first, then level, which is why
                        // the pairs are read in that order here and in the single-value case.
                        WindowLevel wl = new WindowLevel(width, level);
                        img.WindowLevelTable.Add(wl);
                        count++;
                    }

                    //doing this here to set the image to the first WL value
                    img.Level = img.WindowLevelTable[0].Level;
                    img.Width = img.WindowLevelTable[0].Width;
                }
                else
                {
                    img.WindowLevelTable.Add(new WindowLevel(Convert.ToSingle(img[0x0028, 0x1051].ToString()), Convert.ToSingle(img[0x0028, 0x1050].ToString())));
                    count++;
                }
            }
            else
            {
                // Falls back to the image's current Width and Level, so the table always has a
                // first entry for the label logic to use.
                WindowLevel wl = new WindowLevel(img.Width, img.Level);
                img.WindowLevelTable.Add(wl);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Parses the dicom image for a Softcopy VOI Lut Sequence.
        /// </summary>
        /// <param name="img"></param>
        /// <returns>int value describing how many Lutz were found</returns>
        private int ParseVOILutSequence(DCSDicomImage img)
        {
            int count = 0;
            DicomDataSet ds = img.DataSet;
            if (ds[0x0028, 0x3010].ExistsWithValue)
            {
                DicomDataSetCollection dsc = (DicomDataSetCollection)ds[0x0028, 0x3010].Value;
                for (int i = 0; i < dsc.Count; i++)
                {
                    DicomDataSet lut = dsc[i];
                    if (lut[0x0028, 0x3003].ExistsWithValue)
                    {
                        count++;
                        String str = lut[0x0028, 0x3003].ToString();
                        img.VOILutTable.Add(str);
                    }
                    else
                    {
                        //LUT has no explanation, still useful
                        count++;
                        img.VOILutTable.Add("Unexplained LUT");
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Replaces the image's labels with a fixed overlay: two rulers, four edge labels, a
        /// selection marker and one window/level text line. Exceptions are shown in a message box
        /// and not passed to the caller.
        /// </summary>
        private void BuildMinimalImagelabels(DCSDicomImage img)
        {
            try
            {
                // Clearing first keeps labels from piling up when the overlay is rebuilt for the
                // same image.
                img.Labels.Clear();

                AddRuler(img, true);
                AddRuler(img, false);
                PlaceAnatomicalLabel(img, ScreenEdge.LEFT);
                PlaceAnatomicalLabel(img, ScreenEdge.RIGHT);
                PlaceAnatomicalLabel(img, ScreenEdge.TOP);
                PlaceAnatomicalLabel(img, ScreenEdge.BOTTOM);

                // A small box in the bottom-right corner, stored as the image's SelectionLabel.
                DicomLabel L = AddNewAnatomicLabel(img);
                L.LabelType = LabelType.Selection;
                L.Area = new RectangleF(0.975f, 0.95f, 0.02f, 0.03f);
                img.SelectionLabel = L;


                //add a new formatted text label...
                DicomLabel l = AddNewFormattedLabel(img);
                l.Text = "";
                // When the image carries a VOI LUT sequence, the text line first names the first
                // LUT. "1 of N" is added only when there is more than one, for example "1 of 3:
                // ..." for three LUTs.
                if (img.DataSet[0x0028, 0x3010].ExistsWithValue)
                {
                    int luts = ParseVOILutSequence(img);
                    if (luts > 1)
                    {
                        l.Text = String.Format("1 of {1}: {0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]", img.VOILutTable[0], luts);
                    }
                    else
                    {
                        l.Text = String.Format("{0}  W: [WidthMultiplier/N02] L: [LevelShift/N02]", img.VOILutTable[0]);
                    }
                    if (img.DataSet[0x0028, 0x0101].ExistsWithValue)
                    {
                        // The level shift range is half of 2 raised to the stored bits. Example:
                        // 12 bits give 4096 / 2 = 2048. Without that tag, 128 is used.
                        double bitsstored = Convert.ToDouble(img.DataSet[0x0028, 0x0101].Value.ToString());
                        img.LevelShiftRange = (float)(Math.Pow(2, bitsstored) / 2);
                    }
                    else
                    {
                        img.LevelShiftRange = 128;
                    }

                    // Window/level values are parsed even when a LUT is present, so that the
                    // window/level table is filled if the default mode below switches to it.
                    int wls = ParseWindowLevel(img);


                    // When DicomImage.DefaultVoiLUT is 0, the LUT text is replaced with the
                    // window/level text, the first window/level entry is marked in use, and the
                    // image's VoiLUT is set to 0.
                    if (DicomImage.DefaultVoiLUT == 0)
                    {
                        if (wls > 1)
                        {
                            l.Text = String.Format("1 of {0}:  W: [Width] L: [Level]", wls);
                        }
                        else
                            l.Text = "W: [Width] L: [Level]";


                        img.WindowLevelInUse = 1;   //the default
                        img.VoiLUT = 0;

                    }
                }
                else   //not a softcopy VOI image, but is there a window/level on the image?
                {
                    // Images without the LUT sequence always show window/level text, with "1 of N"
                    // when the header gave more than one pair.
                    int wls = ParseWindowLevel(img);
                    if (wls > 1)
                    {
                        l.Text = String.Format("1 of {0}:  W: [Width] L: [Level]", wls);
                    }
                    else
                        l.Text = "W: [Width] L: [Level]";
                    img.WindowLevelInUse = 1;   //the default
                }
                // The text line sits in the lower-left, from 0.02 to 0.62 across and 0.9 to 1.0
                // down, aligned near and far so the text hugs the bottom-left corner.
                l.Area = new RectangleF(0.02f, 0.9f, .6f, 0.1f);
                l.StringFormat.Alignment = StringAlignment.Near;
                l.StringFormat.LineAlignment = StringAlignment.Far;
                // Stored on the image so later code can reach the window/level line directly and
                // not search the label collection.
                img.WindowLevelLabel = l;



            }
            catch (Exception e)
            {
                MessageBoxEx.Show(String.Format("Build Labels Exception: {0}", e.Message), "Error");
            }
        }

        #endregion

    }
}
