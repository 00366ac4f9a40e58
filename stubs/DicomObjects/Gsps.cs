// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers reading a grayscale softcopy presentation state (DICOM PS3.3 C.10 / C.11) for
// one image: rotation, flip, softcopy VOI window, displayed area, and its graphic and text
// annotations made into labels. Written from the DICOM standard; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using DicomObjects.Enums;

namespace DicomObjects.Utility
{
    internal static class Gsps
    {
        /// <summary>The sequence items that apply to the image: those whose Referenced Image Sequence
        /// names it, or that name no image.</summary>
        static IEnumerable<DicomDataSet> ItemsFor(DicomDataSet ps, int tag, DicomImage image)
        {
            DicomDataSetCollection items = ps[tag].Value as DicomDataSetCollection;
            if (items == null) yield break;
            string uid = image.DataSet[0x00080018].ToString();
            foreach (DicomDataSet item in items)
            {
                DicomDataSetCollection refs = item[0x00081140].Value as DicomDataSetCollection;
                bool applies = refs == null;
                if (refs != null)
                    foreach (DicomDataSet r in refs)
                        applies |= r[0x00081155].ToString() == uid;
                if (applies) yield return item;
            }
        }

        public static int Rotation(DicomDataSet ps)
        {
            int r;
            return int.TryParse(ps[0x00700042].ToString(), out r) ? ((r % 360) + 360) % 360 : 0;
        }

        public static bool Flip(DicomDataSet ps)
        {
            return ps[0x00700041].ToString() == "Y";
        }

        /// <summary>Window from the Softcopy VOI LUT Sequence; when it has none, the image's own
        /// window (if "UseImageWLIfMissingFromPS" is set, the default) or else the full pixel range.</summary>
        public static bool Window(DicomDataSet ps, DicomImage image, out float width, out float center)
        {
            foreach (DicomDataSet item in ItemsFor(ps, 0x00283110, image))
            {
                double w = image.DoubleOf(item, 0x00281051, 0, 0), c = image.DoubleOf(item, 0x00281050, 0, 0);
                if (w > 0)
                {
                    width = (float)w;
                    center = (float)c;
                    return true;
                }
            }
            if (DicomGlobal.GetRegWord("UseImageWLIfMissingFromPS", 1) != 0)
            {
                width = image.Width;
                center = image.Level;
            }
            else
            {
                double max = Math.Pow(2, image.IntOf(0x00280101, 16));
                width = (float)max;
                center = (float)(image.IntOf(0x00280103, 0) == 1 ? 0 : max / 2);
            }
            return false;
        }

        /// <summary>The displayed area (in image pixels) and its scale: 0 for SCALE TO FIT, the
        /// magnification for MAGNIFY, pixel spacing over the viewer's PixelSize for TRUE SIZE.</summary>
        public static bool DisplayedArea(DicomDataSet ps, DicomImage image, out RectangleF region, out float scale)
        {
            foreach (DicomDataSet item in ItemsFor(ps, 0x0070005A, image))
            {
                double x1 = image.DoubleOf(item, 0x00700052, 0, 1), y1 = image.DoubleOf(item, 0x00700052, 1, 1);
                double x2 = image.DoubleOf(item, 0x00700053, 0, image.Columns), y2 = image.DoubleOf(item, 0x00700053, 1, image.Rows);
                region = RectangleF.FromLTRB((float)x1 - 1, (float)y1 - 1, (float)x2, (float)y2);
                scale = 0;
                string mode = item[0x00700100].ToString();
                if (mode == "MAGNIFY")
                    scale = (float)image.DoubleOf(item, 0x00700103, 0, 0);
                else if (mode == "TRUE SIZE" && image.Viewer != null)
                {
                    double spacing = image.DoubleOf(item, 0x00700101, 1, image.DoubleOf(image.DataSet, Keyword.PixelSpacing, 1, 0));
                    if (spacing > 0 && image.Viewer.PixelSize.Width > 0)
                        scale = (float)(spacing / image.Viewer.PixelSize.Width);
                }
                return true;
            }
            region = RectangleF.Empty;
            scale = 0;
            return false;
        }

        /// <summary>The Graphic Annotation Sequence's text and graphic objects for the image, as labels:
        /// PIXEL units in image coordinates, DISPLAY units as fractions of the cell.</summary>
        public static DicomLabelCollection Annotations(DicomDataSet ps, DicomImage image)
        {
            var labels = new DicomLabelCollection();
            foreach (DicomDataSet layer in ItemsFor(ps, 0x00700001, image))
            {
                DicomDataSetCollection texts = layer[0x00700008].Value as DicomDataSetCollection;
                if (texts != null)
                    foreach (DicomDataSet t in texts)
                    {
                        DicomLabel l = new DicomLabel();
                        l.LabelType = LabelType.Text;
                        l.Text = t[0x00700006].ToString();
                        l.AutoSize = true;
                        l.FontIndex = 3;
                        if (t[0x00700010].Exists)
                        {
                            l.ScaleMode = Mode(t[0x00700003].ToString());
                            PointF a = Point(t[0x00700010].Value, 0), b = Point(t[0x00700011].Value, 0);
                            l.Area = RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
                        }
                        else
                        {
                            l.ScaleMode = Mode(t[0x00700004].ToString());
                            PointF a = Point(t[0x00700014].Value, 0);
                            l.Left = a.X;
                            l.Top = a.Y;
                        }
                        labels.Add(l);
                    }
                DicomDataSetCollection graphics = layer[0x00700009].Value as DicomDataSetCollection;
                if (graphics != null)
                    foreach (DicomDataSet g in graphics)
                    {
                        object data = g[0x00700022].Value;
                        int n = data is Array ? ((Array)data).Length / 2 : 0;
                        if (n == 0) continue;
                        DicomLabel l = new DicomLabel();
                        l.ScaleMode = Mode(g[0x00700005].ToString());
                        var pts = new PointF[n];
                        for (int i = 0; i < n; i++) pts[i] = Point(data, i);
                        // Only CIRCLE, ELLIPSE and POINT get their own shapes here. Every other
                        // graphic type, INTERPOLATED included, falls to the default and is drawn
                        // as straight segments between its points, not as the curve the standard
                        // describes for INTERPOLATED.
                        switch (g[0x00700023].ToString())
                        {
                            case "CIRCLE":
                                float r = n > 1 ? (float)Math.Sqrt(Math.Pow(pts[1].X - pts[0].X, 2) + Math.Pow(pts[1].Y - pts[0].Y, 2)) : 1;
                                l.LabelType = LabelType.Ellipse;
                                l.Area = new RectangleF(pts[0].X - r, pts[0].Y - r, 2 * r, 2 * r);
                                break;
                            case "ELLIPSE":
                            case "POINT":
                                float minX = pts[0].X, minY = pts[0].Y, maxX = minX, maxY = minY;
                                foreach (PointF p in pts) { minX = Math.Min(minX, p.X); minY = Math.Min(minY, p.Y); maxX = Math.Max(maxX, p.X); maxY = Math.Max(maxY, p.Y); }
                                l.LabelType = LabelType.Ellipse;
                                l.Area = n == 1 ? new RectangleF(minX - 1, minY - 1, 2, 2) : RectangleF.FromLTRB(minX, minY, maxX, maxY);
                                break;
                            default:
                                bool closed = n > 2 && pts[0] == pts[n - 1];
                                l.LabelType = n == 2 ? LabelType.Line : closed ? LabelType.Polygon : LabelType.PolyLine;
                                l.Area = RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[n - 1].X, pts[n - 1].Y);
                                foreach (PointF p in pts) l.AddPoint(p.X, p.Y);
                                break;
                        }
                        labels.Add(l);
                    }
            }
            return labels;
        }

        static ScaleMode Mode(string units)
        {
            return units == "DISPLAY" ? ScaleMode.Relative : ScaleMode.Image;
        }

        static PointF Point(object value, int index)
        {
            Array a = value as Array;
            if (a == null || a.Length < 2 * index + 2) return PointF.Empty;
            return new PointF(Convert.ToSingle(a.GetValue(2 * index)), Convert.ToSingle(a.GetValue(2 * index + 1)));
        }
    }
}
