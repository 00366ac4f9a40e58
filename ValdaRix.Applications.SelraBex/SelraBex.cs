/*
 * Collects the helper types around a ribbon-style WinForms form that shows DICOM images: a
 * fragment of the form holding orientation indices, a color table, a shared mutex and delegate
 * types, plus small holders for toolbar buttons and window/level presets. ScreenMap keeps a sort
 * order and a cursor that NextIndex and PrevIndex move with wraparound. Util wraps the
 * OptionsDictionary singleton: its getters log and return the caller's default when a read throws,
 * and its setters assign the value and then persist that single option. The comparers order DICOM
 * images by a coordinate of their position, by instance number or by series UID, and order series
 * nodes by number or date. ResourceUtil turns comma-separated ARGB text into colors and gradient
 * tables, and RemoveOldLogs deletes files older than a given number of days.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using ValdaRix.Dicom.Objects.J2K;
using DevComponents.DotNetBar;
using System.ServiceProcess;
using System.IO;
using System.Threading;
using DevComponents.DotNetBar.Rendering;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Security.AccessControl;
using System.Security.Principal;
using ValdaRix.Common.Logger;
using DicomObjects;
using System.Collections;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        /// <summary>
        /// The orientation indices 0, 1 and 2 are static readonly rather than const, so they are
        /// not compile-time constants and cannot be used as switch case labels.
        /// </summary>
        private static readonly int SAGGITAL = 0;
        private static readonly int CORONAL = 1;
        private static readonly int AXIAL = 2;

        /// <summary>
        /// Holds nine colors, so any index into it must stay within 0..8 or the access throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static Color[] ColorTable = new Color[] { Color.Tomato, Color.Green, Color.SaddleBrown, Color.Cyan, Color.Magenta, Color.Orange, Color.Purple, Color.Aquamarine, Color.Olive };
        private static RectangleF _rect = new RectangleF(0.0f, 0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Being static, one mutex is shared by every instance of the form in the process; it has
        /// no name, so it does not coordinate with other processes.
        /// </summary>
        private static System.Threading.Mutex loadMutex = new System.Threading.Mutex();

        /// <summary>
        /// Delegate types of these shapes (a bool, two strings or a point) are what Control.Invoke
        /// needs when arguments are passed to a control update made from a thread other than the
        /// one that created the control.
        /// </summary>
        private delegate void BuildIconsCallback(bool FastDevice);
        private delegate void ForceUpdateMainFormCallback(bool updateChildren);
        private delegate void SetImageCountTextCallback(string Caption, string strTxt);
        private delegate void SetXYPointCallBack(System.Drawing.PointF p);
        private delegate void ShowExportOptionsCallback(bool bShow);
        private delegate void ShowHideStatusBarCallback(bool bShow);
        private delegate void ShowOtherStatusCallback(string Caption, string strTxt);

    }
    //-----------------------------------------------------------------------------------------------------------------------
    //                             Button Information Class
    //-----------------------------------------------------------------------------------------------------------------------
    public class ButtonInfo
    {
        /// <summary>
        /// Ties a ribbon ButtonItem to a MouseMode and a Cursor; the constructor stores all three
        /// exactly as given, with no null checks.
        /// </summary>
        public ButtonItem btn;
        public MouseMode mode;
        public Cursor cur;

        public ButtonInfo(ButtonItem b, MouseMode m, Cursor c)
        {
            btn = b;
            mode = m;
            cur = c;
        }
    }
    //-----------------------------------------------------------------------------------------------------------------------
    //                             Modality Window Level Preset Class
    //-----------------------------------------------------------------------------------------------------------------------
    public class ModalityWindowLevelPresets
    {
        /// <summary>
        /// Window and level are kept as text; iWindow and iLevel hold 0 until GetWindowValue,
        /// GetLevelValue or ContainsWLValue parses the strings and caches the numbers in them.
        /// </summary>
        public String modality;
        public String presetName;
        public String window;
        public String level;
        public String key;

        public int iWindow;
        public int iLevel;

        public bool containsValidWindowLevel;

        public ModalityWindowLevelPresets(String Modality, String PresetName, String Window, String Level, String Functionkey)
        {
            modality = Modality;
            presetName = PresetName;
            window = Window;
            level = Level;
            key = Functionkey;
        }
        /// <summary>
        /// The label is the preset name, a colon and a space, then the key, so "Lung" with key "F2"
        /// gives "Lung: F2".
        /// </summary>
        public String getButtonLabel()
        {
            return presetName + ": " + key;
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException for text such as "" or "40.5" and returns 0 for a
        /// null string; the parsed number is also cached in iWindow.
        /// </summary>
        public int GetWindowValue()
        {
            iWindow = Convert.ToInt32(window);
            return iWindow;
        }
        public int GetLevelValue()
        {
            iLevel = Convert.ToInt32(level);
            return iLevel;
        }
        /// <summary>
        /// The empty-string branch only presets false; an empty string then makes Convert.ToInt32
        /// throw, and the catch gives the same false. A null string parses as 0 and counts as
        /// valid. If window parses but level fails, iWindow is already updated while the result is
        /// false.
        /// </summary>
        public bool ContainsWLValue()
        {
            bool contains = false;
            if (window == "" || level == "")
            {
                contains = false;
            }
            try
            {
                iWindow = Convert.ToInt32(window);
                iLevel = Convert.ToInt32(level);
                contains = true;
            }
            catch (Exception)
            {
                contains = false;
            }
            return contains;
        }

    }
    public class ScreenMap
    {
        /// <summary>
        /// Grid dimensions default to one row and one column until the constructor assigns the
        /// values it is given.
        /// </summary>
        private int _seriesrows = 1;
        private int _seriescols = 1;
        private List<int> _sortIndexCollection;
        /// <summary>
        /// Cursor into SortIndexCollection that NextIndex and PrevIndex move; it starts at 0, and
        /// assigning a new list does not reset it.
        /// </summary>
        private int _searchStartPos;

        public ScreenMap(int rows, int cols)
        {
            this.SeriesRows = rows;
            this.SeriesCols = cols;
            this.SortIndexCollection = new List<int>();
        }

        public int SeriesRows
        {
            get { return this._seriesrows; }
            set { this._seriesrows = value; }
        }

        public int SeriesCols
        {
            get { return this._seriescols; }
            set { this._seriescols = value; }
        }

        public List<int> SortIndexCollection
        {
            get { return this._sortIndexCollection; }
            set { this._sortIndexCollection = value; }
        }
        public int SearchStartPos
        {
            get { return this._searchStartPos; }
            set { this._searchStartPos = value; }
        }
        /// <summary>
        /// Linear search that returns the position of idx within the sort list, with the first
        /// match winning on duplicates and -1 when absent; for a list [4, 1, 7], SortPosition(7)
        /// returns 2.
        /// </summary>
        public int SortPosition(int idx)
        {
            for (int i = 0; i < this._sortIndexCollection.Count; i++)
            {
                if (idx == this._sortIndexCollection[i])
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Increments and then wraps, so with three entries the cursor goes 0, 1, 2, 0. On an empty
        /// list it becomes 1, which is not less than Count 0, so it resets and returns 0. The
        /// result is a position, and the caller reads the image index at that position.
        /// </summary>
        public int NextIndex()
        {
            this._searchStartPos++;
            if (this._searchStartPos >= this._sortIndexCollection.Count)
            {
                this._searchStartPos = 0;
            }
            return this._searchStartPos;
        }

        /// <summary>
        /// Decrements and wraps to the last entry, so with three entries 0 goes to 2. On an empty
        /// list it returns Count - 1, which is -1.
        /// </summary>
        public int PrevIndex()
        {
            this._searchStartPos--;
            if (this._searchStartPos < 0)
            {
                this._searchStartPos = this._sortIndexCollection.Count - 1;
            }
            return this._searchStartPos;
        }
    }
    /// <summary>
    /// Each getter catches any exception from the options singleton, logs it, and returns the
    /// caller's default. Each setter assigns the value in memory and then calls SaveSingleOption
    /// under FullRegKey, logging rather than rethrowing failures.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Any exception raised while fetching, whatever its cause, yields DefaultValue; a value
        /// returned without an exception, even an empty one, is passed through unchanged.
        /// </summary>
        public static String GetRegString(String OptionName, String DefaultValue)
        {

            String regValue;

            try
            {
                regValue = ValdaRix.Config.OptionsDictionary.GetSingleton().GetString(OptionName);
            }
            catch (Exception x)
            {

                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, String.Format("OptionsDictionary GetString: %{0}, using Default: {1}",
                    x.Message, DefaultValue));

                regValue = DefaultValue;
            }
            return regValue;
        }

        /// <summary>
        /// The in-memory assignment comes before SaveSingleOption, so a failure in the save happens
        /// after the entry has already been set.
        /// </summary>
        public static void SetRegString(String FullRegKey, String OptionName, String value)
        {
            try
            {
                ValdaRix.Config.OptionsDictionary ODict = ValdaRix.Config.OptionsDictionary.GetSingleton();
                ODict[OptionName] = value;
                ODict.SaveSingleOption(FullRegKey, OptionName);

            }
            catch (Exception x)
            {

                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "SetRegString",
                    String.Format("OptionsDictionary SetRegString exception: {0}", x.Message));
            }
        }

        public static bool GetRegBool(String OptionName, bool DefaultValue)
        {
            bool regValue;
            try
            {
                regValue = ValdaRix.Config.OptionsDictionary.GetSingleton().GetBool(OptionName);
            }
            catch (Exception x)
            {
                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "GetRegBool",
                    String.Format("OptionsDictionary GetRegBool exception: {0}", x.Message));
                regValue = DefaultValue;
            }
            return regValue;
        }

        /// <summary>
        /// Booleans are written as the uppercase strings "TRUE" and "FALSE" through SetRegString,
        /// while reading goes through the dictionary's GetBool.
        /// </summary>
        public static void SetRegBool(String FullRegKey, String OptionName, bool value)
        {
            if (value)
                SetRegString(FullRegKey, OptionName, "TRUE");
            else
                SetRegString(FullRegKey, OptionName, "FALSE");
        }

        public static Int32 GetRegInt32(String OptionName, Int32 DefaultValue)
        {
            int regValue;

            try
            {
                regValue = ValdaRix.Config.OptionsDictionary.GetSingleton().GetInt32(OptionName);
            }
            catch (Exception x)
            {
                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "GetRegInt32",
                    String.Format("OptionsDictionary GetInt32: {0}, using Default: {1}", x.Message, DefaultValue));
                regValue = DefaultValue;
            }
            return regValue;
        }

        /// <summary>
        /// Unlike SetRegBool, the Int32 is assigned to the dictionary directly, without first being
        /// turned into text.
        /// </summary>
        public static void SetRegInt32(String FullRegKey, String OptionName, Int32 value)
        {
            try
            {
                ValdaRix.Config.OptionsDictionary ODict = ValdaRix.Config.OptionsDictionary.GetSingleton();
                ODict[OptionName] = value;
                ODict.SaveSingleOption(FullRegKey, OptionName);
            }
            catch (Exception x)
            {

                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "SetRegInt32",
                    String.Format("OptionsDictionary SetRegInt32 exception: {0}", x.Message));
            }
        }

        /// <summary>
        /// The log entry records the full exception text together with the option name.
        /// </summary>
        public static String[] GetRegStringArray(String OptionName, String[] DefaultValue)
        {


            String[] regValue;
            try
            {
                regValue = ValdaRix.Config.OptionsDictionary.GetSingleton().GetStringArray(OptionName);
            }
            catch (Exception x)
            {
                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "GetRegStringArray",
                    String.Format("Caught and exception <<<< {0} using Default {1}", x.ToString(), OptionName));
                regValue = DefaultValue;
            }
            return regValue;
        }

        public static void SetRegStringArray(String FullRegKey, String OptionName, String[] value)
        {

            try
            {
                ValdaRix.Config.OptionsDictionary ODict = ValdaRix.Config.OptionsDictionary.GetSingleton();
                ODict[OptionName] = value;
                ODict.SaveSingleOption(FullRegKey, OptionName);
            }
            catch (Exception x)
            {

                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR,
                    String.Format("OptionsDictionary SetRegStringArray exception: {0}", x.Message));
            }
        }

        public static byte[] GetRegByteArray(String OptionName, byte[] DefaultValue)
        {
            byte[] regValue;
            try
            {
                regValue = ValdaRix.Config.OptionsDictionary.GetSingleton().GetByteArray(OptionName);
            }
            catch (Exception x)
            {
                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "GetRegByteArray",
                   String.Format("OptionsDictionary GetByteArray: %{0}, using Default.", x.Message));
                regValue = DefaultValue;
            }
            return regValue;
        }

        /// <summary>
        /// The singleton is fetched outside the try, so an exception from GetSingleton reaches the
        /// caller, whereas a failure during assignment or saving is only logged.
        /// </summary>
        public static void SetRegByteArray(String FullRegKey, String OptionName, byte[] value)
        {
            ValdaRix.Config.OptionsDictionary ODict = ValdaRix.Config.OptionsDictionary.GetSingleton();
            try
            {
                ODict[OptionName] = value;
                ODict.SaveSingleOption(FullRegKey, OptionName);
            }
            catch (Exception x)
            {
                ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR,"SetRegByteArray",
                    String.Format("OptionsDictionary SetRegByteArray exception: {0}", x.Message));
            }
        }
    }
    /// <summary>
    /// Orders images by the first value of Image Position (Patient), tag (0020,0032). If the value
    /// is not a string array, the as cast yields null and indexing throws. Convert.ToSingle parses
    /// with the current culture. For example, x = "-120.5" and y = "30" compare as -120.5 &lt; 30,
    /// so x sorts first.
    /// </summary>
    public class PositionComparerX : IComparer<DicomImage>
    {

        public int Compare(DicomImage x, DicomImage y)
        {
            DicomImage z = x;
            DicomImage q = y;

            string[] sliceLocZ = z[0x0020, 0x0032].Value as string[];
            string[] sliceLocQ = q[0x0020, 0x0032].Value as string[];

            float ZPosition = Convert.ToSingle(sliceLocZ[0]);
            float QPosition = Convert.ToSingle(sliceLocQ[0]);

            return (ZPosition.CompareTo(QPosition));

        }
    }
    /// <summary>
    /// Same as PositionComparerX but uses the second component, index 1, of (0020,0032).
    /// </summary>
    public class PositionComparerY : IComparer<DicomImage>
    {

        public int Compare(DicomImage x, DicomImage y)
        {
            DicomImage z = x;
            DicomImage q = y;

            string[] sliceLocZ = z[0x0020, 0x0032].Value as string[];
            string[] sliceLocQ = q[0x0020, 0x0032].Value as string[];

            float ZPosition = Convert.ToSingle(sliceLocZ[1]);
            float QPosition = Convert.ToSingle(sliceLocQ[1]);

            return (ZPosition.CompareTo(QPosition));

        }
    }
    /// <summary>
    /// Same as PositionComparerX but uses the third component, index 2, of (0020,0032).
    /// </summary>
    public class PositionComparerZ : IComparer<DicomImage>
    {

        public int Compare(DicomImage x, DicomImage y)
        {
            DicomImage z = x;
            DicomImage q = y;

            string[] sliceLocZ = z[0x0020, 0x0032].Value as string[];
            string[] sliceLocQ = q[0x0020, 0x0032].Value as string[];

            float ZPosition = Convert.ToSingle(sliceLocZ[2]);
            float QPosition = Convert.ToSingle(sliceLocQ[2]);

            return (ZPosition.CompareTo(QPosition));

        }
    }
    /// <summary>
    /// Reads Instance Number (0020,0013) and compares y against x, so larger numbers come first:
    /// for x = 12 and y = 3, 3.CompareTo(12) is negative and x sorts ahead. If either value fails
    /// to convert, the pair is treated as equal.
    /// </summary>
    public class PositionComparerImageNumberDown : IComparer<DicomImage>
    {
        public int Compare(DicomImage x, DicomImage y)
        {
            DicomImage z = x;
            DicomImage q = y;

            try
            {
                Int32 zIntnum = Convert.ToInt32(z[0x0020, 0x0013].Value);
                Int32 qIntnum = Convert.ToInt32(q[0x0020, 0x0013].Value);

                return (qIntnum.CompareTo(zIntnum));
            }
            catch (Exception)
            {
                return (0);
            }
        }
    }
    /// <summary>
    /// Ascending by Instance Number (0020,0013): for x = 3 and y = 12 the result is negative and x
    /// sorts first; if either value fails to convert, the pair is treated as equal.
    /// </summary>
    public class PositionComparerImageNumberUp : IComparer<DicomImage>
    {
        public int Compare(DicomImage x, DicomImage y)
        {
            DicomImage z = x;
            DicomImage q = y;

            try
            {
                Int32 zIntnum = Convert.ToInt32(z[0x0020, 0x0013].Value);
                Int32 qIntnum = Convert.ToInt32(q[0x0020, 0x0013].Value);

                return (zIntnum.CompareTo(qIntnum));

            }
            catch (Exception)
            {

                return (0);
            }
        }
    }

    /// <summary>
    /// Series numbers go through Convert.ToInt64, which is not caught here, so a non-numeric number
    /// throws out of the comparer; List.Sort wraps such exceptions in InvalidOperationException.
    /// </summary>
    public class SeriesNumberComparerClass : IComparer<SeriesNode>
    {
        public int Compare(SeriesNode x, SeriesNode y)
        {
            SeriesNode z = x;
            SeriesNode q = y;

            long  zIntnum = Convert.ToInt64(z.SeriesNumber);
            long qIntnum = Convert.ToInt64(q.SeriesNumber);

            return (zIntnum.CompareTo(qIntnum));

        }

    }
    /// <summary>
    /// String.CompareTo compares the UIDs using the current culture rules, not ordinally.
    /// </summary>
    public class SeriesUIDComparerClass : IComparer<DicomImage>
    {
        public int Compare(DicomImage x, DicomImage y)
        {
            DicomImage z = x;
            DicomImage q = y;

            return (z.SeriesUID.CompareTo(q.SeriesUID)); 

        }

    }
    /// <summary>
    /// Ascending by SeriesDateTime, relying on that property's own CompareTo.
    /// </summary>
    public class SeriesDateTimeComparerClass : IComparer<SeriesNode>
    {
        public int Compare(SeriesNode x, SeriesNode y)
        {
            SeriesNode z = x;
            SeriesNode q = y;
            return (z.SeriesDateTime.CompareTo(q.SeriesDateTime)); 


        }

    }
	
    /// <summary>
    /// Parses text in the order alpha, red, green, blue, as Color.FromArgb expects, so
    /// "255,0,128,0" gives an opaque green. White space around each number is accepted by integer
    /// parsing. Fewer than four parts throws IndexOutOfRangeException, a part outside 0..255 throws
    /// ArgumentException, and any parts after the fourth are ignored.
    /// </summary>
    public class ResourceUtil
    {
        public static Color GetColorFromResource(String ARGBString)
        {
            String[] theColor;
            Color pickedColor;
            char[] delimiter = { ',' };

            theColor = ARGBString.Split(delimiter);
            pickedColor = Color.FromArgb(Convert.ToInt32(theColor[0]), Convert.ToInt32(theColor[1]), Convert.ToInt32(theColor[2]), Convert.ToInt32(theColor[3]));

            return pickedColor;
        }

        /// <summary>
        /// Both strings use the same alpha, red, green, blue parsing as GetColorFromResource; the
        /// first color becomes the first constructor argument of the gradient table, and the second
        /// becomes the second.
        /// </summary>
        public static LinearGradientColorTable GetGradientColorTableFromResource(String ARGBString1, String ARGBString2)
        {
            String[] theColor;
            Color pickedColor1;
            Color pickedColor2;
            char[] delimiter = { ',' };

            theColor = ARGBString1.Split(delimiter);
            pickedColor1 = Color.FromArgb(Convert.ToInt32(theColor[0]), Convert.ToInt32(theColor[1]), Convert.ToInt32(theColor[2]), Convert.ToInt32(theColor[3]));

            theColor = ARGBString2.Split(delimiter);
            pickedColor2 = Color.FromArgb(Convert.ToInt32(theColor[0]), Convert.ToInt32(theColor[1]), Convert.ToInt32(theColor[2]), Convert.ToInt32(theColor[3]));

            return new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(pickedColor1, pickedColor2);

        }

        /// <summary>
        /// Builds the gradient table from a single color, using the table's one-color constructor.
        /// </summary>
        public static LinearGradientColorTable GetGradientColorTableFromResource(String ARGBString1)
        {
            String[] theColor;
            Color pickedColor1;
            char[] delimiter = { ',' };

            theColor = ARGBString1.Split(delimiter);
            pickedColor1 = Color.FromArgb(Convert.ToInt32(theColor[0]), Convert.ToInt32(theColor[1]), Convert.ToInt32(theColor[2]), Convert.ToInt32(theColor[3]));


            return new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(pickedColor1);

        }
    }
    /// <summary>
    /// Scans only the top level of Path for files matching Pattern and deletes those last written
    /// more than PurgeDays days before now; with PurgeDays 30, a file written 31 days ago is
    /// removed. A PurgeDays of 0 removes every matching file written before the moment of the
    /// check. The first exception, such as a locked file, silently ends the whole pass, and files
    /// not yet visited stay in place.
    /// </summary>
    class RemoveOldLogs
    {
        public static void RemoveLogsOlderthan(int PurgeDays, string Path, string Pattern)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(Path);
                FileInfo[] files = d.GetFiles(Pattern);
                foreach (FileInfo file in files)
                {

                    if (file.LastWriteTime < DateTime.Now.AddDays(-PurgeDays))
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
