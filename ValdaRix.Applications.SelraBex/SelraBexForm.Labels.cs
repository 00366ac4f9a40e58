/*
 * Builds the overlay text labels drawn on each image in the viewer. Each label's content comes
 * from whichever DICOM attributes are present in the image's data set. BuildImageLabels clears an
 * image's labels and adds them again: edge rulers and anatomical markers, then acquisition
 * parameters at bottom left, study, series and slice-position data at top left, field of view at
 * bottom right, and patient and institution data at top right. After those it adds a selection
 * marker and a window/level or VOI LUT label, and markup decoded from the data set when that
 * option is checked. SetInterSliceGap stores a per-series slice gap that the slice-thickness line
 * reads, so BuildImagelabelsInSeries computes it before rebuilding every image in the series.
 */
using System;
using System.Drawing;
using ValdaRix.Dicom.Dictionary;
using DevComponents.DotNetBar;
using DicomObjects;
using DicomObjects.Enums;
using Media3D = System.Windows.Media.Media3D;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        /// <summary>
        /// Rebuilds every label on one image from its data set and viewing state, then sets the
        /// image's SelectionLabel and WindowLevelLabel and sets up window/level or VOI LUT use.
        /// Most label text holds bracketed tag and format tokens rather than values. This method
        /// only checks that each attribute exists, so a line appears only when its attribute has a
        /// value.
        /// </summary>
        private void BuildImageLabels(DCSDicomImage img)
        {
            // Any exception here ends the whole build with a message box. Labels added before the
            // failure stay on the image.
            try
            {
                // Clearing first keeps repeated builds from stacking duplicate labels. Callers
                // that keep extra labels in LabelTable add them back after this method returns.
                img.Labels.Clear();

                // Unswapped labels
                AddRuler(img, true);
                AddRuler(img, false);
                PlaceAnatomicalLabel(img, ScreenEdge.LEFT);
                PlaceAnatomicalLabel(img, ScreenEdge.RIGHT);
                PlaceAnatomicalLabel(img, ScreenEdge.TOP);
                PlaceAnatomicalLabel(img, ScreenEdge.BOTTOM);

                // Create bottom-left label with acquisition data.

                var mmlabel = AddNewFormattedLabel(img);

                // Each of the following lines is added only when its attribute has a value. An
                // image with none of them gets an empty acquisition label, which is still placed.
                mmlabel.Text = "";

                if (img.DataSet[Keyword.KVP].ExistsWithValue)
                    mmlabel.Text += "[(0018,0060)/N01] kV\r\n";

                if (img.DataSet[Keyword.XRayTubeCurrent].ExistsWithValue)
                {
                    // The tube current is read from (0018,1151) as a string and converted to a
                    // float, so it is shown with one decimal, for example 200 becomes "200.0 mA".
                    var mAs = Convert.ToSingle(MasterDicomDictionary.GetAttrAsString(img[0x0018, 0x1151]));
                    mmlabel.Text += $"{mAs.ToString("N01")} mA\r\n";
                }

                if (img.DataSet[Keyword.EchoTrainLength].ExistsWithValue)
                    mmlabel.Text += "ETL:  [(0018,0091)/N01]\r\n";
                if (img.DataSet[Keyword.RepetitionTime].ExistsWithValue)
                    mmlabel.Text += "TR:  [(0018,0080)/N01]\r\n";
                if (img.DataSet[Keyword.EchoTime].ExistsWithValue)
                    mmlabel.Text += "TE:  [(0018,0081)/N01]\r\n";
                if (img.DataSet[Keyword.SliceThickness].ExistsWithValue)
                {
                    // The interslice gap was stored on the image's SeriesTag by SetInterSliceGap.
                    // NaN there means no usable gap, and only the thickness is shown.
                    var s = img.SeriesTag;
                    if (float.IsNaN(s.interslice_gap))
                    {
                        mmlabel.Text += "[(0018,0050)/N01]thk\r\n";
                    }
                    else
                    {
                        // With a 5 mm thickness and a 2 mm gap, this gives "5.0thk/2.0sp".
                        mmlabel.Text += $"[(0018,0050)/N01]thk/{s.interslice_gap.ToString("N01")}sp\r\n";
                    }
                }

                if (img.DataSet[Keyword.GantryDetectorTilt].ExistsWithValue)
                {
                    // The tilt is converted from the stored value and shown with one decimal, for
                    // example "Tilt: 15.0".
                    var tilt = Convert.ToDouble(img.DataSet[Keyword.GantryDetectorTilt].Value);
                    mmlabel.Text += $"Tilt: {tilt.ToString("N01")}\r\n";
                }

                if (img.DataSet[Keyword.ExposureTime].ExistsWithValue)
                {
                    // Display exposure time
                    var acqTime = Convert.ToSingle(img.DataSet[Keyword.ExposureTime].Value);
                    // Exposure time is held in milliseconds, so dividing by 1000 gives seconds.
                    // For example, 500 becomes "0.5 s".
                    acqTime = acqTime / 1000;
                    mmlabel.Text += $"{acqTime.ToString("N01")} s\r\n";
                }

                if (img.DataSet[Keyword.TableSpeed].ExistsWithValue)
                {
                    mmlabel.Text += "TS: [(0018,9309)/N02]\r\n";
                }

                if (img.DataSet[Keyword.SpiralPitchFactor].ExistsWithValue)
                {
                    mmlabel.Text += "SPR: [(0018,9311)/N02]\r\n";
                }

                // The acquisition block sits in the lower-left region of the image, in fractions
                // of its size. Far line alignment pushes the text down toward the bottom of that
                // region.
                mmlabel.Area = new RectangleF(0.01f, 0.60f, 0.40f, 0.29f);
                mmlabel.StringFormat.Alignment = StringAlignment.Near;
                mmlabel.StringFormat.LineAlignment = StringAlignment.Far;


                // The top-left block gathers scanner, study, series, frame and slice-position
                // lines.
                var fontlabel = AddNewFormattedLabel(img);

                fontlabel.Area = new RectangleF(0.01f, 0.02f, 0.50f, 0.50f);
                fontlabel.StringFormat.Alignment = StringAlignment.Near;
                fontlabel.StringFormat.LineAlignment = StringAlignment.Near;

                fontlabel.Text = "";

                // For MR images the first line is the field strength followed by the station name.
                // If the field strength is missing, the station name is read but nothing is
                // written.
                if (img.DataSet.SOPClass == DicomUIDs.SOPClasses.MR)
                {
                    var mr = "";
                    if (img.DataSet[Keyword.StationName].ExistsWithValue)
                        mr = (string)img.DataSet[Keyword.StationName].Value;
                    if (img.DataSet[Keyword.MagneticFieldStrength].ExistsWithValue)
                    {
                        // Values above 1.5 go through a manufacturer and model check. For that one
                        // pair, the stored value is divided by 10000, so 15000 becomes 1.50 and
                        // shows as "1.5T". Values at or below 1.5 are only rounded to two places.
                        var lbl = Convert.ToDouble(img.DataSet[Keyword.MagneticFieldStrength].Value);
                        if (lbl > 1.5)
                        {
                            if (img.DataSet[Keyword.Manufacturer].ExistsWithValue &&
                                (img.DataSet[Keyword.Manufacturer].Value).ToString()
                                .CompareTo("GE MEDICAL SYSTEMS") == 0 &&
                                img.DataSet[Keyword.ManufacturerModelName].ExistsWithValue &&
                                (img.DataSet[Keyword.ManufacturerModelName].Value).ToString()
                                .CompareTo("GENESIS_SIGNA") == 0)
                            {
                                lbl = lbl / 10000.0;
                                lbl = Math.Round(lbl, 2, MidpointRounding.AwayFromZero);
                            }
                            // This assignment replaces rather than appends, which works only
                            // because the text was set to empty just above.
                            fontlabel.Text = $"{lbl.ToString("N01")}T {mr}\r\n";
                        }
                        else
                        {
                            lbl = Math.Round(lbl, 2, MidpointRounding.AwayFromZero);
                            fontlabel.Text = $"{lbl.ToString("N01")}T {mr}\r\n";
                        }
                    }
                }
                else
                {
                    if (img.DataSet[Keyword.Manufacturer].ExistsWithValue)
                    {
                        // For images other than MR, the first line comes from tag (0008,1090) and
                        // is added only when Manufacturer has a value.
                        fontlabel.Text += "[(0008,1090)]\r\n";
                    }
                }

                if (img.DataSet[Keyword.StudyID].ExistsWithValue)
                    fontlabel.Text += "Ex: [(0020,0010)]\r\n";

                // An applied presentation state adds a GSPS marker. When more than one exists, the
                // marker shows a one-based position. For example, a CurrentPresentationState of 1
                // with 3 states gives "(2 of 3)".
                if (img.DataSet.SeriesDescription != "")
                {
                    if (img.PresentationStateApplied != null)
                    {
                        if (img.GSPresentationStates.Count > 1)
                            fontlabel.Text += $"**GSPS ({img.CurrentPresentationState + 1} of {img.GSPresentationStates.Count})**\r\n";
                        else
                            fontlabel.Text += "GSPS\r\n";
                        fontlabel.Text += "[SeriesDescription]\r\n";
                    }
                    else
                    {
                        fontlabel.Text += "[SeriesDescription]\r\n";
                    }
                }
                else
                {
                    // When the series has no description, a GSPS prefix is still shown if a
                    // presentation state is applied.
                    if (img.PresentationStateApplied != null)
                        fontlabel.Text += "GSPS: [SeriesDescription]\r\n";
                }

                if (img.DataSet[Keyword.ContrastBolusAgent].ExistsWithValue)
                    fontlabel.Text += "C:[(0018,0010)]\r\n";

                if (img.DataSet[Keyword.SeriesNumber].ExistsWithValue)
                    fontlabel.Text += $"Se: [(0020,0011)]/{_seriesCollection.Count}\r\n";

                if (img.DataSet[Keyword.InstanceNumber].ExistsWithValue)
                    fontlabel.Text += $"Im: [(0020,0013)] ({img.SeriesTag.SortMethod.ToString()})\r\n";

                // Secondary-capture images skip the slice-position, laterality and
                // patient-position lines.
                if (img.DataSet.SOPClass != DicomUIDs.SOPClasses.SecondaryCapture)
                {
                    // Place Patient Orientation Top Left screen
                    try
                    {
                        // The slice-position line needs all five attributes. Any parse, cast or
                        // index failure inside this block is caught below, and only that line is
                        // dropped.
                        if (((img.DataSet[Keyword.ImageOrientationPatient].ExistsWithValue))
                            && (img.DataSet[Keyword.ImagePositionPatient].ExistsWithValue) &&
                            (img.DataSet[Keyword.PixelSpacing].ExistsWithValue) &&
                            (img.DataSet[Keyword.Rows].ExistsWithValue) &&
                            (img.DataSet[Keyword.Columns].ExistsWithValue))
                        {
                            var spacing = new float[2];
                            // PixelSpacing holds the row spacing first and the column spacing
                            // second. That is why spacing[1] is paired with columns along the row
                            // direction below.
                            var sTemp = img.DataSet[Keyword.PixelSpacing].Value as string[];
                            // WARNING :: PORTABILITY ISSUE float.Parse is culture specific
                            spacing[0] = float.Parse(sTemp[0]);
                            spacing[1] = float.Parse(sTemp[1]);

                            var nRows = (ushort)img.DataSet[Keyword.Rows].Value;
                            var nCol = (ushort)img.DataSet[Keyword.Columns].Value;
                            var ori = (string[])img.DataSet[Keyword.ImageOrientationPatient].Value;
                            var vRow = new Vector3(
                                Convert.ToDouble(ori[0]),
                                Convert.ToDouble(ori[1]),
                                Convert.ToDouble(ori[2]));
                            var vCol = new Vector3(
                                Convert.ToDouble(ori[3]),
                                Convert.ToDouble(ori[4]),
                                Convert.ToDouble(ori[5]));
                            var position = (string[])img.DataSet[Keyword.ImagePositionPatient].Value;
                            var start = new Vector3(Convert.ToDouble(position[0]), Convert.ToDouble(position[1]), Convert.ToDouble(position[2]));
                            // The slice normal is the cross product of the row and column
                            // direction cosines. Its largest component picks the plane the slice
                            // is closest to.
                            var normal = Vector3.CrossProduct(vRow, vCol);
                            var PatientLTC = new double[3];
                            // PatientLTC is the patient-space point at the image centre: the first
                            // pixel position plus half the columns along the row direction and
                            // half the rows along the column direction. The halves use integer
                            // division, so 513 columns count as 256.
                            PatientLTC[0] = start[0] + (nCol / 2) * spacing[1] * vRow[0] + (nRows / 2) * spacing[0] * vCol[0];
                            PatientLTC[1] = start[1] + (nCol / 2) * spacing[1] * vRow[1] + (nRows / 2) * spacing[0] * vCol[1];
                            PatientLTC[2] = start[2] + (nCol / 2) * spacing[1] * vRow[2] + (nRows / 2) * spacing[0] * vCol[2];
                            var zero = "";
                            // The chosen constant is also the index into start, PatientLTC, normal
                            // and OTable.
                            int axis;

                            // Find what axis the series is closest to.

                            if (Math.Abs(normal[0]) > Math.Abs(normal[1]) &&
                                Math.Abs(normal[0]) > Math.Abs(normal[2]))
                            {
                                axis = SAGGITAL;
                            }
                            else if (Math.Abs(normal[1]) > Math.Abs(normal[0]) &&
                                     Math.Abs(normal[1]) > Math.Abs(normal[2]))
                            {
                                axis = CORONAL;
                            }
                            else
                            {
                                axis = AXIAL;
                            }

                            var anglestring = "";
                            var actualsangle = "";
                            // In each plane, the side letter follows the sign of the first pixel's
                            // coordinate on that axis. The distance shown is the absolute centre
                            // coordinate, rounded to two places.
                            if (axis == SAGGITAL)
                            {
                                if (start[axis] < 0.0)
                                    actualsangle = "R";
                                else
                                    actualsangle = "L";

                                var sangle = Math.Abs(Math.Round(PatientLTC[axis], 2, MidpointRounding.AwayFromZero));
                                anglestring = sangle.ToString("N02");
                                // A normal component below 0.99 on the chosen axis means the slice
                                // is oblique to that plane. The line is then marked "(COI)".
                                if (Math.Abs(normal[axis]) < .99)
                                {
                                    zero = "(COI)";
                                }
                            }
                            else if (axis == CORONAL)
                            {
                                if (start[axis] < 0.0)
                                    actualsangle = "A";
                                else
                                    actualsangle = "P";
                                var cangle = Math.Abs(Math.Round(PatientLTC[axis], 2, MidpointRounding.AwayFromZero));
                                anglestring = cangle.ToString("N02");
                                if (Math.Abs(normal[axis]) < .99)
                                {
                                    zero = "(COI)";
                                }
                            }
                            else if (axis == AXIAL)
                            {
                                // For example, an axial slice with a first pixel at z = -42.5 and
                                // the same centre z gives "I 42.50".
                                if (start[axis] < 0.0)
                                    actualsangle = "I";
                                else
                                    actualsangle = "S";
                                var aangle = Math.Abs(Math.Round(PatientLTC[axis], 2, MidpointRounding.AwayFromZero));
                                anglestring = aangle.ToString("N02");
                                if (Math.Abs(normal[axis]) < .99)
                                {
                                    zero = "(COI)";
                                }
                            }
                            // The label is the plane name from OTable followed by the side letter,
                            // the distance and any oblique marker.
                            fontlabel.Text += $"{OTable[axis]}: {actualsangle} {anglestring}{zero}\r\n";
                        }
                    }
                    catch (Exception e)
                    {
                        /// Do nothing here, just don't display the data
                    }


                    if (img.DataSet[Keyword.ImageLaterality].ExistsWithValue)
                        fontlabel.Text += "Lat: [(0020,0062)]\r\n";

                    if (img.DataSet[Keyword.PatientPosition].ExistsWithValue)
                        fontlabel.Text += "Pos: [(0018,5101)]\r\n";
                }

                // Frame count and position appear only for multi-frame images.
                if (img.FrameCount > 1)
                {
                    fontlabel.Text += "(Cine)\r\n";
                    fontlabel.Text += "Fr: [Frame]/[FrameCount]\r\n";
                }

                // The magnification line is always present. It holds tokens for the current
                // magnification and mode, so it tracks zooming rather than the data set.
                fontlabel.Text += "\r\nMag: [$Mag/G2]\r\n([MagnificationMode])\r\n";


                //add the FOV display
                var fovlabel = AddNewFormattedLabel(img);
                // The field-of-view block is right- and bottom-aligned in the lower-right region.
                fovlabel.StringFormat.Alignment = StringAlignment.Far;
                fovlabel.StringFormat.LineAlignment = StringAlignment.Far;
                fovlabel.Area = new RectangleF(0.60f, 0.60f, 0.40f, 0.40f);

                if (img.DataSet[Keyword.ReconstructionDiameter].ExistsWithValue)
                {
                    // Convert.ToSingle(xxx.ToString) is still locale specific... problematic for non-US locales
                    var fov = Convert.ToSingle(img.DataSet[Keyword.ReconstructionDiameter].ToString("N01"));
                    // The diameter is reduced by 1 and then divided by 10. For example, 350.0
                    // becomes 349 and then 34.9, shown as "FOV:34.9 x 34.9cm".
                    fov -= 1;
                    fov /= 10;
                    fovlabel.Text += $"FOV:{fov} x {fov}cm";
                }

                // For computed radiography, the field of view is derived from pixel count times
                // spacing. For example, 2000 rows at 0.15 mm gives 30.0 cm. If
                // ReconstructionDiameter was also present, this text is appended after the first
                // one.
                if (img.DataSet.SOPClass == DicomUIDs.SOPClasses.ComputedRadiography)
                {
                    // calculate FOV manually -- the Rows and Col give us how many pixels, avg_res
                    // is Pixel spacing in mm
                    // convert to cm (dividing by 10) and round.
                    if ((img.DataSet[Keyword.Rows].ExistsWithValue) &&
                        (img.DataSet[Keyword.Columns].ExistsWithValue) &&
                        (img.DataSet[Keyword.PixelSpacing].ExistsWithValue))
                    {
                        var resolution = (string[])img.DataSet[Keyword.PixelSpacing].Value;
                        var rows = (ushort)img.DataSet[Keyword.Rows].Value;
                        var columns = (ushort)img.DataSet[Keyword.Columns].Value;
                        // Display width x height (row x col)
                        fovlabel.Text += string.Format("FOV:{0:N01} x {1:N01}cm", (Convert.ToSingle(resolution[0]) * rows) / 10,
                            (Convert.ToSingle(resolution[1]) * columns) / 10);
                    }
                }

                // The top-right block lists institution, operator, patient, study and time data,
                // then the modality size line and kernel.
                var topRightLabel = AddNewFormattedLabel(img);
                topRightLabel.StringFormat.Alignment = StringAlignment.Far;
                topRightLabel.StringFormat.LineAlignment = StringAlignment.Near;
                topRightLabel.Area = new RectangleF(0.50f, 0.01f, 0.49f, 0.40f);
                topRightLabel.Text = "";

                if (img.DataSet[Keyword.InstitutionName].ExistsWithValue)
                    topRightLabel.Text += "[(0008,0080)]\r\n";

                if (img.DataSet[Keyword.InstitutionAddress].ExistsWithValue)
                    topRightLabel.Text += "[(0008,0081)]\r\n";

                if (img.DataSet[Keyword.StationName].ExistsWithValue)
                    topRightLabel.Text += $"Station: {img[0x0008, 0x1010].Value}\r\n";

                if (img.DataSet[Keyword.OperatorsName].ExistsWithValue)
                {
                    topRightLabel.Text += "Technologist: ";
                    // A multi-valued operator name arrives as a string array. Its entries are
                    // joined with spaces, leaving a trailing space. Any other value type falls
                    // back to the tag token.
                    var temp = img[Keyword.OperatorsName].Value.GetType();

                    if (temp.ToString() == "System.String[]")
                    {
                        var rgs = (string[])img[Keyword.OperatorsName].Value;

                        var opstring = string.Empty;

                        foreach (var t0 in rgs)
                            opstring = opstring + t0 + " ";
                        topRightLabel.Text += opstring + "\r\n";
                    }
                    else
                    {
                        topRightLabel.Text += "[(0008,1070)]\r\n";
                    }
                }

                // The patient name is formatted through Formatter.PersonNameForDisplay rather than
                // left as a raw token.
                if (img.Name != "")
                    topRightLabel.Text += $"{Formatter.PersonNameForDisplay(img.Name, false)}\r\n";

                if (img.DataSet[Keyword.PatientBirthDate].ExistsWithValue)
                {
                    try
                    {
                        // The birth date is cast to DateTime. If the value is not a DateTime, the
                        // cast throws, the exception is swallowed and no date is shown. No line
                        // break follows the date, so the sex token shares its line.
                        var dob = (DateTime)img.DataSet[Keyword.PatientBirthDate].Value;
                        topRightLabel.Text += (dob.ToString("yyyy MMMM d")) + " ";
                    }
                    catch (Exception e)
                    {
                    }
                }

                if (img.DataSet[Keyword.PatientSex].ExistsWithValue)
                    topRightLabel.Text += "[Sex] \r\n";

                if (img.DataSet[Keyword.PatientID].ExistsWithValue)
                    topRightLabel.Text += "[PatientID]\r\n";

                // The "Acc:" line is always written, empty when there is no accession number, so
                // the lines below keep their position.
                if (img.DataSet[Keyword.AccessionNumber].ExistsWithValue)
                    topRightLabel.Text += "Acc: [(0008,0050)]\r\n";
                else
                    topRightLabel.Text += "Acc:\r\n";

                if (img.DataSet[Keyword.StudyDate].ExistsWithValue)
                {
                    try
                    {
                        // The study date is written in long form, for example "2020 March 5". A
                        // value that cannot be cast is skipped silently.
                        var acqdate = (DateTime)img.DataSet[Keyword.StudyDate].Value;
                        topRightLabel.Text += (acqdate.ToString("yyyy MMMM d")) + "\r\n";
                    }
                    catch (Exception e)
                    {
                    }
                }

                // Acquisition time is preferred. Content time is shown only when acquisition time
                // is missing, and each is followed by a blank line.
                if (img.DataSet[Keyword.AcquisitionTime].ExistsWithValue)
                    topRightLabel.Text += "Acq Tm: [(0008,0032)]\r\n\r\n";
                else if (img.DataSet[Keyword.ContentTime].ExistsWithValue)
                    topRightLabel.Text += "Img Tm: [(0008,0033)]\r\n\r\n";

                // Show SC type (as installed)
                topRightLabel.Text += GetModalityRowColDisplay(img) + "\r\n";

                // Show the convolution kernel, except for Secondary Captures.

                if (img.DataSet.SOPClass != DicomUIDs.SOPClasses.SecondaryCapture)
                    if (img.DataSet[Keyword.ConvolutionKernel].ExistsWithValue)
                    {
                        // The kernel may be a single value or several. A single value is wrapped
                        // into a one-element array, and the values are joined with backslashes,
                        // for example "B30f\\smooth".
                        var rgStrKernel = img.DataSet[Keyword.ConvolutionKernel].Value as string[] ?? new[] { img.DataSet[Keyword.ConvolutionKernel].Value.ToString() };
                        for (var i = 0; i < rgStrKernel.Length; i++)
                        {
                            topRightLabel.Text += rgStrKernel[i];
                            if (i + 1 < rgStrKernel.Length) topRightLabel.Text += "\\";
                        }

                        topRightLabel.Text += "\r\n";
                    }

                // A small ellipse near the bottom-right corner becomes the image's selection
                // label.
                var anatomLabel = AddNewAnatomicLabel(img);
                anatomLabel.LabelType = LabelType.Ellipse;
                anatomLabel.Area = new RectangleF(0.975f, 0.95f, 0.020f, 0.03f);
                img.SelectionLabel = anatomLabel;

                // Unswapped props go over here.

                var LabelBox = AddNewFormattedLabel(img);
                LabelBox.Text = "";
		// nvoi first holds the VOI LUT count and is then reused for the window/level count.
		int nvoi;

                if (img.DataSet[Keyword.VOILUTSequence].ExistsWithValue)
                {
                    // The label names the first VOI LUT in img.VOILutTable. When several exist, it
                    // shows "1 of n", with width and level shown as multiplier and shift tokens.
                    nvoi = ParseVOILutSequence(img);
                    if (nvoi > 1)
                    {
                        LabelBox.Text = string.Format("1 of {1}: {0}  W: {2} L: {3}", img.VOILutTable[0], nvoi,
                                                      "[WidthMultiplier/N02]", "[LevelShift/N02]");
                    }
                    else
                    {
                        LabelBox.Text =
                            $"{img.VOILutTable[0]}  W: [WidthMultiplier/N02] L: [LevelShift/N02]";
                    }

                    if (img.DataSet[Keyword.BitsStored].ExistsWithValue)
                    {
                        // I want the number of bit stored (e.g. if it's 16 bits, I want the signed value)
                        var f = Convert.ToDouble(img.DataSet[Keyword.BitsStored].Value.ToString());
                        // The level shift range is half the full range of the stored bits. For
                        // example, 12 bits stored gives 4096 / 2 = 2048. Without BitsStored it
                        // stays at 128.
                        img.LevelShiftRange = (float)(Math.Pow(2, f) / 2);
                    }
                    else
                    {
                        // By default, the linear level shift range is set to 256/2 = 128
                        img.LevelShiftRange = 128;
                    }

                    // Check if there is window level, and use this window level if there is.
                    nvoi = ParseWindowLevel(img);

                    // If this image has a LUT, then we'll turn OFF the voi LUT by default so that the window width/level is used.
                    var defaultvoi = DicomImage.DefaultVoiLUT;		//Reg->Dialog->VOILUT
                    // When DefaultVoiLUT is 0, the LUT text is replaced by window width/level
                    // text, and the VOI LUT is turned off in favour of window/level. Otherwise the
                    // LUT label set above is kept.
                    if (defaultvoi == 0)
                    {
                        if (nvoi > 1)
                        {
                            LabelBox.Text = string.Format("1 of {0}:  W: {1} L: {2}", nvoi, "[Width]", "[Level]");
                        }
                        else
                        {
                            LabelBox.Text = "W: [Width] L: [Level]";
                        }

                        // Use Window/Level instead of VOILutTable
                        img.WindowLevelInUse = 1;
                        img.VoiLUT = 0;
                    }
                }
                else
                {
                    // this processes an image without a VOILutSequence
                    // Check if there is window level, and use this window level if there is.
                    nvoi = ParseWindowLevel(img);
                    // Without a VOI LUT sequence, window/level is always used, with a "1 of n"
                    // prefix when ParseWindowLevel reports more than one.
                    if (nvoi > 1)
                    {
                        LabelBox.Text = $"1 of {nvoi}:  W: [Width] L: [Level]";
                    }
                    else
                    {
                        LabelBox.Text = "W: [Width] L: [Level]";
                    }

                    // Use Window/Level instead of VOILutTable
                    img.WindowLevelInUse = 1;
                }


                // The window/level label spans the bottom strip. Storing it in WindowLevelLabel
                // keeps a reference to this label object.
                LabelBox.Area = new RectangleF(0.02f, 0.9f, 0.60f, 0.1f);
                LabelBox.StringFormat.Alignment = StringAlignment.Near;
                LabelBox.StringFormat.LineAlignment = StringAlignment.Far;

                img.WindowLevelLabel = LabelBox;

                // Markup is added only when the menu option is checked and hasMitraObject returns
                // a positive index. That index is then passed to GetLabels.
                if (ShowHideMitraMarkup.Checked)
                {
                    var indx = 0;
                    GetMitraLabels decodeLabels = null;

                    //add mitra labels
                    if (FileSystemMode)
                    {
                        indx = GetMitraLabels.hasMitraObject(img.DataSet);
                        if (indx > 0)
                        {
                            decodeLabels = new GetMitraLabels();
                        }
                    }
                    else
                    {
                        indx = GetMitraLabels.hasMitraObject(img.DataSet);
                        if (indx > 0)
                        {
                            decodeLabels = new GetMitraLabels();
                        }
                    }
                    if (indx > 0)
                    {
                        // The table is filled afresh each time the labels are built.
                        img.MitraLabelTable.Clear();
                        decodeLabels.GetLabels(img.DataSet, indx);

                        foreach (var mlab in decodeLabels.MitraLabels)
                        {
                            var label = decodeLabels.createDicomLabel(mlab, dicomViewer1, img);
                            if (label != null)
                            {
                                img.MitraLabelTable.Add(label);
                            }
                        }
                        //now add the mitra labels to the image
                        foreach (var label in img.MitraLabelTable)
                        {
                            img.Labels.Add(label);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxEx.Show(string.Format("Build Labels Exception: {0}", e.Message), "Error");
            }
        }

        /// <summary>
        /// Stores on the series node the gap between adjacent slices, measured along the slice
        /// normal from the first two images, minus the slice thickness. The value is NaN for
        /// single-image series or series whose orientations are not all parallel. For other
        /// modalities, or when a position or orientation is missing, the stored value is left
        /// unchanged.
        /// </summary>
        private void SetInterSliceGap(SeriesNode node)
        {
            if (node.ImageCount <= 1 || !SeriesContainsParallelIOP(node.SeriesPos, node.ImageCount))
            {
                node.interslice_gap = float.NaN;
                return;
            }
            // The first two images of the series, starting at SeriesPos, supply the spacing for
            // the whole series.
            var img0 = dicomViewer1.Images[node.SeriesPos];
            var img1 = dicomViewer1.Images[node.SeriesPos + 1];
            if ((img0.SOPClass == DicomUIDs.SOPClasses.MR ||
                 img0.SOPClass == DicomUIDs.SOPClasses.CT ||
                 img0.SOPClass == DicomUIDs.SOPClasses.NuclearMedicine) &&
                ((img0.DataSet[Keyword.ImageOrientationPatient].ExistsWithValue) &&
                 (img0.DataSet[Keyword.ImagePositionPatient].ExistsWithValue) &&
                 (img1.DataSet[Keyword.ImagePositionPatient].ExistsWithValue)))
            {
                {
                    var rgStrOrientation = img0.DataSet[Keyword.ImageOrientationPatient].Value as string[];
                    var vRow = new Media3D.Vector3D(
                        float.Parse(rgStrOrientation[0]),
                        float.Parse(rgStrOrientation[1]),
                        float.Parse(rgStrOrientation[2]));
                    var vCol = new Media3D.Vector3D(
                        float.Parse(rgStrOrientation[3]),
                        float.Parse(rgStrOrientation[4]),
                        float.Parse(rgStrOrientation[5]));
                    // The normal is normalised so that the difference of dot products is a true
                    // distance along it.
                    var vNormal = Media3D.Vector3D.CrossProduct(vRow, vCol);
                    vNormal.Normalize();
                    var rgStrPos0 = img0.DataSet[Keyword.ImagePositionPatient].Value as string[];
                    var rgStrPos1 = img1.DataSet[Keyword.ImagePositionPatient].Value as string[];

                    var v0 = new Media3D.Vector3D(
                        float.Parse(rgStrPos0[0]),
                        float.Parse(rgStrPos0[1]),
                        float.Parse(rgStrPos0[2]));
                    var v1 = new Media3D.Vector3D(
                        float.Parse(rgStrPos1[0]),
                        float.Parse(rgStrPos1[1]),
                        float.Parse(rgStrPos1[2]));

                    // Projecting both positions onto the normal ignores any in-plane shift. For
                    // example, positions z = 0 and z = 5 on an axial series give 5.
                    var dist = Math.Abs(Media3D.Vector3D.DotProduct(vNormal, v0) -
                                        Media3D.Vector3D.DotProduct(vNormal, v1));
                    node.interslice_gap = (float)dist;

                    // for now take the thickness out of the gap; without one, the gap is the pitch.
                    var strThickness = (img0[Keyword.SliceThickness].Value ?? 0).ToString();
		    // WARNING :: PORTABILITY ISSUE float.Parse is culture specific
                    var thickness = float.Parse(strThickness);
                    node.interslice_gap -= thickness;
                }
            }
        }

        /// <summary>
        /// The gap must be set first because BuildImageLabels reads it from the image's SeriesTag.
        /// Each image is then rebuilt under a lock on its Labels collection.
        /// </summary>
        private void BuildImagelabelsInSeries(SeriesNode node)
        {
            SetInterSliceGap(node);
            for (var i = node.SeriesPos; i < node.SeriesPos + node.ImageCount; i++)
            {
                var img = (DCSDicomImage)dicomViewer1.Images[i];
                lock (img.Labels)
                {
                    BuildImageLabels(img);
                }
                // BuildImageLabels cleared the collection, so the image's own LabelTable entries
                // are added back afterwards, one lock per label.
                foreach (var lbl in img.LabelTable)
                    lock (img.Labels)
                    {
                        img.Labels.Add(lbl);
                    }
            }
        }

        /// <summary>
        /// Rebuilds every image in the viewer under a lock on its labels. Unlike the per-series
        /// method, it neither recomputes the slice gap nor adds LabelTable entries back.
        /// </summary>
        private void BuildLabels()
        {
            foreach (var img in dicomViewer1.Images)
            {
                DCSDicomImage dcsimage = (DCSDicomImage)img;
                lock (img.Labels)
                {
                    BuildImageLabels(dcsimage);
                }
            }
        }
    }
}
