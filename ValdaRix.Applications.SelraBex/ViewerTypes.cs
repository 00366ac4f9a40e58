using System;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>What a left drag on the viewer does; one value per mode button.</summary>
    public enum MouseMode
    {
        SLICE,
        WINDOWLEVEL,
        ZOOM,
        PAN,
        MAGNIFY,
        LINE,
        ELLIPSE,
        ANGLES,
        PROBE
    }

    /// <summary>Direction of the last mouse move. HORIZONTALNOCHANGE: the vertical position did not change.</summary>
    public enum MouseDirection
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        VERTICALNOCHANGE,
        HORIZONTALNOCHANGE
    }

    /// <summary>How the cine loop runs through a series.</summary>
    public enum CineMode
    {
        Forward,
        Reverse,
        ForwardRepeat,
        ReverseRepeat,
        Oscillate
    }

    /// <summary>Side of the image an anatomical label is placed on.</summary>
    public enum ScreenEdge
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM
    }

    /// <summary>
    /// Order of the images in a series. Stepping with + 1 runs Ascending, Descending, Position and
    /// then UNKNOWN, which callers wrap back to ASCENDING (the same value as Ascending).
    /// </summary>
    public enum ImageSorting
    {
        Ascending,
        Descending,
        Position,
        UNKNOWN,
        ASCENDING = Ascending
    }

    /// <summary>One study of the DICOMDIR, as a row of the study picker.</summary>
    public class DicomDirExamInfo
    {
        public string PatientName { get; set; }
        public string PatientID { get; set; }
        public string Accession { get; set; }
        public string Description { get; set; }
        public string StudyInstanceUID { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string StudyID { get; set; }
        /// <summary>The study's modalities joined with '/', e.g. "CT/PR".</summary>
        public string Modalities { get; set; }
    }

    /// <summary>A window width and level pair from the image's (0028,1051)/(0028,1050).</summary>
    public class WindowLevel
    {
        public WindowLevel(float width, float level)
        {
            Width = width;
            Level = level;
        }

        public float Width { get; set; }
        public float Level { get; set; }
    }

    /// <summary>A vector in patient coordinates, read by component index 0 to 2.</summary>
    public class Vector3
    {
        private readonly double[] _v = new double[3];

        public Vector3()
        {
        }

        public Vector3(double x, double y, double z)
        {
            _v[0] = x;
            _v[1] = y;
            _v[2] = z;
        }

        public double this[int index]
        {
            get { return _v[index]; }
        }

        public static Vector3 CrossProduct(Vector3 a, Vector3 b)
        {
            return new Vector3(a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0]);
        }
    }

    /// <summary>A point of a vendor markup item, in image pixels.</summary>
    public struct XYCoords
    {
        public int X;
        public int Y;
    }
}
