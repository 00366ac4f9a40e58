// Stand-in for DevComponents DotNetBar, written from SelraBex's calls: TabControl, TabItem and
// TabControlPanel. The tab control shows one strip button per TabItem (its Text) above the
// selected tab's AttachedControl and hides the other tabs' controls; a click on a tab selects it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class TabControl : Control
    {
        private readonly ToolStrip _strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        private int _selectedTabIndex;

        public TabControl()
        {
            Tabs = new TabsCollection(this);
            Controls.Add(_strip);
        }

        public TabsCollection Tabs { get; }

        /// <summary>The selected tab; a value out of range selects the nearest tab.</summary>
        public int SelectedTabIndex
        {
            get { return Tabs.Count == 0 ? -1 : Math.Max(0, Math.Min(_selectedTabIndex, Tabs.Count - 1)); }
            set { _selectedTabIndex = value; UpdateTabs(); }
        }

        public Font SelectedTabFont { get; set; }

        public bool CanReorderTabs { get; set; }

        public eTabLayoutType TabLayoutType { get; set; }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Docking runs from the last control to the first: the strip first, panels below it.
            Controls.SetChildIndex(_strip, Controls.Count - 1);
        }

        internal void UpdateTabs()
        {
            _strip.Items.Clear();
            int selected = SelectedTabIndex;
            for (int i = 0; i < Tabs.Count; i++)
            {
                int index = i;
                ToolStripButton button = new ToolStripButton(Tabs[i].Text) { Checked = i == selected };
                if (i == selected && SelectedTabFont != null)
                    button.Font = SelectedTabFont;
                button.Click += delegate { SelectedTabIndex = index; };
                _strip.Items.Add(button);
                if (Tabs[i].AttachedControl != null)
                    Tabs[i].AttachedControl.Visible = i == selected;
            }
        }
    }

    public class TabsCollection : Collection<TabItem>
    {
        private readonly TabControl _owner;

        internal TabsCollection(TabControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, TabItem tab)
        {
            base.InsertItem(index, tab);
            tab.Owner = _owner;
            _owner.UpdateTabs();
        }
    }

    /// <summary>One tab: its caption and the control shown while it is selected.</summary>
    public class TabItem : Component
    {
        private Control _attachedControl;
        private string _text;

        public TabItem(IContainer container)
        {
            container?.Add(this);
        }

        internal TabControl Owner { get; set; }

        public string Name { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; Owner?.UpdateTabs(); }
        }

        public Control AttachedControl
        {
            get { return _attachedControl; }
            set { _attachedControl = value; Owner?.UpdateTabs(); }
        }
    }

    /// <summary>The page of a TabItem.</summary>
    public class TabControlPanel : Panel
    {
        public ItemStyle Style { get; } = new ItemStyle();

        public TabItem TabItem { get; set; }
    }
}
