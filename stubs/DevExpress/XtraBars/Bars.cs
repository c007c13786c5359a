// Stand-in for DevExpress XtraBars (the suite is not obtainable here): BarManager, bar items and PopupMenu over a ContextMenuStrip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command (menu entry); ItemClick is raised when the user chooses it or PerformClick is called.</summary>
    public class BarItem : Component
    {
        public event ItemClickEventHandler ItemClick;

        public int Id { get; set; }

        public string Caption { get; set; } = "";

        public string Name { get; set; } = "";

        public int ImageIndex { get; set; } = -1;

        public int LargeImageIndex { get; set; } = -1;

        /// <summary>Raises ItemClick as a click of the user does.</summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class LinksInfo : ItemList<LinkPersistInfo>
    {
    }

    public class BarItems : ItemList<BarItem>
    {
    }

    /// <summary>A docking strip of the bar manager (no bars are docked here, so it stays empty).</summary>
    public class BarDockControl : Control
    {
        public BarDockControl()
        {
            TabStop = false;
        }
    }

    public class BarDockControls : IEnumerable<BarDockControl>
    {
        private readonly List<BarDockControl> _controls = new List<BarDockControl>();

        public void Add(BarDockControl control)
        {
            _controls.Add(control);
        }

        public IEnumerator<BarDockControl> GetEnumerator() => _controls.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _controls.GetEnumerator();
    }

    /// <summary>Holds the bar items and their images and attaches popup menus to controls.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        public BarItems Items { get; } = new BarItems();

        public BarDockControls DockControls { get; } = new BarDockControls();

        public Control Form { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>A System.Windows.Forms.ImageList with the items' images (ImageIndex).</summary>
        public object Images { get; set; }

        public object LargeImages { get; set; }

        /// <summary>Opens the menu when the control is clicked with the right mouse button.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            control.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    menu.ShowPopup(control.PointToScreen(e.Location));
                }
            };
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A popup menu listing the items of LinksPersistInfo; choosing one raises that item's ItemClick.</summary>
    public class PopupMenu : Component, ISupportInitialize, IDXDropDownControl
    {
        private ContextMenuStrip _strip;

        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        public BarManager Manager { get; set; }

        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        public string Name { get; set; } = "";

        public void ShowPopup(Point screenLocation)
        {
            HidePopup();
            _strip = new ContextMenuStrip();
            ImageList images = Manager?.Images as ImageList;
            foreach (LinkPersistInfo link in LinksPersistInfo)
            {
                BarItem item = link.Item;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Caption);
                if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
                {
                    entry.Image = images.Images[item.ImageIndex];
                }
                entry.Click += (s, e) => item.PerformClick();
                _strip.Items.Add(entry);
            }
            _strip.Show(screenLocation);
        }

        public void HidePopup()
        {
            if (_strip != null)
            {
                _strip.Close();
                _strip.Dispose();
                _strip = null;
            }
        }

        void IDXDropDownControl.Show(Control control, Point screenLocation)
        {
            ShowPopup(screenLocation);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                HidePopup();
            }
            base.Dispose(disposing);
        }
    }
}
