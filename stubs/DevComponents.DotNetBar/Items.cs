// Stand-in for DevComponents DotNetBar, written from SelraBex's calls: the items (ButtonItem,
// ComboBoxItem, ItemContainer, RibbonTabItem, Office2007StartButton, QatCustomizeItem) and
// Command. Items are Components; the bars, the ribbon's tab strip and their menus show them as
// WinForms ToolStrip items, rebuilt when the item tree changes and kept in step with Text,
// Image, Checked, Enabled and Visible. A click raises the item's Click, then its Command's
// Executed (sender = the item), then the hosting RibbonBar's ItemClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A control that shows items; told when the items under it change.</summary>
    internal interface IItemHost
    {
        void ItemsChanged();
    }

    /// <summary>The items of a bar, ribbon or item; the owner is that control or item.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        internal readonly object Owner;

        internal SubItemsCollection(object owner)
        {
            Owner = owner;
        }

        internal Control Host
        {
            get { return Owner as Control ?? (Owner as BaseItem)?.Host; }
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            item.ParentCollection = this;
            (Host as IItemHost)?.ItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].ParentCollection = null;
            base.RemoveItem(index);
            (Host as IItemHost)?.ItemsChanged();
        }

        protected override void ClearItems()
        {
            foreach (BaseItem item in this)
                item.ParentCollection = null;
            base.ClearItems();
            (Host as IItemHost)?.ItemsChanged();
        }
    }

    /// <summary>Base of everything a bar, the ribbon or a menu shows.</summary>
    public abstract class BaseItem : Component
    {
        private string _name;
        private string _text = "";
        private bool _visible = true;
        private bool _enabled = true;
        private Command _command;

        /// <summary>The ToolStrip item that shows this item now (null until a host builds it).</summary>
        internal ToolStripItem View;
        internal SuperTooltipInfo Tooltip;

        protected BaseItem()
        {
            SubItems = new SubItemsCollection(this);
        }

        public event EventHandler Click;

        public string Name
        {
            get { return _name; }
            set { _name = value; UpdateView(); }
        }

        public object Tag { get; set; }

        public bool BeginGroup { get; set; }

        public SubItemsCollection SubItems { get; }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? ""; UpdateView(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; UpdateView(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; UpdateView(); }
        }

        /// <summary>The command run when the item is clicked (or a combo's selection changes).</summary>
        public Command Command
        {
            get { return _command; }
            set
            {
                _command?.Items.Remove(this);
                _command = value;
                _command?.Items.Add(this);
            }
        }

        internal SubItemsCollection ParentCollection { get; set; }

        internal Control Host
        {
            get { return ParentCollection?.Host; }
        }

        /// <summary>
        /// Does what a user's click does: Click, then the Command's Executed, then the hosting
        /// RibbonBar's ItemClick, each with this item as sender. A disabled item does nothing.
        /// </summary>
        public virtual void RaiseClick()
        {
            if (!_enabled)
                return;
            Click?.Invoke(this, EventArgs.Empty);
            _command?.Execute(this);
            (Host as RibbonBar)?.RaiseItemClick(this);
        }

        /// <summary>Redraws the item from its current state.</summary>
        public void Refresh()
        {
            UpdateView();
        }

        /// <summary>Makes the ToolStrip item that shows this item; inMenu inside drop-downs.</summary>
        internal virtual ToolStripItem CreateView(bool inMenu)
        {
            ToolStripItem view = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            view.Click += delegate { RaiseClick(); };
            return view;
        }

        internal virtual void UpdateView()
        {
            if (View == null)
                return;
            // Images here are often blank placeholders, so an item without text shows its
            // tooltip header or, failing that, its name.
            View.Text = _text.Length > 0 ? _text : Tooltip?.HeaderText ?? _name;
            View.ToolTipText = Tooltip?.ToString();
            View.Available = _visible;
            View.Enabled = _enabled;
        }

        /// <summary>Adds the views of items to target; containers are flattened and BeginGroup puts a separator first.</summary>
        internal static void BuildViews(ToolStripItemCollection target, IEnumerable<BaseItem> items, bool inMenu)
        {
            foreach (BaseItem item in items)
            {
                if (item.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                if (item is ItemContainer)
                {
                    BuildViews(target, item.SubItems, inMenu);
                    continue;
                }
                item.View = item.CreateView(inMenu);
                item.UpdateView();
                target.Add(item.View);
            }
        }
    }

    /// <summary>A button; with sub-items it becomes a split button or, with AutoExpandOnClick, a drop-down.</summary>
    public class ButtonItem : BaseItem
    {
        private bool _checked;
        private Image _image;

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; UpdateView(); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; UpdateView(); }
        }

        public bool AutoExpandOnClick { get; set; }

        public bool ShowSubItems { get; set; } = true;

        public bool SplitButton { get; set; }

        public eItemAlignment ItemAlignment { get; set; }

        public List<eShortcut> Shortcuts { get; } = new List<eShortcut>();

        public Image ImageSmall { get; set; }

        public eImagePosition ImagePosition { get; set; }

        public eButtonColor ColorTable { get; set; }

        public eButtonStyle ButtonStyle { get; set; }

        public eHotTrackingStyle HotTrackingStyle { get; set; }

        public EllipticalShapeDescriptor Shape { get; set; }

        public Color ForeColor { get; set; }

        public bool CanCustomize { get; set; } = true;

        public bool Stretch { get; set; }

        public bool StopPulseOnMouseOver { get; set; }

        public int SubItemsExpandWidth { get; set; }

        public int ImagePaddingHorizontal { get; set; }

        public int ImagePaddingVertical { get; set; }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            bool drop = SubItems.Count > 0 && (ShowSubItems || AutoExpandOnClick);
            ToolStripItem view;
            if (inMenu)
                view = new ToolStripMenuItem();
            else if (!drop)
                view = new ToolStripButton();
            else if (AutoExpandOnClick)
                view = new ToolStripDropDownButton();
            else
                view = new CheckedSplitButton();
            if (drop)
                BuildViews(((ToolStripDropDownItem)view).DropDownItems, SubItems, true);
            if (view is ToolStripSplitButton split)
                split.ButtonClick += delegate { RaiseClick(); };
            else if (!(view is ToolStripDropDownButton))
                view.Click += delegate { RaiseClick(); };
            if (!inMenu && ItemAlignment == eItemAlignment.Far)
                view.Alignment = ToolStripItemAlignment.Right;
            return view;
        }

        internal override void UpdateView()
        {
            base.UpdateView();
            if (View == null)
                return;
            View.Image = _image;
            if (View is ToolStripButton button)
                button.Checked = _checked;
            else if (View is ToolStripMenuItem menuItem)
                menuItem.Checked = _checked;
            else if (View is CheckedSplitButton split)
                split.Checked = _checked;
        }
    }

    /// <summary>ToolStripSplitButton with a visible Checked state, for checkable split buttons.</summary>
    internal class CheckedSplitButton : ToolStripSplitButton
    {
        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_checked)
                return;
            using (Brush shade = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight)))
                e.Graphics.FillRectangle(shade, ButtonBounds);
            e.Graphics.DrawRectangle(SystemPens.Highlight, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>The application button of the ribbon's quick access toolbar.</summary>
    public class Office2007StartButton : ButtonItem
    {
        public Icon Icon { get; set; }
    }

    /// <summary>Groups items; its sub-items are shown in its place.</summary>
    public class ItemContainer : BaseItem
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public ElementStyle TitleStyle { get; } = new ElementStyle();

        public eOrientation LayoutOrientation { get; set; }

        public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }
    }

    /// <summary>The quick access toolbar's customize entry; SelraBex keeps it hidden.</summary>
    public class QatCustomizeItem : BaseItem
    {
    }

    /// <summary>
    /// A drop-down list. Picking an entry (or setting SelectedItem) runs it like a click, so its
    /// Command's Executed comes with the ComboBoxItem as sender; setting Text only shows the text.
    /// </summary>
    public class ComboBoxItem : BaseItem
    {
        private readonly ToolStripComboBox _combo = new ToolStripComboBox();
        private bool _showingText;
        private string _shownText;
        private bool _fontCombo;

        public ComboBoxItem()
        {
            View = _combo;
            _combo.SelectedIndexChanged += delegate
            {
                if (!_showingText)
                    RaiseClick();
            };
        }

        public ComboBox.ObjectCollection Items
        {
            get { return _combo.Items; }
        }

        public object SelectedItem
        {
            get { return _combo.SelectedItem; }
            set { _combo.SelectedItem = value; }
        }

        /// <summary>When set, the list holds the installed font families' names.</summary>
        public bool FontCombo
        {
            get { return _fontCombo; }
            set
            {
                _fontCombo = value;
                if (value && _combo.Items.Count == 0)
                    foreach (FontFamily family in FontFamily.Families)
                        _combo.Items.Add(family.Name);
            }
        }

        public int ComboWidth
        {
            get { return _combo.Width; }
            set { _combo.Width = value; }
        }

        public int DropDownHeight
        {
            get { return _combo.DropDownHeight; }
            set { _combo.DropDownHeight = value; }
        }

        public int DropDownWidth
        {
            get { return _combo.DropDownWidth; }
            set { _combo.DropDownWidth = value; }
        }

        public int ItemHeight { get; set; }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            return _combo;
        }

        internal override void UpdateView()
        {
            // Text is shown when it changes; other updates leave the user's choice in view.
            if (Text != _shownText)
            {
                _shownText = Text;
                _showingText = true;
                try
                {
                    _combo.Text = Text;
                }
                finally
                {
                    _showingText = false;
                }
            }
            _combo.ToolTipText = Tooltip?.ToString();
            _combo.Available = Visible;
            _combo.Enabled = Enabled;
        }
    }

    /// <summary>A ribbon tab: clicking it selects it, which shows its Panel and hides the others.</summary>
    public class RibbonTabItem : BaseItem
    {
        private bool _checked;
        private RibbonPanel _panel;

        /// <summary>Whether this is the selected tab; setting it true selects it.</summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (value && Host is RibbonControl ribbon)
                    ribbon.SelectedRibbonTabItem = this;
                else
                    SetChecked(value);
            }
        }

        public RibbonPanel Panel
        {
            get { return _panel; }
            set { _panel = value; (Host as RibbonControl)?.UpdatePanels(); }
        }

        internal void SetChecked(bool value)
        {
            _checked = value;
            UpdateView();
        }

        public override void RaiseClick()
        {
            if (Enabled)
                Checked = true;
            base.RaiseClick();
        }

        internal override void UpdateView()
        {
            base.UpdateView();
            if (View is ToolStripButton button)
                button.Checked = _checked;
        }
    }

    /// <summary>
    /// An action shared by items. Executed is raised with the clicked item as sender; Enabled and
    /// Text are handed on to every item that uses the command.
    /// </summary>
    public class Command : Component
    {
        internal readonly List<BaseItem> Items = new List<BaseItem>();
        private bool _enabled = true;
        private string _text = "";

        public Command(IContainer container)
        {
            container?.Add(this);
        }

        public event EventHandler Executed;

        public string Name { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                foreach (BaseItem item in Items)
                    item.Enabled = value;
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                foreach (BaseItem item in Items)
                    item.Text = value;
            }
        }

        internal void Execute(object sender)
        {
            if (_enabled)
                Executed?.Invoke(sender, EventArgs.Empty);
        }
    }

    /// <summary>Shape of the start button; drawing is left to WinForms.</summary>
    public class EllipticalShapeDescriptor
    {
    }
}
