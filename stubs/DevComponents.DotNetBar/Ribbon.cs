// Stand-in for DevComponents DotNetBar, written from SelraBex's calls: RibbonControl,
// RibbonPanel, RibbonBar and ItemPanel. The ribbon is a WinForms control with a tab strip
// (quick access items, one button per RibbonTabItem, then its other items) above the selected
// tab's RibbonPanel; each RibbonBar shows its items as ToolStrip buttons, split buttons and
// drop-downs with its title underneath, and a panel whose bars are wider than it scrolls
// sideways. Keys listed in a ButtonItem's Shortcuts click it when
// pressed in the ribbon's form. Styling is kept as plain properties and not drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>The ribbon: tab strip on top, the selected tab's panel below.</summary>
    public class RibbonControl : Control, IItemHost, IMessageFilter
    {
        private readonly ToolStrip _strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };

        public RibbonControl()
        {
            Items = new SubItemsCollection(this);
            QuickToolbarItems = new SubItemsCollection(this);
            Dock = DockStyle.Top;
            Controls.Add(_strip);
        }

        protected override Size DefaultSize
        {
            get { return new Size(800, 130); }
        }

        /// <summary>Tabs (RibbonTabItem) and other items of the tab strip.</summary>
        public SubItemsCollection Items { get; }

        /// <summary>Items shown before the tabs.</summary>
        public SubItemsCollection QuickToolbarItems { get; }

        public RibbonTabItem SelectedRibbonTabItem
        {
            get
            {
                foreach (BaseItem item in Items)
                    if (item is RibbonTabItem tab && tab.Checked)
                        return tab;
                return null;
            }
            set
            {
                foreach (BaseItem item in Items)
                    (item as RibbonTabItem)?.SetChecked(item == value);
                UpdatePanels();
            }
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public RibbonSystemText SystemText { get; } = new RibbonSystemText();

        public bool CaptionVisible { get; set; }

        public Font KeyTipsFont { get; set; }

        public eDotNetBarStyle Style { get; set; }

        public int TabGroupHeight { get; set; }

        /// <summary>Shows the selected tab's panel and hides the other tabs' panels.</summary>
        internal void UpdatePanels()
        {
            RibbonTabItem selected = SelectedRibbonTabItem;
            foreach (BaseItem item in Items)
                if (item is RibbonTabItem tab && tab.Panel != null)
                    tab.Panel.Visible = tab == selected;
        }

        void IItemHost.ItemsChanged()
        {
            _strip.Items.Clear();
            BaseItem.BuildViews(_strip.Items, QuickToolbarItems, false);
            if (_strip.Items.Count > 0)
                _strip.Items.Add(new ToolStripSeparator());
            BaseItem.BuildViews(_strip.Items, Items, false);
            UpdatePanels();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Docking runs from the last control to the first, so the strip goes last and the
            // Fill-docked panels get the space below it.
            Controls.SetChildIndex(_strip, Controls.Count - 1);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Application.AddMessageFilter(this);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Application.RemoveMessageFilter(this);
            base.OnHandleDestroyed(e);
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x100;
            // Only keys sent to a window of this ribbon's form count.
            Form form = FindForm();
            if (m.Msg != WM_KEYDOWN || form == null || Control.FromChildHandle(m.HWnd)?.FindForm() != form)
                return false;
            eShortcut key = (eShortcut)(((Keys)(int)m.WParam & Keys.KeyCode) | ModifierKeys);
            var lists = new List<IEnumerable<BaseItem>> { Items, QuickToolbarItems };
            foreach (Control panel in Controls)
                foreach (Control bar in panel.Controls)
                    if (bar is RibbonBar ribbonBar)
                        lists.Add(ribbonBar.Items);
            foreach (IEnumerable<BaseItem> list in lists)
            {
                ButtonItem item = FindShortcut(list, key);
                if (item != null && item.Enabled)
                {
                    item.RaiseClick();
                    return true;
                }
            }
            return false;
        }

        private static ButtonItem FindShortcut(IEnumerable<BaseItem> items, eShortcut key)
        {
            foreach (BaseItem item in items)
            {
                if (item is ButtonItem button && button.Shortcuts.Contains(key))
                    return button;
                ButtonItem found = FindShortcut(item.SubItems, key);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>Texts of the ribbon's own menus and dialogs.</summary>
    public class RibbonSystemText
    {
        public string MaximizeRibbonText { get; set; }

        public string MinimizeRibbonText { get; set; }

        public string QatAddItemText { get; set; }

        public string QatCustomizeMenuLabel { get; set; }

        public string QatCustomizeText { get; set; }

        public string QatDialogAddButton { get; set; }

        public string QatDialogCancelButton { get; set; }

        public string QatDialogCaption { get; set; }

        public string QatDialogCategoriesLabel { get; set; }

        public string QatDialogOkButton { get; set; }

        public string QatDialogPlacementCheckbox { get; set; }

        public string QatDialogRemoveButton { get; set; }

        public string QatPlaceAboveRibbonText { get; set; }

        public string QatPlaceBelowRibbonText { get; set; }

        public string QatRemoveItemText { get; set; }
    }

    /// <summary>A tab's page: its RibbonBars side by side, the last added leftmost; a scroll bar
    /// along the bottom brings in the bars that lie past the right edge.</summary>
    public class RibbonPanel : Panel
    {
        private readonly HScrollBar _scroll = new HScrollBar { Visible = false, SmallChange = 40 };

        public RibbonPanel()
        {
            Dock = DockStyle.Fill;
            Controls.Add(_scroll);
            _scroll.ValueChanged += (sender, e) => PerformLayout();
        }

        public ElementStyle Style { get; } = new ElementStyle();

        public ElementStyle StyleMouseDown { get; } = new ElementStyle();

        public ElementStyle StyleMouseOver { get; } = new ElementStyle();

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public bool ShowFocusRectangle { get; set; }

        public bool DefaultLayout { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Laid out as left-docked bars would be, each as wide as its items need.
            int total = Padding.Horizontal;
            for (int i = Controls.Count - 1; i >= 0; i--)
                if (Controls[i] != _scroll)
                    total += Controls[i].GetPreferredSize(Size.Empty).Width + 2;
            bool scrolls = total > ClientSize.Width && ClientSize.Width > 0;
            _scroll.Visible = scrolls;
            _scroll.SetBounds(0, ClientSize.Height - _scroll.Height, ClientSize.Width, _scroll.Height);
            _scroll.LargeChange = Math.Max(1, ClientSize.Width);
            _scroll.Maximum = Math.Max(0, total - 1);
            int x = Padding.Left - (scrolls ? _scroll.Value : 0);
            int height = Math.Max(0, ClientSize.Height - Padding.Vertical - (scrolls ? _scroll.Height : 0));
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control bar = Controls[i];
                if (bar == _scroll)
                    continue;
                int width = bar.GetPreferredSize(Size.Empty).Width;
                bar.SetBounds(x, Padding.Top, width, height);
                x += width + 2;
            }
        }
    }

    /// <summary>A titled group of items on a ribbon panel.</summary>
    public class RibbonBar : Control, IItemHost
    {
        private const int TitleHeight = 16;
        private readonly ToolStrip _strip = new ToolStrip
        {
            GripStyle = ToolStripGripStyle.Hidden,
            AutoSize = false,
            Dock = DockStyle.None,
            ImageScalingSize = new Size(32, 32)
        };

        public RibbonBar()
        {
            Items = new SubItemsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Controls.Add(_strip);
        }

        /// <summary>Raised after a click on any of the bar's items, sub-items included; sender is the item.</summary>
        public event EventHandler ItemClick;

        public SubItemsCollection Items { get; }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public ElementStyle BackgroundMouseOverStyle { get; } = new ElementStyle();

        public ElementStyle TitleStyle { get; } = new ElementStyle();

        public ElementStyle TitleStyleMouseOver { get; } = new ElementStyle();

        public eDotNetBarStyle Style { get; set; }

        public eOrientation LayoutOrientation { get; set; }

        public eVerticalItemsAlignment VerticalItemAlignment { get; set; }

        public int ItemSpacing { get; set; }

        public bool AutoOverflowEnabled { get; set; }

        public bool ContainerControlProcessDialogKey { get; set; }

        public bool DragDropSupport { get; set; }

        public bool DialogLauncherVisible { get; set; }

        public bool ResizeItemsToFit { get; set; }

        public string LicenseKey { get; set; }

        internal void RaiseItemClick(BaseItem item)
        {
            ItemClick?.Invoke(item, EventArgs.Empty);
        }

        void IItemHost.ItemsChanged()
        {
            _strip.Items.Clear();
            BaseItem.BuildViews(_strip.Items, Items, false);
            foreach (ToolStripItem view in _strip.Items)
                view.TextImageRelation = TextImageRelation.ImageAboveText;
            Parent?.PerformLayout();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int titleWidth = TextRenderer.MeasureText(Text, Font).Width + 8;
            return new Size(Math.Max(_strip.GetPreferredSize(Size.Empty).Width, titleWidth), Height);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            _strip.SetBounds(0, 0, Width, Math.Max(0, Height - TitleHeight));
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
            Parent?.PerformLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle title = new Rectangle(0, Height - TitleHeight, Width, TitleHeight);
            TextRenderer.DrawText(e.Graphics, Text, Font, title, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>A panel for items; SelraBex creates one but adds it nowhere and puts no items in it.</summary>
    public class ItemPanel : Control
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public eOrientation LayoutOrientation { get; set; }

        public bool ContainerControlProcessDialogKey { get; set; }

        public bool DragDropSupport { get; set; }

        public string LicenseKey { get; set; }
    }
}
