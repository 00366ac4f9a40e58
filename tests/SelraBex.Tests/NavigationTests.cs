/*
 * Drives SelraBexForm through its own event handlers, which the Viewer helper calls by name, and
 * then checks the DicomViewer's state. Each modal dialog a handler opens is found and answered by
 * Answer's timer while the handler's call blocks. Shown, Order and Middle read results back: the
 * file names on screen, one tag's values in viewer order, and a client point to aim mouse events
 * at. Each test opens its own form and disposes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DicomObjects;
using ValdaRix.Applications.SelraBex;
using Xunit;

namespace SelraBex.Tests
{
	/// <summary>
	/// Issue 8's jobs through SelraBexForm's own handlers: study picker, series navigation, image
	/// layout and scrolling, sort order, reference lines, cine and the JPEG 2000 image. Modal
	/// dialogs are answered from a timer, as a user would answer them.
	/// </summary>
	public class NavigationTests
	{
		/// <summary>Answers the next shown dialog of type T on the UI thread; dispose after the call that opens it.</summary>
		static Timer Answer<T>(Action<T> act) where T : Form
		{
			// A WinForms timer ticks on the UI thread, so it still fires inside the modal message
			// loop of the dialog being answered.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// The first visible open form of type T is taken; until one appears, the tick does
				// nothing and polling continues every 100 ms.
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (dialog == null)
					return;
				// The timer stops before act runs, so a later tick cannot answer the same dialog
				// again.
				timer.Stop();
				act(dialog);
			};
			timer.Start();
			return timer;
		}

		static void Ok(Form dialog)
		{
			((IButtonControl)dialog.AcceptButton).PerformClick();
		}

		/// <summary>File names of the images on screen, in viewer order.</summary>
		static string Shown(SelraBexForm form)
		{
			DicomViewer viewer = Viewer.Screen(form);
			// Keeps only the indices the viewer reports as displayed and joins their file names,
			// for example "CT1 MR1" in a 1x2 series layout.
			return string.Join(" ", Enumerable.Range(0, viewer.Images.Count).Where(viewer.isImageDisplayed)
				.Select(i => Path.GetFileName(((DCSDicomImage)viewer.Images[i]).InstancePath)));
		}

		static string Order(SelraBexForm form, int from, int count, int group, int element)
		{
			DicomImageCollection images = Viewer.Screen(form).Images;
			// One tag is read for each image in the range; for example, (0020,0013), the Instance
			// Number, over indices 0 to 3 gives "1 2 3 4".
			return string.Join(" ", Enumerable.Range(from, count).Select(i => images[i].DataSet[group, element].ToString()));
		}

		/// <summary>A client point in the middle of image index's cell.</summary>
		static Point Middle(SelraBexForm form, int index)
		{
			DicomViewer viewer = Viewer.Screen(form);
			RectangleF a = viewer.Images[index].Area;
			// Area is given in fractions of the viewer. A cell at (0.5, 0, 0.5, 1) on a 400x300
			// viewer has its middle at (0.75*400, 0.5*300) = (300, 150).
			return new Point((int)((a.X + a.Width / 2) * viewer.Width), (int)((a.Y + a.Height / 2) * viewer.Height));
		}

		static void Wheel(SelraBexForm form, Point p, int delta)
		{
			// One wheel notch is 120; the tests use negative deltas to step forward and positive
			// ones to step back.
			Viewer.Call(form, "dicomViewer1_MouseWheel", Viewer.Screen(form), new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, delta));
		}

		[Fact]
		public void StudyPicker_ListsTheStudies_OkLoadsTheChosenOne_CancelKeepsTheShownOne()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				string[] rows = null;
				using (Answer<DicomDirGridView>(grid =>
				{
					DataGridView table = grid.Controls.OfType<DataGridView>().Single();
					rows = table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Tag).ToArray();
					// The second study's row is selected before OK, so that study is the one
					// loaded.
					table.CurrentCell = table.Rows[1].Cells[0];
					Ok(grid);
				}))
					Viewer.Click(form, "DirectoryButton_Click");
				Viewer.Pump(form);

				Assert.Equal(new[] { "DOE, JOHN 2.25.4242.1", "ROE, JANE 2.25.4242.2" }, rows);
				Assert.Equal(2, Viewer.Get<List<SeriesNode>>(form, "_seriesCollection").Count);
				Assert.Equal(2, Viewer.Get<BubbleBarTab>(form, "SeriesBarTab1").Buttons.Count);
				// The chosen study brings two series, both in the list and on the thumbnail bar,
				// and shows NM1.
				Assert.Equal("NM1", Shown(form));

				// At start-up Load ends the program on Cancel (Application.Exit); from the ribbon the study stays.
				using (Answer<DicomDirGridView>(grid => ((IButtonControl)grid.CancelButton).PerformClick()))
					Viewer.Click(form, "DirectoryButton_Click");
				Assert.Equal("NM1", Shown(form));
				Assert.Equal(2, Viewer.Screen(form).Images.Count);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void SeriesNavigation_Thumbnails_PrevNext_SeriesLayout()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				Control bar = Viewer.Get<Control>(form, "ThumbnailBubbleBar");
				// Hiding the thumbnail bar must give its space to the viewer, and showing the bar
				// again must restore the old height exactly.
				int height = Viewer.Screen(form).Height;
				Viewer.Click(form, "ThumbnailsButton_Click");
				Assert.False(bar.Visible);
				Assert.True(Viewer.Screen(form).Height > height);
				Viewer.Click(form, "ThumbnailsButton_Click");
				Assert.True(bar.Visible);
				Assert.Equal(height, Viewer.Screen(form).Height);

				SeriesNode mr = Viewer.Get<List<SeriesNode>>(form, "_seriesCollection")[1];
				// A thumbnail click goes through the bar's handler, with the MR series node's Tag
				// as the sender.
				Viewer.Call(form, "ThumbnailBubbleBarClick", mr.Tag, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				Assert.Equal("MR1", Shown(form));
				Viewer.Click(form, "PrevSeriesButton_Click");
				Assert.Equal("CT1", Shown(form));
				Viewer.Click(form, "NextSeriesButton_Click");
				Assert.Equal("MR1", Shown(form));

				using (Answer<ImageLayoutForm>(dialog => { dialog.Rows = 1; dialog.Cols = 2; Ok(dialog); }))
					Viewer.Click(form, "SeriesLayoutButton_Click");
				Assert.Equal("CT1 MR1", Shown(form));
				// MR1, the image at index 4, takes the left half of the viewer: x from 0 to 0.5
				// and the full height.
				Assert.Equal(new RectangleF(0, 0, 0.5f, 1), Viewer.Screen(form).Images[4].Area);
				// Two series in three rows: the second takes the middle row and the last stays empty.
				using (Answer<ImageLayoutForm>(dialog => { dialog.Rows = 3; dialog.Cols = 1; Ok(dialog); }))
					Viewer.Click(form, "SeriesLayoutButton_Click");
				Assert.Equal(new RectangleF(0, 1 / 3f, 1, 1 / 3f), Viewer.Screen(form).Images[0].Area);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void ImageLayout_AndSliceScroll_ByMouseDragWheelAndArrowKeys()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				using (Answer<ImageLayoutForm>(dialog => { dialog.Rows = 2; dialog.Cols = 2; Ok(dialog); }))
					Viewer.Click(form, "ImageLayoutButton_Click");
				// A 2x2 image layout fills its cells with the four CT slices, the fourth in the
				// bottom-right quarter.
				Assert.Equal("CT1 CT2 CT3 CT4", Shown(form));
				Assert.Equal(new RectangleF(0.5f, 0.5f, 0.5f, 0.5f), Viewer.Screen(form).Images[3].Area);
				using (Answer<ImageLayoutForm>(dialog => { dialog.Rows = 1; dialog.Cols = 1; Ok(dialog); }))
					Viewer.Click(form, "ImageLayoutButton_Click");
				Assert.Equal("CT1", Shown(form));

				// Slice mode: a left drag downwards steps one slice per move.
				Viewer.Click(form, "StackButtonItem_Click");
				DicomViewer viewer = Viewer.Screen(form);
				Point p = Middle(form, 0);
				// Cursor.Position is moved along with each synthetic mouse event, so the real
				// cursor and the event's point agree.
				Cursor.Position = viewer.PointToScreen(p);
				Viewer.Call(form, "dicomViewer1_MouseDown", viewer, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
				// Two moves of 10 pixels downwards each step one slice, taking CT1 to CT3 by
				// mouse-up.
				for (int step = 1; step <= 2; step++)
				{
					Cursor.Position = viewer.PointToScreen(new Point(p.X, p.Y + 10 * step));
					Viewer.Call(form, "dicomViewer1_MouseMove", viewer, new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y + 10 * step, 0));
				}
				Viewer.Call(form, "dicomViewer1_MouseUp", viewer, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y + 20, 0));
				Assert.Equal("CT3", Shown(form));

				// -120 steps forward from CT3 to CT4 and +240 steps back two slices to CT2; the
				// Down and Up keys then step one slice each.
				Wheel(form, p, -120);
				Assert.Equal("CT4", Shown(form));
				Wheel(form, p, 240);
				Assert.Equal("CT2", Shown(form));
				Viewer.Call(form, "dicomViewer1_KeyUp", viewer, new KeyEventArgs(Keys.Down));
				Assert.Equal("CT3", Shown(form));
				Viewer.Call(form, "dicomViewer1_KeyUp", viewer, new KeyEventArgs(Keys.Up));
				Assert.Equal("CT2", Shown(form));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void FrameScroll_WheelAndKeysStepTheMultiFrameImage()
		{
			SelraBexForm form = Viewer.Open(Viewer.Study2);
			try
			{
				DicomImage nm = Viewer.Screen(form).Images[0];
				Point p = Middle(form, 0);
				// Frame reads 1 after a plain wheel step. With frame scrolling on, -240 reaches
				// frame 3, and Up goes back to frame 2.
				Wheel(form, p, -120);
				Assert.Equal(1, nm.Frame);

				Viewer.Click(form, "FrameScrollButton_Click");
				Assert.True(Viewer.Get<ButtonItem>(form, "frameScroll").Checked);
				Wheel(form, p, -240);
				Assert.Equal(3, nm.Frame);
				Viewer.Call(form, "dicomViewer1_KeyUp", Viewer.Screen(form), new KeyEventArgs(Keys.Up));
				Assert.Equal(2, nm.Frame);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void SortButtons_ReorderTheCtSlices_ByInstanceAndPosition()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				Viewer.Get<ButtonItem>(form, "DescendingbuttonItem").RaiseClick();
				// Descending order by Instance Number reverses the four CT slices, yet CT1 stays
				// on screen.
				Assert.Equal("4 3 2 1", Order(form, 0, 4, 0x0020, 0x0013));
				Assert.Equal("CT1", Shown(form));

				Viewer.Get<ButtonItem>(form, "PositionbuttonItem").RaiseClick();
				// Position sorting orders the slices by Image Position (0020,0032), here z from -5
				// to 10, and the CT node's SortMethod becomes Position.
				Assert.Equal(@"-80\-80\-5 -80\-80\0 -80\-80\5 -80\-80\10", Order(form, 0, 4, 0x0020, 0x0032));
				Assert.Equal(ImageSorting.Position, Viewer.Get<List<SeriesNode>>(form, "_seriesCollection")[0].SortMethod);

				Viewer.Get<ButtonItem>(form, "DescendingbuttonItem").RaiseClick();
				Viewer.Get<ButtonItem>(form, "AscendingbuttonItem").RaiseClick();
				Assert.Equal("1 2 3 4", Order(form, 0, 4, 0x0020, 0x0013));
				// After Descending and then Ascending, indices 0 to 3 hold instance numbers 1 to
				// 4, and the MR at indices 4 to 6 holds 1 to 3.
				Assert.Equal("1 2 3", Order(form, 4, 3, 0x0020, 0x0013));

				// Slices without a thickness sort as well.
				foreach (DicomImage ct in Viewer.Screen(form).Images.Cast<DicomImage>().Take(4))
					ct.DataSet.Remove(Keyword.SliceThickness);
				Viewer.Get<ButtonItem>(form, "DescendingbuttonItem").RaiseClick();
				Assert.Equal("4 3 2 1", Order(form, 0, 4, 0x0020, 0x0013));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void ReferenceLines_CutTheOtherSeriesWhereTheSlicePlaneLies()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				using (Answer<ImageLayoutForm>(dialog => { dialog.Rows = 1; dialog.Cols = 2; Ok(dialog); }))
					Viewer.Click(form, "SeriesLayoutButton_Click");
				Viewer.Click(form, "ReferenceLinesButton_Click");
				var lines = Viewer.Get<Dictionary<int, DicomLabel>>(form, "_labelTable");

				// CT1 is the plane z = -5; MR1's pixel (x, y) lies at z = 80 - 5y, so the line is row 17.
				Assert.Equal(new[] { 4 }, lines.Keys);
				// The area is in pixels of the 32-pixel-wide MR image; a height of 0 makes the
				// label a horizontal line.
				Assert.Equal(new RectangleF(0, 17, 32, 0), lines[4].Area);
				Assert.Contains(lines[4], Viewer.Screen(form).Images[4].Labels.Cast<DicomLabel>());

				// MR2 (wheeled to) is the plane x = 0; CT1's pixel (x, y) lies at x = -80 + 5x: column 16.
				Wheel(form, Middle(form, 4), -120);
				// _labelTable is keyed by image index; after the wheel step only CT1, at index 0,
				// carries a line.
				Assert.Equal(new[] { 0 }, lines.Keys);
				Assert.Equal(new RectangleF(16, 0, 0, 32), lines[0].Area);

				Viewer.Click(form, "ReferenceLinesButton_Click");
				// Switching reference lines off empties the table and leaves no label with a
				// yellow pen on any image.
				Assert.Empty(lines);
				Assert.DoesNotContain(Viewer.Screen(form).Images.Cast<DicomImage>(), img => img.Labels.Cast<DicomLabel>().Any(l => l.Pen != null && l.Pen.Color == Color.Yellow));
			}
			finally { form.Dispose(); }
		}

		/// <summary>Starts cine with the handler and returns the CT offsets shown until it stops or count are seen.</summary>
		static string Cine(SelraBexForm form, string mode, string play, int count)
		{
			SeriesNode ct = Viewer.Get<List<SeriesNode>>(form, "_seriesCollection")[0];
			Viewer.Click(form, mode);
			Viewer.Click(form, play);
			// The list starts with the offset before play and then adds only changes, so no value
			// is added twice in a row.
			List<int> seen = new List<int> { ct.DisplayOffset };
			DateTime end = DateTime.Now.AddSeconds(10);
			// The loop ends at count values, when _cineOn clears, or after 10 s, whichever comes
			// first.
			while (seen.Count < count && Viewer.Get<bool>(form, "_cineOn") && DateTime.Now < end)
			{
				Viewer.Pump(form, 10);
				if (ct.DisplayOffset != seen[seen.Count - 1])
					seen.Add(ct.DisplayOffset);
			}
			Viewer.Click(form, "cineStopButton_Click");
			return string.Join(" ", seen);
		}

		[Fact]
		public void Cine_ForwardReverseRepeatOscillate_AndRate()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				using (Answer<CineRateForm>(dialog => { dialog.RateMultiplier = 25; Ok(dialog); }))
					Viewer.Click(form, "cineRateToolStripMenuItem_Click");
				// A rate multiplier of 25 must show up as the image's CineRate of 25.
				Assert.Equal(25f, Viewer.Screen(form).Images[0].CineRate);

				// Forward stops at the last slice, so only four offsets appear although nine were
				// allowed; reverse stops at 0 in the same way.
				Assert.Equal("0 1 2 3", Cine(form, "forwardToolStripMenuItem_Click", "cineNextButton_Click", 9));
				Assert.Equal("3 2 1 0", Cine(form, "reverseToolStripMenuItem_Click", "cinePrevButton_Click", 9));
				// Each run starts where the one before it stopped; for example, forward repeat
				// starts at 1, where oscillate ended. The repeat modes wrap from 3 to 0 and from 0
				// to 3 until the count is reached.
				Assert.Equal("0 1 2 3 2 1 0 1", Cine(form, "oscillToolStripMenuItem_Click", "cineNextButton_Click", 8));
				Assert.Equal("1 2 3 0 1", Cine(form, "forwardRepeatToolStripMenuItem_Click", "cineNextButton_Click", 5));
				Assert.Equal("1 0 3 2", Cine(form, "reverseRepeatToolStripMenuItem_Click", "cinePrevButton_Click", 4));

				// Stop leaves the image where it is.
				Viewer.Pump(form, 300);
				// Reverse repeat stopped at offset 2, which is CT3, and the cine buttons are
				// enabled again.
				Assert.Equal("CT3", Shown(form));
				Assert.True(Viewer.Get<ButtonItem>(form, "cineForward").Enabled);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void Jpeg2000Image_DecodesThroughTheRegisteredCodec_ToCt1sPixels()
		{
			SelraBexForm form = Viewer.Open(Viewer.Study2);
			try
			{
				Viewer.Click(form, "NextSeriesButton_Click");
				Assert.Equal("CTJ2K", Shown(form));
				DicomImage j2k = Viewer.Screen(form).Images[1];
				// The transfer syntax in the file meta header, (0002,0010), must be the JPEG 2000
				// UID.
				Assert.Equal("1.2.840.10008.1.2.4.90", j2k.DataSet.Command[0x0002, 0x0010].ToString());

				DicomImage ct1 = new DicomImage();
				// CT1 is read from the folder that holds the JPEG 2000 file.
				ct1.ReadEncrypted(Path.Combine(Path.GetDirectoryName(((DCSDicomImage)j2k).InstancePath), "CT1"), "");
				foreach (DicomImage img in new[] { j2k, ct1 })
				{
					// Both images get the same window, width 4096 and level 1000, so equal pixel
					// data must give equal bitmaps.
					img.Width = 4096;
					img.Level = 1000;
				}
				using (Bitmap a = j2k.Bitmap())
				using (Bitmap b = ct1.Bitmap())
				{
					for (int y = 0; y < 32; y++)
						for (int x = 0; x < 32; x++)
							Assert.Equal(b.GetPixel(x, y), a.GetPixel(x, y));
					// All 32x32 pixels must match, and the picture must not be flat, so a blank
					// decode does not pass.
					Assert.NotEqual(a.GetPixel(0, 0), a.GetPixel(16, 16));
				}
			}
			finally { form.Dispose(); }
		}
	}
}
