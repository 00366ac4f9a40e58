// Stand-in for DevComponents DotNetBar, written from SelraBex's calls: the styling types and
// enums (only the values SelraBex names, plus a default where needed), Rendering's
// LinearGradientColorTable, Metro.ColorTables' MetroColorGeneratorParameters and Editors'
// ComboItem. Styles are plain values; nothing here is drawn.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Look of a control or item part.</summary>
    public class ElementStyle
    {
        public string Class { get; set; }

        public eCornerType CornerType { get; set; }

        public int CornerDiameter { get; set; }

        public Color BackColor { get; set; }

        public eColorSchemePart BackColorSchemePart { get; set; }

        public eColorSchemePart BackColor2SchemePart { get; set; }

        public int BackColorGradientAngle { get; set; }

        public Color BorderColor { get; set; }

        public eColorSchemePart BorderColorSchemePart { get; set; }

        public eStyleBorderType BorderTop { get; set; }

        public eStyleBorderType BorderBottom { get; set; }

        public eStyleBorderType BorderLeft { get; set; }

        public eStyleBorderType BorderRight { get; set; }

        public int BorderTopWidth { get; set; }

        public int BorderBottomWidth { get; set; }

        public int BorderLeftWidth { get; set; }

        public int BorderRightWidth { get; set; }

        public int PaddingTop { get; set; }

        public int PaddingBottom { get; set; }

        public int PaddingLeft { get; set; }

        public int PaddingRight { get; set; }

        public eColorSchemePart TextColorSchemePart { get; set; }

        public eStyleTextAlignment TextAlignment { get; set; }

        public eStyleTextAlignment TextLineAlignment { get; set; }
    }

    /// <summary>Look of a PanelEx or TabControlPanel.</summary>
    public class ItemStyle
    {
        public ItemStyleColor BackColor1 { get; } = new ItemStyleColor();

        public ItemStyleColor BackColor2 { get; } = new ItemStyleColor();

        public ItemStyleColor BorderColor { get; } = new ItemStyleColor();

        public ItemStyleColor ForeColor { get; } = new ItemStyleColor();

        public StringAlignment Alignment { get; set; }

        public eBorderType Border { get; set; }

        public eBorderSide BorderSide { get; set; }

        public int GradientAngle { get; set; }
    }

    /// <summary>A colour given directly or as a part of the colour scheme.</summary>
    public class ItemStyleColor
    {
        public Color Color { get; set; }

        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public enum eCornerType { Square, Rounded }

    public enum eButtonColor { Orange, OrangeWithBackground, Office2007WithBackground, BlueOrb }

    public enum eDotNetBarStyle { Office2007, VS2005 }

    public enum eStyle { Office2007Silver }

    public enum eStyleBorderType { None, Solid }

    public enum eBorderType { None, SingleLine }

    [System.Flags]
    public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8 }

    public enum eColorSchemePart { None, PanelBackground, PanelBackground2, PanelBorder, PanelText, ItemBorder }

    public enum eOrientation { Horizontal, Vertical }

    public enum eStyleTextAlignment { Near, Center }

    public enum eVerticalItemsAlignment { Top, Middle, Bottom }

    public enum eHorizontalItemsAlignment { Near, Far }

    public enum eItemAlignment { Near, Far }

    public enum eImagePosition { Left, Top }

    public enum eButtonStyle { Default, TextOnlyAlways }

    public enum eHotTrackingStyle { Default, Glow }

    public enum eTabItemColor { Blue, Green, Yellow }

    public enum eTabLayoutType { FixedWithNavigationBox }

    public enum eBubbleButtonAlignment { Left }

    /// <summary>Key combinations for ButtonItem.Shortcuts, valued as the WinForms keys they stand for.</summary>
    public enum eShortcut
    {
        CtrlB = Keys.Control | Keys.B,
        CtrlI = Keys.Control | Keys.I,
        CtrlU = Keys.Control | Keys.U
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>A gradient from Start to End (a single colour when End is not given).</summary>
    public class LinearGradientColorTable
    {
        public LinearGradientColorTable(Color color)
            : this(color, color)
        {
        }

        public LinearGradientColorTable(Color start, Color end)
        {
            Start = start;
            End = end;
        }

        public Color Start { get; }

        public Color End { get; }
    }
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    /// <summary>The two colours a Metro colour scheme is made from.</summary>
    public class MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
            CanvasColor = canvasColor;
            BaseColor = baseColor;
        }

        public Color CanvasColor { get; }

        public Color BaseColor { get; }
    }
}

namespace DevComponents.Editors
{
    /// <summary>An entry of a ComboBoxItem; shown (and converted to string) as its Text.</summary>
    public class ComboItem
    {
        public string Text { get; set; }

        public override string ToString()
        {
            return Text ?? "";
        }
    }
}

namespace DevComponents.AdvTree
{
    // SelraBex.cs imports DevComponents.AdvTree but uses no type from it; this empty type exists
    // only so that the namespace resolves.
    internal static class NamespacePlaceholder
    {
    }
}
