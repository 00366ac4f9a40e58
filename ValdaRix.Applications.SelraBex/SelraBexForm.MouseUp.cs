using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DicomObjects;
using DicomObjects.Enums;
using System.Collections.Generic;

namespace ValdaRix.Applications.SelraBex
{
	public partial class SelraBexForm : DevComponents.DotNetBar.Office2007RibbonForm
	{
		#region Independent method for calculating MinMax Values in Width and Height

		#region Window Level AdjustMent
		/// <summary>
		/// Description:Adjust Window Level based up whether mouse movement to 
		/// left or right or to top or bottom.
		/// </summary>
		private void AdjustWindowLevel(System.Drawing.Point currentPointOnScreen)
		{
			// When the image has element (0028,3004) with a value and a VOI LUT is selected,
			// contrast is changed through LevelShift and WidthMultiplier; otherwise Level and
			// Width are changed directly from the mouse movement.
			DCSDicomImage MyImg = (DCSDicomImage)dicomViewer1.Images[_currindex];
			SeriesUnlockPresentationStateFeaturesUsed(MyImg.SeriesTag, PresentationStateFeatures.Voi);
            if (MyImg[0x28, 0x3004].ExistsWithValue && dicomViewer1.Images[_currindex].VoiLUT > 0)
			{
			    float DeviationMultiplier = _sensitivityValue;
                if (currentPointOnScreen.X < _levelBase)
                {
					// Assume we can move 1% each direction.
					float factor = (MyImg.LevelShiftRange * 2) * 0.01f;
					if ((dicomViewer1.Images[_currindex].LevelShift + factor) > MyImg.LevelShiftRange)
					{
						dicomViewer1.Images[_currindex].LevelShift = MyImg.LevelShiftRange;
					}
					else
					{
						dicomViewer1.Images[_currindex].LevelShift += factor;
					}
                }
                else if (currentPointOnScreen.X > _levelBase)
                {
					float factor = (MyImg.LevelShiftRange * 2) * 0.01f;
					if ((dicomViewer1.Images[_currindex].LevelShift - factor) < -MyImg.LevelShiftRange)
					{
						dicomViewer1.Images[_currindex].LevelShift = -MyImg.LevelShiftRange;
					}
					else
					{
						dicomViewer1.Images[_currindex].LevelShift -= factor;
					}
                }

                // Width here is compared against _widthBase, not the previous point. So the
                // multiplier keeps changing on every move for as long as the pointer stays on one
                // side of the base.
                if (currentPointOnScreen.X > _widthBase)
                {
					// The step is the sensitivity divided by 1000; a sensitivity of 5 gives 0.005
					// per move. The multiplier is kept within 0 to 3.
					float newMul = (DeviationMultiplier / 1000);
					newMul += dicomViewer1.Images[_currindex].WidthMultiplier;
					if (newMul > 3)
					{
						dicomViewer1.Images[_currindex].WidthMultiplier = 3;
					}
					else
					{
						dicomViewer1.Images[_currindex].WidthMultiplier = newMul;
					}
                }
                else if (currentPointOnScreen.X < _widthBase)
				{
					float newMul = dicomViewer1.Images[_currindex].WidthMultiplier;
					newMul -= (DeviationMultiplier/ 1000);
					if (newMul < 0)
					{
						dicomViewer1.Images[_currindex].WidthMultiplier = 0;
					}
					else
					{
						dicomViewer1.Images[_currindex].WidthMultiplier = newMul;
					}
				}
			}
			else
			{
                if (_updown == MouseDirection.DOWN)
                {
                    // The level change is the sensitivity times the vertical movement times 0.2.
                    // For example, a sensitivity of 1 and a 10-pixel move changes Level by 2.
                    dicomViewer1.Images[_currindex].Level += _sensitivityValue * ((currentPointOnScreen.Y - _previousPointOnScreen.Y) * 0.2f);
                }
                else if (_updown == MouseDirection.UP)
                {
                    dicomViewer1.Images[_currindex].Level -= _sensitivityValue * ((_previousPointOnScreen.Y - currentPointOnScreen.Y) * 0.2f);
                }
                if (_leftright == MouseDirection.RIGHT)  //right
                {
                    // The loop runs once for each started 10 pixels of horizontal travel, and each
                    // pass adds the whole scaled delta. For example, moving 25 pixels runs 3
                    // passes, each adding sensitivity*5.
                    for (int i = 0; i < currentPointOnScreen.X - _previousPointOnScreen.X; i += 10)
                    {
                        dicomViewer1.Images[_currindex].Width += _sensitivityValue * ((currentPointOnScreen.X - _previousPointOnScreen.X) * 0.2f);
                    }
                }
                else if (_leftright == MouseDirection.LEFT)  //left
                {
                    // Width is kept positive. If one sensitivity step would reach zero or below,
                    // Width is set to 1 instead of being reduced.
                    if ((dicomViewer1.Images[_currindex].Width - _sensitivityValue) <= 0)  //set the min border to 1
                    {
                        dicomViewer1.Images[_currindex].Width = 1f;
                    }
                    else
                    {
                        for (int i = 0; i < _previousPointOnScreen.X - currentPointOnScreen.X; i += 10)
                        {
                            if ((dicomViewer1.Images[_currindex].Width - _sensitivityValue) > 0.0f)
                            {
                                dicomViewer1.Images[_currindex].Width -= _sensitivityValue * ((_previousPointOnScreen.X - currentPointOnScreen.X) * 0.2f);
                            }
                        }
                    }
                }
			}
           

			dicomViewer1.Images[_currindex].Update();
			// This flag tells the mouse-up handler that there are contrast settings to copy to the
			// rest of the series.
			_leveling = true;

			// Stored only after the update, so that the next call works with the movement since
			// this one rather than the total movement.
			_previousPointOnScreen = currentPointOnScreen;
		}
		#endregion
		#region Calculation of Center Point of Area
		/// <summary>
		/// Description Calculation of Center Point of a given Area
		/// the function takes Area RectangleF as an input parameter
		/// and returns the center corrdinates of the Point in terms of
		/// Height and Width independently.
		/// </summary>
		private Point GetCenterPoint(RectangleF theArea)
		{
			int width = 0;
			int height = 0;
			// theArea holds fractions of the viewer size. For example, with a viewer 800 wide and
			// an area width of 0.5, this gives round(400)/2 = 200. The division is integer
			// division, so odd sizes round down.
			width = (int)Math.Round(dicomViewer1.Width * theArea.Width) / 2;
			height = (int)Math.Round(dicomViewer1.Height * theArea.Height) / 2;

			return new Point(width, height);
		}
		private Point GetCenterPoint(int index)
		{
			// The result is half the cell size, measured from the cell's own corner rather than
			// the viewer's corner.
			Rectangle TheArea = dicomViewer1.CellArea(index);
			int width = 0;
			int height = 0;
			width = TheArea.Width / 2;
			height = TheArea.Height / 2;

			return new Point(width, height);
		}

		#endregion
		#region Calculation of Width and Height for a given Area
		/// <summary>
		/// Description: Calculation of Width and Height for a given Area
		/// The function isTaking Area RectangleF and retrurn the Size of 
		/// the Area with respect to X,Y corrdinates. This facilitates 
		/// in identifying the Height and Width of the Original Area,
		/// which is couch in terms of percentage width percentage height.
		/// </summary>
		private Size GetSizeFromArea(RectangleF theArea)
		{
			int width = 0;
			int height = 0;
			// The cast truncates toward zero. For example, 801 * 0.5 gives 400.
			width = (int)(dicomViewer1.Width * theArea.Width);
			height = (int)(dicomViewer1.Height * theArea.Height);
			return new Size(width, height);
		}
		/// <summary>
		/// Description: Calculation of Width and Height for a given Area
		/// The function isTaking Area RectangleF and retrurn the Size of 
		/// the Area with respect to X,Y corrdinates. This facilitates 
		/// in identifying the Height and Width of the Original Area,
		/// which is couch in terms of percentage width percentage height.
		/// </summary>
		private Point GetHeightandWidth(RectangleF theArea)
		{
			int width = 0;
			int height = 0;
			width = (int)(dicomViewer1.Width * theArea.Width);
			height = (int)(dicomViewer1.Height * theArea.Height);
			return new Point(width, height);
		}
		#endregion
		#region In Between determination betwenn two lines
		/// <summary>
		/// Description: The functions takes Two lines and a point of
		/// Intersecion and returns whether the Intersection point is 
		/// between the two lines. This function will be invoked wildly
		/// in determining the Angle between the two lines.
		/// </summary>
		private bool inBetween(PointF p1, PointF p2, PointF p)
		{
			double p1X, p1Y, p2X, p2Y, pX, pY;

			// Coordinates are rounded to 2 decimals so that an intersection computed in float that
			// lands on a segment endpoint still counts as inside the segment's bounding box.
			p1X = Math.Round(p1.X, 2);
			p1Y = Math.Round(p1.Y, 2);

			p2X = Math.Round(p2.X, 2);
			p2Y = Math.Round(p2.Y, 2);

			pX = Math.Round(p.X, 2);
			pY = Math.Round(p.Y, 2);

			bool select = (pX >= Math.Min(p1X, p2X) && pX <= Math.Max(p1X, p2X) && pY >= Math.Min(p1Y, p2Y) && pY <= Math.Max(p1Y, p2Y));
            return select;
		}
		#endregion
		#region Interseaction determination between the two lines
		/// <summary>
		/// Description: The functions takes takes two lines and tries to
		/// identify an intersection point of those lines using cartesian
		/// coordinates of the line and line rotations. Once a prospective
		/// intersection point is identified the funtion invokes inBetween
		/// method to determine whether the intersection point is between 
		/// two lines or not. Its  Very Imperative in determing the Angle 
        /// between two lines.
		/// </summary>
		private PointF getIntersectionPoint(DicomLabelCollection labels)
		{
			// An empty point is the "no intersection" result; the caller tests IsEmpty to decide.
			PointF retval = new Point();

			float A1, A2, B1, B2, C1, C2;

			PointF p1, p2, p3, p4;
			PointF[] oPoints;

			oPoints = getLabelPoints(labels[0]);
			p1 = oPoints[0];
			p2 = oPoints[1];

			oPoints = getLabelPoints(labels[1]);
			p3 = oPoints[0];
			p4 = oPoints[1];

			// Each segment is turned into the line equation A*x + B*y + C = 0, built from its two
			// endpoints.
			A1 = p2.Y - p1.Y;
			B1 = p1.X - p2.X;
			C1 = p2.X * p1.Y - p1.X * p2.Y;

			A2 = p4.Y - p3.Y;
			B2 = p3.X - p4.X;
			C2 = p4.X * p3.Y - p3.X * p4.Y;


			//find intersect pt formula, make sure it's not parrallel, then find the point.
			float denominator = (A1 * B2 - A2 * B1);
			// Parallel or coincident lines give a zero denominator. The point then falls back to
			// (0,0), and the final test turns that into the empty result unless both boxes contain
			// the origin.
			if (denominator != 0)
			{
				retval.X = (B1 * C2 - B2 * C1) / denominator;
				retval.Y = (A2 * C1 - A1 * C2) / denominator;
			}
			else
			{
				retval.X = 0;
				retval.Y = 0;
			}

			// The point must lie within both segments' bounding boxes, not just on their extended
			// lines.
			if (inBetween(p1, p2, retval) && inBetween(p3, p4, retval))
			{
				return retval;
			}
			else
			{
				return new Point();
			}
		}
		#endregion
		#region GetLabelPoint from a Given Label
		/// <summary>
		/// Description:This function will generate the labelpoints based on a 
		/// given label i,e line or angle. This calculation is imperative in 
		/// determining the angle between two lines.
		/// </summary> 
		private PointF[] getLabelPoints(DicomLabel l)
		{
			PointF[] points = new PointF[2];
			// The endpoints are the area's top-left corner and the point offset from it by Width
			// and Height. A negative width or height keeps the direction in which the line was
			// drawn.
			points[0].X = l.Area.Left;
			points[0].Y = l.Area.Top;
			points[1].X = l.Area.Left + l.Area.Width;
			points[1].Y = l.Area.Top + l.Height;
			return points;
		}
		#endregion
		#region Calculation of Angle between two given angles
		/// <summary>
		/// Description: The function calculates the Angle between two given angles.
		/// </summary>
		float getAngle2(float ang1, float ang2)
		{
			// if alpha and bet both in same quad.
			float delta;
			// The result is folded into the range 0 to 180. For example, 30 and 250 give a delta
			// of 220, which becomes 40.
			delta = Math.Abs(ang1 - ang2);
			if ((delta >= 0) && (delta <= 180))
			{
				return delta;
			}
			else if (delta > 180)
			{
				// Angles are opposite
				return delta - 180;
			}
			else
			{
				return 0;
			}
		}
		#endregion
		#region Make old Label
		/// <summary>
		/// Description: The function creates another label based on a specified label
		/// </summary>
		DicomLabel makeLabel(DicomLabelCollection selectedLabels, DicomImage Image)
		{
			DicomLabel L = new DicomLabel();
			L.Width = 800;
			L.Height = 600;
			L.LabelType = LabelType.Text;
			L.ShowAnchor = true;
			L.AutoSize = true;
			Pen P = new Pen(System.Drawing.Color.Red);
			P.Width = 0.5F;
			P.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			L.Pen = P;
			L.ShowTextBox = true;
			L.ScaleMode = selectedLabels[0].ScaleMode;
			L.FontIndex = GetFontIndex((DCSDicomImage)Image);

			L.TextBrush = new SolidBrush(Color.Black);
			L.Brush = Brushes.WhiteSmoke;
			L.ScaleFontSize = true;
			L.ScalePenWidth = false;
			L.AnchorScaleMode = selectedLabels[0].ScaleMode;
			L.RotateAlignmentWithImage = true;
			return L;
		}
		#endregion
		#region Draw Angle Between Two Selected Label
		/// <summary>
		/// Description: The functions takes Selected Lables and Image as inputs and draws
		/// the Angle Label based on position and angle calculations.
		/// </summary>
		void DrawAngleLabel2(DicomLabelCollection selectedLabels, DicomImage Image, PointF p, DicomLabelCollection tempAnno)
		{
			// ScaledAngle returns radians; they are converted to degrees before comparing.
			float lab1rot = (float)(selectedLabels[0].ScaledAngle(Image) * 180 / Math.PI);
			float lab2rot = (float)(selectedLabels[1].ScaledAngle(Image) * 180 / Math.PI);
			float Lab3rot = (float)Math.Round(getAngle2(lab1rot, lab2rot));

			PointF[] AllPoints1 = new PointF[2];
			AllPoints1[0] = getLabelPoints(selectedLabels[0])[0];
			AllPoints1[1] = getLabelPoints(selectedLabels[1])[0];

			PointF[] AllPoints2 = new PointF[2];
			AllPoints2[0] = getLabelPoints(selectedLabels[0])[0];
			AllPoints2[1] = getLabelPoints(selectedLabels[1])[1];


			// Each text label sits halfway between two line start points, moved 15 units up and
			// left.
			float separateX1 = (AllPoints1[0].X + AllPoints1[1].X) / 2;
			float separateY1 = (AllPoints1[0].Y + AllPoints1[1].Y) / 2;
			float separateX2 = (AllPoints2[0].X + AllPoints2[1].X) / 2;
			float separateY2 = (AllPoints2[0].Y + AllPoints2[1].Y) / 2;

			DicomLabel label1 = makeLabel(selectedLabels, Image);
			DicomLabel label2 = makeLabel(selectedLabels, Image);


			label1.Left = separateX1 - 15;
			label1.Top = separateY1 - 15;
			label1.Anchor = p;
			// The two labels show supplementary angles. For example, 60 gives the labels "60.00"
			// and "120.00".
			label1.Text = Lab3rot.ToString("N02");

			label2.Left = separateX2 - 15;
			label2.Top = separateY2 - 15;
			label2.Anchor = p;
			label2.Text = (180 - Lab3rot).ToString("N02");

			tempAnno.Add(label1);
			tempAnno.Add(label2);
		}
		#endregion
		#endregion
		#region Main Function Dispatcher for all Mouse Actions
		/// <summary>
		/// Description: The function when invoked will act upon the type of mouse
		/// click and mousebutton pressed. The function plays pivotal role in 
		/// determing mouse actions pertianing to Window Leveling, Annotattions
        /// and Ruller tool measurements.
		/// </summary>
		#region Dicom Viewer Mouse Dispatcher
		private void dicomViewer1_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// With no images loaded, a mouse release does nothing.
				if (dicomViewer1.Images.Count <= 0)
					return;
				Point MouseCoordinate = new Point(e.X, e.Y);

				if (e.Button == MouseButtons.Right)
				{
					if (_leveling)
					{
						bool hasVOILut = false;
						if (dicomViewer1.Images[_currindex][0x28, 0x3004].ExistsWithValue && dicomViewer1.Images[_currindex].VoiLUT > 0)
						{
							hasVOILut = true;
						}
						SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
						// The images of a series are taken as consecutive, starting at SeriesPos.
						// Every image except the current one receives the current settings.
						for (int i = 0; i < node.ImageCount; i++)
						{
							if (i + node.SeriesPos != _currindex)
							{
								if (hasVOILut)
								{
									dicomViewer1.Images[i+node.SeriesPos].WidthMultiplier = dicomViewer1.Images[_currindex].WidthMultiplier;
									dicomViewer1.Images[i + node.SeriesPos].LevelShift = dicomViewer1.Images[_currindex].LevelShift;
								}
								else
								{
									dicomViewer1.Images[i + node.SeriesPos].Width = dicomViewer1.Images[_currindex].Width;
									dicomViewer1.Images[i + node.SeriesPos].Level = dicomViewer1.Images[_currindex].Level;
								}
							}
						}
						_leveling = false;
					}

					// The cursor is restored on every right-button release, whether or not
					// leveling took place.
					dicomViewer1.Cursor = PopCursor();
				}
				else if (e.Button == MouseButtons.Left && _mousefunction == MouseMode.MAGNIFY)
				{
					if (_magnifying)
					{
						try
						{
							EndMagnifier();
							_magnifying = false;
							if (!_isCursorVisible)
							{
								// The cursor is shown only if it was hidden, so calls to Show and
								// Hide stay balanced.
								Cursor.Show();
								_isCursorVisible = true;
							}
						}
						catch (Exception ex)
						{
                            DevComponents.DotNetBar.MessageBoxEx.Show(ex.Message,"Error Exiting Magnifier");
						}

					}
				}
				else if (e.Button == MouseButtons.Left && _mousefunction == MouseMode.ZOOM)
				{
					if (_zooming)
					{
						_zooming = false;
						if (!_isCursorVisible)
						{
							Cursor.Show();
							_isCursorVisible = true;
						}
					}
				}
				else if (e.Button == MouseButtons.Left && _mousefunction == MouseMode.PAN)
				{
					if (_panning)
					{
						_panning = false;
						
						if (!_isCursorVisible)
						{
							Cursor.Show();
							_isCursorVisible = true;
						}
					}
				}
				else
				{
					if (e.Button == MouseButtons.Left)
					{
						if (_mousefunction == MouseMode.WINDOWLEVEL ||
							_mousefunction == MouseMode.LINE ||
							_mousefunction == MouseMode.ELLIPSE ||
							_mousefunction == MouseMode.ANGLES ||
							_mousefunction == MouseMode.PROBE)
						{
							if (_mousefunction == MouseMode.WINDOWLEVEL && _leveling == true)
							{
								bool hasVOILut = false;
								if (dicomViewer1.Images[_currindex][0x28, 0x3004].ExistsWithValue && dicomViewer1.Images[_currindex].VoiLUT > 0)
								{
									hasVOILut = true;
								}
								SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
								for (int i = 0; i < node.ImageCount; i++)
								{
									if (i + node.SeriesPos != _currindex)
									{
										if (hasVOILut)
										{
											dicomViewer1.Images[i + node.SeriesPos].WidthMultiplier = dicomViewer1.Images[_currindex].WidthMultiplier;
											dicomViewer1.Images[i + node.SeriesPos].LevelShift = dicomViewer1.Images[_currindex].LevelShift;
										}
										else
										{
											dicomViewer1.Images[i + node.SeriesPos].Width = dicomViewer1.Images[_currindex].Width;
											dicomViewer1.Images[i + node.SeriesPos].Level = dicomViewer1.Images[_currindex].Level;
										}
									}
								}
								_leveling = false;
							}
							else if (_mousefunction == MouseMode.LINE ||
								_mousefunction == MouseMode.ELLIPSE ||
								_mousefunction == MouseMode.ANGLES)
							{
								try
								{
									_currentlineLabelInUse = false;
									// Drags shorter than 2 units in both directions add no
									// measurement. The label is still cleared and the colour still
									// moves on.
									if (Math.Abs(_currentLinelabel.Width) >= 2 || Math.Abs(_currentLinelabel.Height) >= 2)
									{
										
										//Find which image the distance is on.
										Point LabelLocation = new Point((int)_currentLinelabel.Left, (int)_currentLinelabel.Top);


										DCSDicomImage Image = (DCSDicomImage)dicomViewer1.Images[dicomViewer1.ImageIndex(LabelLocation)];
										_currentLinelabel.SelectPen = new Pen(ColorTable[this._currentMeasurementColor], 1);
										// The label is moved from the viewer overlay to the image
										// and rescaled to image pixels. This keeps it attached to
										// the image under zoom and pan.
										dicomViewer1.Labels.Remove(_currentLinelabel);

										_currentLinelabel.Rescale(dicomViewer1, dicomViewer1.ImageIndex(LabelLocation),ScaleMode.AbsolutePixel);
										if (this._mousefunction != MouseMode.PROBE)
										{
											lock (Image.Labels)
											{
												Image.Labels.Add(_currentLinelabel);
											}
											Image.LabelTable.Add(_currentLinelabel);
										}
										if (_mousefunction == MouseMode.LINE ||
											_mousefunction == MouseMode.ANGLES)
										{
											_currentLinelabel.SelectMode = SelectMode.Rotate;
											//Add Text label showing distance in cm
											DicomLabel distLabel1 = new DicomLabel();
											distLabel1.LabelType = LabelType.Text;
											float diff = 0;
											if (_currentLinelabel.ROIDistanceUnits(Image).Contains("mm"))
											{
												// ROILength is divided by 10 because the units
												// report mm and the text shows cm. For example, 25
												// mm shows as "2.50 cm".
												diff = _currentLinelabel.ROILength(Image) / 10.0f;
												distLabel1.Text = String.Format("{0:F2} cm", diff);
											}
											else if (_currentLinelabel.ROIDistanceUnits(Image).Contains("Pixels"))
											{
												diff = _currentLinelabel.ROILength(Image);
												distLabel1.Text = String.Format("{0:F2} {1}", diff, _currentLinelabel.ROIDistanceUnits(Image));
											}
											else
											{
												distLabel1.Text = String.Format("{0:F2} {1}", _currentLinelabel.ROILength(Image), _currentLinelabel.ROIDistanceUnits(Image));
											}
											distLabel1.TextBrush = new SolidBrush(Color.Black);
											distLabel1.FontIndex = GetFontIndex(Image);
											distLabel1.Pen = new Pen(ColorTable[_currentMeasurementColor], 1);
											distLabel1.ShowTextBox = true;
											distLabel1.ScaleFontSize = true;
											distLabel1.AutoSize = true;
											distLabel1.RotateTextWithImage = false;
											distLabel1.RotateAlignmentWithImage = true;
											distLabel1.Height = 400;
											distLabel1.Width = 800;
											distLabel1.Top = _currentLinelabel.Top + _currentLinelabel.Height+5;
											distLabel1.Left = _currentLinelabel.Left + _currentLinelabel.Width+5;
											// Note that AddPoint is given Top first and then Left.
											distLabel1.AddPoint(distLabel1.Top, distLabel1.Left);
											distLabel1.ScaleMode = ScaleMode.AbsolutePixel;
											distLabel1.SelectMode = SelectMode.Moveable;
											distLabel1.Brush = Brushes.WhiteSmoke;
											lock (Image.Labels)
											{
												Image.Labels.Add(distLabel1);
											}
											Image.LabelTable.Add(distLabel1);
											if (_mousefunction == MouseMode.ANGLES)
											{
												dicomViewer1.Refresh();
												DicomLabelCollection tempAnno = new DicomLabelCollection();
												// LabelTable already holds the new line, added a few
												// lines above. Pairing the line with itself gives a
												// zero denominator, so that pair adds nothing.
												foreach (DicomLabel dl in Image.LabelTable)
												{
													if (dl.LabelType == LabelType.Line)
													{
														DicomLabelCollection selectedLabels = new DicomLabelCollection();
														// Each line in the table is paired with the new
														// line; only pairs whose segments actually cross get
														// angle labels.
														_currentLinelabel.SelectMode = SelectMode.Rotate;
														selectedLabels.Add(_currentLinelabel);
														dl.SelectMode = SelectMode.Rotate;
														selectedLabels.Add(dl);
														PointF p = getIntersectionPoint(selectedLabels);
														if (!p.IsEmpty)
														{
															DrawAngleLabel2(selectedLabels,Image, p, tempAnno);
														}
													}
												}

												// New labels are collected first and added
												// afterwards. This way LabelTable is not changed
												// while it is being enumerated.
												if (tempAnno.Count > 0)
												{
													foreach (DicomLabel newLabel in tempAnno)
													{
														lock (Image.Labels)
														{
															Image.Labels.Add(newLabel);
														}
														Image.LabelTable.Add(newLabel);
													}
												}
											}
										}
										else if (_mousefunction == MouseMode.ELLIPSE)
										{
											_currentLinelabel.SelectMode = SelectMode.Resize;
											//Add Text label showing area
											DicomLabel areaLabel1 = new DicomLabel();
											areaLabel1.LabelType = LabelType.Text;
											float diff = 0;
											if (_currentLinelabel.ROIDistanceUnits(Image).Contains("mm"))
											{
												// mm² is divided by 100 for sq. cm. For example, 250
												// shows as "2.50 sq. cm".
												diff = _currentLinelabel.ROIArea(Image) / 100.0f;
												areaLabel1.Text = String.Format("{0:F2} sq. cm", diff);
											}
											else if (_currentLinelabel.ROIDistanceUnits(Image).Contains("Pixels"))
											{
												diff = _currentLinelabel.ROIArea(Image);
												areaLabel1.Text = String.Format("{0:F2} sq. {1}", diff, _currentLinelabel.ROIDistanceUnits(Image));
											}
											else
											{
												areaLabel1.Text = String.Format("{0:F2} sq. {1}", _currentLinelabel.ROIArea(Image), _currentLinelabel.ROIDistanceUnits(Image));
											}

											try
											{
												diff = (float)_currentLinelabel.ROIMean(Image, true);
												areaLabel1.Text += String.Format("\nMean = {0:F2}", diff);
												diff = (float)_currentLinelabel.ROIStandardDeviation(Image, true);
												areaLabel1.Text += String.Format("\nStd Dev. = {0:F2}", diff);
											}
											catch (DicomException ex)
											{
												// Code 0x19C is ignored without a message. In every
												// case the area label is still added, just without
												// the Mean and Std Dev. lines.
												if (ex.Code != 0x19C)
												{
													DevComponents.DotNetBar.MessageBoxEx.Show(String.Format("{0} Error code = {1}", ex.Message, ex.Code), "ROI Error");
												}
											}

											areaLabel1.TextBrush = new SolidBrush(Color.Black);
											areaLabel1.FontIndex = GetFontIndex(Image);
											areaLabel1.Pen = new Pen(ColorTable[this._currentMeasurementColor], 1);
											areaLabel1.ShowTextBox = true;
											areaLabel1.ScaleFontSize = true;
											areaLabel1.AutoSize = true;
											areaLabel1.Brush = Brushes.WhiteSmoke;
											areaLabel1.RotateTextWithImage = false;
											areaLabel1.RotateAlignmentWithImage = true;
											areaLabel1.Height = 400;
											areaLabel1.Width = 800;
											areaLabel1.Top = _currentLinelabel.Top + _currentLinelabel.Height + 10;
											areaLabel1.Left = _currentLinelabel.Left + (_currentLinelabel.Width) / 2;
											areaLabel1.AddPoint(areaLabel1.Top, areaLabel1.Left);
											areaLabel1.ScaleMode = ScaleMode.AbsolutePixel;
											lock (Image.Labels)
											{
												Image.Labels.Add(areaLabel1);
											}
											Image.LabelTable.Add(areaLabel1);
										}

									}
									_currentLinelabel = null;

									// The measurement colour cycles through ColorTable and wraps
									// back to 0 after the last entry.
									if (this._currentMeasurementColor < ColorTable.Length - 1)
										this._currentMeasurementColor++;
									else
										this._currentMeasurementColor = 0;
									dicomViewer1.Refresh();
								}
								catch (Exception ex)
								{
									DevComponents.DotNetBar.MessageBoxEx.Show(String.Format("{0}", ex.Message), "Annotation completion Error");
								}
							}
							else if (_mousefunction == MouseMode.PROBE)
							{
								// remvove the probe lables from the images immediately.
								DCSDicomImage MyImg = (DCSDicomImage)dicomViewer1.Images[dicomViewer1.ImageIndex(MouseCoordinate)];
								// Probe labels are removed only from the image under the pointer
								// at release time.
								foreach (DicomLabel dl in this._currentProbAnnotationlabelTable)
								{
									if (MyImg.Labels.Contains(dl))
									{
										lock (MyImg.Labels)
										{
											MyImg.Labels.Remove(dl);
										}
									}
								}
								_currentProbeAnnotationlabel = null;
							}
						}
						else
						{
							// A left release in any other mode ends wheel slicing and resets the
							// cursor.
							this.WheelTimer1.Stop();
							this._slicing = false;
							this.dicomViewer1.Cursor = System.Windows.Forms.Cursors.Default;
						}
					}
				}
			}
			catch (Exception ex)
			{
				DevComponents.DotNetBar.MessageBoxEx.Show(String.Format("Mouse UP Exception: {0}", ex.Message), "Error");
			}
		}
		#endregion
		#endregion

		#region Equality Determination between two points
		/// <summary>
		/// Description: Function encapsulates the functionality of comparing two points
		/// for equality, which will be very handy in making decisions based upon
		/// Current point location and Previous point location based upon Mouse movements.
		/// </summary>
		private bool ComparePointsForEquality(Point a, Point b)
		{
			if (a.X == b.X && a.Y == b.Y)
			{
				return true;
			}
			return false;
		}
		#endregion


	}
}
