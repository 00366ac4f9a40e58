// Stand-in for DevComponents DotNetBar, written from SelraBex's calls: BubbleBar, BubbleBarTab,
// BubbleButton and ClickEventHandler. The bar draws the selected tab's buttons left to right
// at ImageSizeNormal from their Image, and the button under the mouse from its ImageLarge,
// enlarged up to ImageSizeLarge (within the bar's height), with its TooltipText as tooltip.
// Clicking a button raises ButtonClick with the BubbleButton as sender. Tab headers are not drawn.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Handler of BubbleBar.ButtonClick: sender is the BubbleButton, e the mouse click.</summary>
    public delegate void ClickEventHandler(object sender, MouseEventArgs e);

    /// <summary>A strip of image buttons that grow under the mouse.</summary>
    public class BubbleBar : Control, ISupportInitialize
    {
        private const int Spacing = 4;
        private readonly ToolTip _tooltip = new ToolTip();
        private BubbleBarTab _selectedTab;
        private BubbleButton _hover;

        public BubbleBar()
        {
            Tabs = new BubbleBarTabCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public event ClickEventHandler ButtonClick;

        public BubbleBarTabCollection Tabs { get; }

        /// <summary>The tab whose buttons are shown (the first tab when none was chosen).</summary>
        public BubbleBarTab SelectedTab
        {
            get { return _selectedTab ?? (Tabs.Count > 0 ? Tabs[0] : null); }
            set { _selectedTab = value; Invalidate(); }
        }

        public Size ImageSizeNormal { get; set; } = new Size(24, 24);

        public Size ImageSizeLarge { get; set; } = new Size(48, 48);

        public bool TabsVisible { get; set; }

        /// <summary>
        /// Only stored: ButtonBounds ignores it, whereas DotNetBar's BubbleBar lays its buttons out
        /// according to this alignment.
        /// </summary>
        public eBubbleButtonAlignment Alignment { get; set; }

        public bool AntiAlias { get; set; }

        /// <summary>
        /// Never read when painting, so this stub draws no styled background, unlike DotNetBar,
        /// which paints the bar's background from this style.
        /// </summary>
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public ElementStyle ButtonBackAreaStyle { get; } = new ElementStyle();

        public bool ButtonBackgroundStretch { get; set; }

        public BubbleBarTabColors MouseOverTabColors { get; } = new BubbleBarTabColors();

        public BubbleBarTabColors SelectedTabColors { get; } = new BubbleBarTabColors();

        public Font TooltipFont { get; set; }

        public string LicenseKey { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            Invalidate();
        }

        /// <summary>Where button index lies at normal size: left to right along the bottom.</summary>
        private Rectangle ButtonBounds(int index)
        {
            int y = Math.Max(0, ClientSize.Height - ImageSizeNormal.Height - Spacing);
            return new Rectangle(Spacing + index * (ImageSizeNormal.Width + Spacing), y, ImageSizeNormal.Width, ImageSizeNormal.Height);
        }

        private BubbleButton ButtonAt(Point point)
        {
            BubbleBarTab tab = SelectedTab;
            if (tab != null)
                for (int i = 0; i < tab.Buttons.Count; i++)
                    if (ButtonBounds(i).Contains(point))
                        return tab.Buttons[i];
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            BubbleBarTab tab = SelectedTab;
            if (tab == null)
                return;
            int hovered = tab.Buttons.IndexOf(_hover);
            for (int i = 0; i < tab.Buttons.Count; i++)
                if (i != hovered && tab.Buttons[i].Image != null)
                    e.Graphics.DrawImage(tab.Buttons[i].Image, ButtonBounds(i));
            if (hovered < 0)
                return;
            Rectangle normal = ButtonBounds(hovered);
            Image image = _hover.ImageLarge ?? _hover.Image;
            int height = Math.Max(normal.Height, Math.Min(ImageSizeLarge.Height, ClientSize.Height));
            int width = Math.Max(normal.Width, ImageSizeLarge.Width * height / Math.Max(1, ImageSizeLarge.Height));
            int x = Math.Max(0, Math.Min(normal.X + (normal.Width - width) / 2, ClientSize.Width - width));
            if (image != null)
                e.Graphics.DrawImage(image, new Rectangle(x, Math.Max(0, normal.Bottom - height), width, height));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            BubbleButton button = ButtonAt(e.Location);
            if (button == _hover)
                return;
            _hover = button;
            _tooltip.SetToolTip(this, button?.TooltipText);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hover = null;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            BubbleButton button = ButtonAt(e.Location);
            if (button != null)
                ButtonClick?.Invoke(button, e);
        }
    }

    /// <summary>Border colours of the bar's tab headers.</summary>
    public class BubbleBarTabColors
    {
        public Color BorderColor { get; set; }
    }

    public class BubbleBarTabCollection : Collection<BubbleBarTab>
    {
        private readonly BubbleBar _bar;

        internal BubbleBarTabCollection(BubbleBar bar)
        {
            _bar = bar;
        }

        protected override void InsertItem(int index, BubbleBarTab tab)
        {
            base.InsertItem(index, tab);
            tab.Bar = _bar;
            _bar.Invalidate();
        }
    }

    /// <summary>A page of buttons on a BubbleBar.</summary>
    public class BubbleBarTab : Component
    {
        public BubbleBarTab(IContainer container)
        {
            container?.Add(this);
            Buttons = new BubbleButtonCollection(this);
        }

        internal BubbleBar Bar { get; set; }

        public BubbleButtonCollection Buttons { get; }

        public string Name { get; set; }

        public string Text { get; set; }

        public bool Visible { get; set; } = true;

        public Color BackColor { get; set; }

        public Color BackColor2 { get; set; }

        public Color DarkBorderColor { get; set; }

        public Color LightBorderColor { get; set; }

        public Color TextColor { get; set; }

        public eTabItemColor PredefinedColor { get; set; }
    }

    /// <summary>The buttons of a tab; any change redraws the bar.</summary>
    public class BubbleButtonCollection : Collection<BubbleButton>
    {
        private readonly BubbleBarTab _tab;

        internal BubbleButtonCollection(BubbleBarTab tab)
        {
            _tab = tab;
        }

        protected override void InsertItem(int index, BubbleButton button)
        {
            base.InsertItem(index, button);
            button.Tab = _tab;
            _tab.Bar?.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _tab.Bar?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _tab.Bar?.Invalidate();
        }
    }

    /// <summary>A BubbleBar button: Image at normal size, ImageLarge under the mouse.</summary>
    public class BubbleButton : Component
    {
        private Image _image;
        private Image _imageLarge;

        internal BubbleBarTab Tab { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        public string TooltipText { get; set; }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Tab?.Bar?.Invalidate(); }
        }

        public Image ImageLarge
        {
            get { return _imageLarge; }
            set { _imageLarge = value; Tab?.Bar?.Invalidate(); }
        }
    }
}
