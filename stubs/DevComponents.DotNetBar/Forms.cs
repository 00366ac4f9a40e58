// Stand-in for DevComponents DotNetBar, written from SelraBex's calls: the form bases
// (Office2007Form, Office2007RibbonForm), MessageBoxEx (hands on to MessageBox), the plain
// controls (PanelEx, LabelX, ButtonX, Controls.TextBoxX, Controls.GroupPanel), SuperTooltip
// (its texts become the items' tooltips) and StyleManager. Styling is kept as plain properties.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Metro.ColorTables;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
    }

    public class Office2007RibbonForm : Form
    {
        public bool EnableGlass { get; set; }
    }

    /// <summary>Message boxes, shown by WinForms' MessageBox.</summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class PanelEx : Panel
    {
        public ItemStyle Style { get; } = new ItemStyle();

        public Color CanvasColor { get; set; }

        public Color DisabledBackColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }
    }

    public class LabelX : Label
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public StringAlignment TextLineAlignment { get; set; }

        public bool WordWrap { get; set; }
    }

    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
    }

    /// <summary>Gives items rich tooltips; here the header and body become the item's tooltip text.</summary>
    public class SuperTooltip : Component
    {
        public SuperTooltipInfo DefaultTooltipSettings { get; set; }

        public string LicenseKey { get; set; }

        /// <summary>
        /// Only BaseItem targets get a tooltip here; a Control passed as item is ignored, while
        /// DotNetBar's SuperTooltip also attaches tooltips to controls.
        /// </summary>
        public void SetSuperTooltip(object item, SuperTooltipInfo info)
        {
            if (item is BaseItem baseItem)
            {
                baseItem.Tooltip = info;
                baseItem.Refresh();
            }
        }
    }

    /// <summary>A tooltip's texts (filled from the form's resources).</summary>
    public class SuperTooltipInfo
    {
        public string HeaderText { get; set; }

        public string BodyText { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(BodyText) ? HeaderText : HeaderText + "\n" + BodyText;
        }
    }

    public class StyleManager : Component
    {
        public StyleManager(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// Only stored: this stub restyles nothing, whereas DotNetBar's StyleManager applies the
        /// chosen style to the application's DotNetBar controls.
        /// </summary>
        public eStyle ManagerStyle { get; set; }

        public MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    public class GroupPanel : Panel
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public ElementStyle Style { get; } = new ElementStyle();

        public ElementStyle StyleMouseDown { get; } = new ElementStyle();

        public ElementStyle StyleMouseOver { get; } = new ElementStyle();

        public Color CanvasColor { get; set; }

        public Color DisabledBackColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }
    }
}
