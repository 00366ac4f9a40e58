using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DicomObjects;
using DicomObjects.Enums;
using ValdaRix.Applications.SelraBex;
using Xunit;

namespace SelraBex.Tests
{
	/// <summary>
	/// The viewing jobs of issue 9, driven the way the designer wires them: ribbon clicks and the
	/// viewer's mouse and key handlers, with the pointer put on the screen where the event says.
	/// </summary>
	public class ViewTests
	{
		/// <summary>Opens the sample study and waits, as a person would, until every image's labels are built.</summary>
		static SelraBexForm Open()
		{
			SelraBexForm form = Viewer.Open();
			for (int i = 0; i < 100 && Viewer.Screen(form).Images.Cast<DCSDicomImage>().Any(im => im.WindowLevelLabel == null); i++)
				Viewer.Pump(form, 50);
			return form;
		}

		/// <summary>Presses, moves and releases a button over the viewer (points in viewer pixels).</summary>
		static void Drag(SelraBexForm form, MouseButtons button, Point from, Point to)
		{
			Mouse(form, "dicomViewer1_MouseDown", button, from);
			Mouse(form, "dicomViewer1_MouseMove", button, to);
			Mouse(form, "dicomViewer1_MouseUp", button, to);
		}

		static void Mouse(SelraBexForm form, string handler, MouseButtons button, Point at)
		{
			Cursor.Position = Viewer.Screen(form).PointToScreen(at);
			Viewer.Call(form, handler, Viewer.Screen(form), new MouseEventArgs(button, 1, at.X, at.Y, 0));
			Application.DoEvents();
		}

		static void Key(SelraBexForm form, Keys key)
		{
			Viewer.Call(form, "dicomViewer1_KeyDown", Viewer.Screen(form), new KeyEventArgs(key));
		}

		/// <summary>Answers the next modal dialog: sets its first NumericUpDown and clicks OK.</summary>
		static void Answer(decimal value)
		{
			var timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (dialog == null) return;
				timer.Stop();
				Control[] all = dialog.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).ToArray();
				all.OfType<NumericUpDown>().First().Value = value;
				all.OfType<Button>().First(b => b.Text == "OK").PerformClick();
			};
			timer.Start();
		}

		static Point Centre(DicomViewer v, int index)
		{
			Rectangle cell = v.CellArea(index);
			return new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
		}

		static DicomImage[] Series(DicomViewer v, int first, int count)
		{
			return v.Images.Skip(first).Take(count).ToArray();
		}

		[Fact]
		public void WindowLevelFollowsTheMouseAndTheSeriesFollows()
		{
			SelraBexForm form = Open();
			try
			{
				DicomViewer v = Viewer.Screen(form);
				DicomImage img = v.Images[0];
				Point c = Centre(v, 0);
				Viewer.Click(form, "WindowLevelButton_Click");
				float w = img.Width, l = img.Level;
				// Sensitivity 20: down 20 px raises the level by 20*20*0.2; right 30 px adds three steps of 20*30*0.2 to the width.
				Drag(form, MouseButtons.Left, c, new Point(c.X + 30, c.Y + 20));
				Assert.Equal(w + 360, img.Width);
				Assert.Equal(l + 80, img.Level);
				// Shown through the new window, not the presentation state's: 40 HU in 760/120 is grey 100.
				Assert.InRange(img.Bitmap().GetPixel(16, 16).R, 99, 101);
				Assert.All(Series(v, 1, 3), i => Assert.Equal(w + 360, i.Width));

				// The right button levels in any mode; sensitivity 5 from its dialog.
				Viewer.Click(form, "StackButtonItem_Click");
				Answer(5);
				Viewer.Click(form, "WindowLevelSensitivity");
				Drag(form, MouseButtons.Right, c, new Point(c.X, c.Y - 10));
				Assert.Equal(l + 70, img.Level);
				Assert.All(Series(v, 1, 3), i => Assert.Equal(l + 70, i.Level));

				// Reset: the first window stored in the image, for the series.
				Viewer.Click(form, "WindowLevelReset");
				Assert.Equal(400, img.Width);
				Assert.Equal(40, img.Level);
				Assert.All(Series(v, 1, 3), i => Assert.Equal(40, i.Level));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void PresetsKeysAndLutsPerModality()
		{
			SelraBexForm form = Open();
			try
			{
				DicomViewer v = Viewer.Screen(form);
				var ct = (DCSDicomImage)v.Images[0];
				ButtonItem lung = Viewer.Get<ButtonItem>(form, "CTPreset1");
				Assert.Equal("Lung: F3", lung.Text);
				Assert.True(lung.Visible);
				Assert.False(Viewer.Get<ButtonItem>(form, "MRPreset1").Visible);

				Viewer.Click(form, "Preset_Click", Viewer.Get<ButtonItem>(form, "CTPreset2"));
				Assert.Equal(new[] { 400f, 40f }, new[] { ct.Width, ct.Level });
				Key(form, Keys.F6);
				Assert.All(Series(v, 0, 4), i => Assert.Equal(new[] { 80f, 40f }, new[] { i.Width, i.Level }));

				// F2 and Auto step through the windows the image holds.
				Viewer.Click(form, "WindowLevelReset");
				Key(form, Keys.F2);
				Assert.Equal(new[] { 1500f, -600f }, new[] { ct.Width, ct.Level });
				Assert.StartsWith("2 of 2", ct.WindowLevelLabel.Text);
				Viewer.Click(form, "Auto_Click");
				Assert.Equal(400, ct.Width);

				// MR: its own presets, and Ctrl+F2 steps through the VOI LUTs first.
				Viewer.Click(form, "NextSeriesButton_Click");
				Mouse(form, "dicomViewer1_MouseDown", MouseButtons.Left, Centre(v, 4));
				Mouse(form, "dicomViewer1_MouseUp", MouseButtons.Left, Centre(v, 4));
				var mr = (DCSDicomImage)v.Images[4];
				Assert.True(Viewer.Get<ButtonItem>(form, "MRPreset1").Visible);
				Assert.False(lung.Visible);
				Key(form, Keys.F3);
				Assert.Equal(new[] { 600f, 300f }, new[] { mr.Width, mr.Level });
				// Ctrl+F2: the next stored window, then the LUTs of the VOI LUT Sequence, for the series.
				Key(form, Keys.F2 | Keys.Control);
				Assert.Equal(new[] { 400f, 300f, 0f }, new[] { mr.Width, mr.Level, mr.VoiLUT });
				Key(form, Keys.F2 | Keys.Control);
				Key(form, Keys.F2 | Keys.Control);
				Assert.All(Series(v, 4, 3), i => Assert.Equal(2, i.VoiLUT));
				// A preset key turns the VOI LUT off on the image in hand too; F2 with its window table empty leaves it.
				Key(form, Keys.F3);
				Assert.All(Series(v, 4, 3), i => Assert.Equal(0, i.VoiLUT));
				mr.WindowLevelTable.Clear();
				Key(form, Keys.F2);
				Assert.Equal(new[] { 600f, 300f }, new[] { mr.Width, mr.Level });
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void ZoomPanUndoAndFilters()
		{
			SelraBexForm form = Open();
			try
			{
				DicomViewer v = Viewer.Screen(form);
				DicomImage img = v.Images[0];
				Point c = Centre(v, 0);
				Viewer.Click(form, "ZoombuttonItem_Click");
				float fit = img.Zoom;
				// 0.01 per pixel dragged down.
				Drag(form, MouseButtons.Left, c, new Point(c.X, c.Y + 50));
				Assert.Equal(fit + 0.5f, img.Zoom, 3);

				Viewer.Click(form, "PanButton_Click");
				Point scroll = img.Scroll;
				Drag(form, MouseButtons.Left, c, new Point(c.X + 40, c.Y + 25));
				Assert.Equal(new Point(scroll.X + 40, scroll.Y + 25), img.Scroll);

				Viewer.Click(form, "UndoZoomPanButtonItem_Click");
				Assert.Equal(fit, img.Zoom, 3);
				Assert.Equal(c, Point.Round(PointF.Add(img.Scroll, new SizeF(16 * fit, 16 * fit))));

				Viewer.Click(form, "MagModePixelValue_Click");
				Assert.All(Series(v, 0, 4), i => Assert.Equal(FilterMode.PixReplication, i.MagnificationMode));
				Viewer.Click(form, "cubicSpline_Click");
				Assert.Equal(FilterMode.Cubic, img.MagnificationMode);
				Viewer.Click(form, "bSpline_Click");
				Assert.Equal(FilterMode.BiLinear, img.MagnificationMode);
				Viewer.Click(form, "minModePixelValue_Click");
				Assert.Equal(FilterMode.PixReplication, img.MinificationMode);
				Viewer.Click(form, "movingAverage_Click");
				Assert.All(Series(v, 0, 4), i => Assert.Equal(FilterMode.MovingAvg, i.MinificationMode));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void MagnifierAndItsFactor()
		{
			SelraBexForm form = Open();
			try
			{
				DicomViewer v = Viewer.Screen(form);
				Point c = Centre(v, 0);
				Answer(4);
				Viewer.Click(form, "magnifyZoomfactor_Click");
				Assert.Equal(4f, Viewer.Get<float>(form, "_zoomFactor"));

				Viewer.Click(form, "Preset_Click", Viewer.Get<ButtonItem>(form, "CTPreset2"));
				Viewer.Click(form, "MagnifyButtonItem_Click");
				Mouse(form, "dicomViewer1_MouseDown", MouseButtons.Left, c);
				Mouse(form, "dicomViewer1_MouseMove", MouseButtons.Left, new Point(c.X - 100, c.Y));
				var lens = Viewer.Get<PictureBox>(form, "_magnifierBox");
				Assert.True(lens.Visible);
				Assert.Equal(new Point(c.X - 100 - lens.ClientSize.Width / 2, c.Y - lens.ClientSize.Height / 2), lens.Location);
				// Four times the display (about 64 lens px a pixel) round CT1's bright spot, whose edge is
				// 0.7 pixel right of the point: still bright 30 lens px right, body grey 70 px right.
				var shot = (Bitmap)lens.Image;
				int mid = shot.Width / 2;
				Assert.True(shot.GetPixel(mid + 30, mid).R > shot.GetPixel(mid + 70, mid).R);
				Mouse(form, "dicomViewer1_MouseUp", MouseButtons.Left, c);
				Assert.Null(Viewer.Get<PictureBox>(form, "_magnifierBox"));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void FlipAndRotateTheSeries()
		{
			SelraBexForm form = Open();
			try
			{
				DicomViewer v = Viewer.Screen(form);
				DicomImage img = v.Images[0];
				Point c = Centre(v, 0);
				Point left = new Point(c.X - 100, c.Y), up = new Point(c.X, c.Y - 100);
				// The bright spot of CT1 is at column 8: left of the centre, until flipped.
				Assert.True(v.ImagePosition(left).X < 16);

				// The CT's presentation state sets its orientation until the first turn takes it over.
				Viewer.Click(form, "RotateRightbutton_Click");
				Assert.Equal(RotateState.ROTATE_270, img.RotateState);
				Viewer.Click(form, "RotateLeftbutton_Click");
				Viewer.Click(form, "RotateLeftbutton_Click");
				Assert.Equal(RotateState.ROTATE_90, img.RotateState);
				Assert.Equal(RotateState.ROTATE_90, ((DCSDicomImage)img).SeriesTag.SeriesRotationState);
				// A quarter turn left: the image's top is now on the left, its right side at the top,
				// and it stays centred; a vertical flip then puts the right side at the bottom.
				PointF q = v.ImagePosition(left);
				Assert.True(q.Y < 12 && Math.Abs(q.X - 16) < 1);
				Assert.True(v.ImagePosition(up).X > 20);
				Viewer.Click(form, "FlipVerticalbutton_Click");
				Assert.True(v.ImagePosition(up).X < 12);
				Viewer.Click(form, "RotateRightbutton_Click");
				Viewer.Click(form, "FlipVerticalbutton_Click");

				Viewer.Click(form, "FlipHorizontalbutton_Click");
				Assert.Equal(FlipState.Horizontally, img.FlipState);
				Assert.True(v.ImagePosition(left).X > 16);
				// A pan drag after the flip keeps the image point under the pointer.
				PointF under = v.ImagePosition(c);
				Viewer.Click(form, "PanButton_Click");
				Drag(form, MouseButtons.Left, c, new Point(c.X + 100, c.Y));
				PointF moved = v.ImagePosition(new Point(c.X + 100, c.Y));
				Assert.True(Math.Abs(moved.X - under.X) < 0.2 && Math.Abs(moved.Y - under.Y) < 0.2, moved + " was " + under);
				Viewer.Click(form, "FlipVerticalbutton_Click");
				Assert.Equal(FlipState.Both, ((DCSDicomImage)img).SeriesTag.SeriesFlipState);
				Viewer.Click(form, "FlipHorizontalbutton_Click");
				Viewer.Click(form, "FlipVerticalbutton_Click");
				Assert.Equal(FlipState.None, img.FlipState);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void MeasurementsProbeAndClear()
		{
			SelraBexForm form = Open();
			try
			{
				DicomViewer v = Viewer.Screen(form);
				var img = (DCSDicomImage)v.Images[0];
				Point c = Centre(v, 0);
				// CT1 (32 x 32, 5 mm pixels) fills the 510 px high cell: 510 / 32 screen px a pixel.
				float mm = 5 * 32f / v.CellArea(0).Height;
				Viewer.Click(form, "LineMeasureButton_Click");
				Drag(form, MouseButtons.Left, c, new Point(c.X + 160, c.Y));
				Assert.Contains(img.LabelTable, l => l.Text == string.Format("{0:F2} cm", 160 * mm / 10));

				// Ellipse inside the body (40 HU everywhere).
				Viewer.Click(form, "EllipseMeasurementButton_Click");
				Drag(form, MouseButtons.Left, c, new Point(c.X + 80, c.Y + 80));
				Assert.Contains(img.LabelTable, l => l.Text == string.Format("{0:F2} sq. cm\nMean = 40.00\nStd Dev. = 0.00", Math.PI / 4 * Math.Pow(80 * mm, 2) / 100));

				// Angle: a 45 degree line across a level one.
				Viewer.Click(form, "AngleMeasureButton_Click");
				Drag(form, MouseButtons.Left, new Point(c.X - 100, c.Y - 30), new Point(c.X + 100, c.Y - 30));
				Drag(form, MouseButtons.Left, new Point(c.X - 60, c.Y - 90), new Point(c.X + 60, c.Y + 30));
				Assert.Contains(img.LabelTable, l => l.Text == "45.00");
				Assert.Contains(img.LabelTable, l => l.Text == "135.00");

				// Probe: CT1's bright spot (stored 3000) and the body (1064), times slope 1 plus intercept -1024.
				Viewer.Click(form, "HounsFieldbutton_Click");
				Point spot = new Point(c.X - 100, c.Y);
				Mouse(form, "dicomViewer1_MouseDown", MouseButtons.Left, spot);
				Assert.Contains(img.Labels, l => l.Text == string.Format("({0},{1})=1976.00 HU", spot.X, spot.Y));
				Mouse(form, "dicomViewer1_MouseMove", MouseButtons.Left, c);
				Assert.Contains(img.Labels, l => l.Text == string.Format("({0},{1})=40.00 HU", c.X, c.Y));
				Assert.DoesNotContain(img.Labels, l => l.Text.Contains("1976"));
				Mouse(form, "dicomViewer1_MouseUp", MouseButtons.Left, c);
				Assert.DoesNotContain(img.Labels, l => l.Text.EndsWith(" HU"));

				int before = img.Labels.Count, measured = img.LabelTable.Count;
				Viewer.Click(form, "MeasureClear_Click");
				Assert.Empty(img.LabelTable);
				Assert.Equal(before - measured, img.Labels.Count);
			}
			finally { form.Dispose(); }
		}
	}
}
