// Stand-in for DevExpress XtraTreeList (the suite is not obtainable here): TreeList shown through an inner Details-mode ListView kept in sync.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle { None }

    public enum ShowButtonModeEnum { Default, ShowForFocusedRow }

    public class TreeListOptionsBehavior
    {
        /// <summary>
        /// This stub stores Editable but never reads it and has no cell editors, while DevExpress
        /// lets the user edit cells in place when Editable is true.
        /// </summary>
        public bool Editable { get; set; } = true;
    }

    public class TreeListOptionsNavigation
    {
        public bool MoveOnEdit { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsView
    {
        /// <summary>
        /// This stub never reads these view options, so grid lines, expand buttons, the indicator
        /// column, root lines and the focus rectangle look the same whatever they are set to.
        /// DevExpress draws or hides each of them by its option.
        /// </summary>
        public bool ShowButtons { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
    }

    /// <summary>The selected nodes, in the order they are shown.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly TreeList _treeList;
        internal readonly List<TreeListNode> Nodes = new List<TreeListNode>();

        internal TreeListMultiSelection(TreeList treeList)
        {
            _treeList = treeList;
        }

        public int Count => Nodes.Count;

        public TreeListNode this[int index] => Nodes[index];

        /// <summary>Selects exactly these nodes (as a user selection does) and raises SelectionChanged.</summary>
        public void Set(IEnumerable<TreeListNode> nodes)
        {
            _treeList.SetSelection(nodes);
        }

        public IEnumerator<TreeListNode> GetEnumerator() => Nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Nodes.GetEnumerator();
    }

    /// <summary>
    /// A list of nodes with one value per column, shown as rows (children after their parent) under the visible
    /// columns' captions. The user selects rows with the mouse; SelectionChanged is raised on every change.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        private readonly ListView _list;
        private readonly Dictionary<TreeListNode, ListViewItem> _items = new Dictionary<TreeListNode, ListViewItem>();
        private bool _syncing;
        private int _loadLevel;

        public TreeList()
        {
            _list = new ListView();
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.HideSelection = false;
            _list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            _list.Dock = DockStyle.Fill;
            _list.SelectedIndexChanged += OnListSelectionChanged;
            Controls.Add(_list);
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            Size = new Size(200, 150);
        }

        public event EventHandler SelectionChanged;

        public TreeListColumnCollection Columns { get; }

        public TreeListNodes Nodes { get; }

        public TreeListMultiSelection Selection { get; }

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        public Rectangle CustomizationFormBounds { get; set; }

        public BorderStyles BorderStyle
        {
            // Every style except NoBorder maps to Fixed3D, so DevExpress's other border styles,
            // such as Simple or Flat, all look alike in this stub.
            get { return _list.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { _list.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        }

        /// <summary>A System.Windows.Forms.ImageList; each row shows the image at its node's ImageIndex.</summary>
        public object SelectImageList
        {
            get { return _list.SmallImageList; }
            set { _list.SmallImageList = value as ImageList; }
        }

        /// <summary>Adds a node under parentNode (top level when null). nodeData is the first column's value or an array of column values.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode(this, nodeData as object[] ?? new[] { nodeData });
            (parentNode?.Nodes ?? Nodes).AddNode(node);
            RefreshRows();
            return node;
        }

        public void ClearNodes()
        {
            Nodes.ClearNodes();
            NodesRemoved();
        }

        public void BeginUnboundLoad()
        {
            _loadLevel++;
        }

        public void EndUnboundLoad()
        {
            _loadLevel = Math.Max(0, _loadLevel - 1);
            RefreshRows();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RefreshColumns();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _list.Font = Font;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _list.Focus();
        }

        internal List<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        internal void RefreshColumns()
        {
            _syncing = true;
            _list.BeginUpdate();
            _list.Columns.Clear();
            foreach (TreeListColumn column in VisibleColumns)
            {
                _list.Columns.Add(column.Caption ?? column.FieldName ?? "", column.Width);
            }
            _list.EndUpdate();
            _syncing = false;
            RefreshRows();
        }

        /// <summary>Rebuilds the rows (depth-first) and re-applies the selection.</summary>
        internal void RefreshRows()
        {
            if (_loadLevel > 0)
            {
                return;
            }
            _syncing = true;
            _list.BeginUpdate();
            _list.MultiSelect = OptionsSelection.MultiSelect;
            _list.Items.Clear();
            _items.Clear();
            // Every node is listed, children right after their parent, and none can be collapsed.
            // DevExpress shows a node's children only while that node is expanded.
            foreach (TreeListNode node in Nodes.AllNodes())
            {
                ListViewItem item = new ListViewItem();
                item.Tag = node;
                _items[node] = item;
                FillItem(node, item);
                _list.Items.Add(item);
                item.Selected = Selection.Nodes.Contains(node);
            }
            _list.EndUpdate();
            _syncing = false;
        }

        internal void RefreshNode(TreeListNode node)
        {
            ListViewItem item;
            if (_items.TryGetValue(node, out item))
            {
                FillItem(node, item);
            }
        }

        private void FillItem(TreeListNode node, ListViewItem item)
        {
            List<TreeListColumn> columns = VisibleColumns;
            item.SubItems.Clear();
            // Depth shows only as two spaces per level before the first column's text. Each value
            // goes through Convert.ToString, so the column's Format is ignored, whereas DevExpress
            // applies it to the displayed text.
            item.Text = columns.Count > 0 ? new string(' ', 2 * node.Level) + node.GetDisplayText(columns[0]) : "";
            for (int i = 1; i < columns.Count; i++)
            {
                item.SubItems.Add(node.GetDisplayText(columns[i]));
            }
            // SelectImageIndex is never read, so a row shows its ImageIndex image whether or not
            // it is focused. DevExpress shows the SelectImageIndex image for the focused node.
            item.ImageIndex = node.ImageIndex;
        }

        /// <summary>Drops removed nodes from the selection and the rows.</summary>
        internal void NodesRemoved()
        {
            HashSet<TreeListNode> remaining = new HashSet<TreeListNode>(Nodes.AllNodes());
            int removed = Selection.Nodes.RemoveAll(n => !remaining.Contains(n));
            RefreshRows();
            if (removed > 0)
            {
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void SetSelection(IEnumerable<TreeListNode> nodes)
        {
            HashSet<TreeListNode> wanted = new HashSet<TreeListNode>(nodes);
            Selection.Nodes.Clear();
            Selection.Nodes.AddRange(Nodes.AllNodes().Where(wanted.Contains));
            _syncing = true;
            foreach (KeyValuePair<TreeListNode, ListViewItem> pair in _items)
            {
                pair.Value.Selected = wanted.Contains(pair.Key);
            }
            _syncing = false;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnListSelectionChanged(object sender, EventArgs e)
        {
            if (_syncing)
            {
                return;
            }
            Selection.Nodes.Clear();
            foreach (ListViewItem item in _list.SelectedItems)
            {
                Selection.Nodes.Add((TreeListNode)item.Tag);
            }
            Selection.Nodes.Sort((a, b) => _items[a].Index.CompareTo(_items[b].Index));
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        /// <summary>
        /// This stub reads none of these options. For example, AllowSize false does not stop the
        /// inner ListView from letting the user resize the column, as it would in DevExpress.
        /// </summary>
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    /// <summary>A column of a tree list: its node values are at its position in Columns; shown when Visible, by VisibleIndex.</summary>
    public class TreeListColumn
    {
        private string _caption;
        private int _visibleIndex = -1;
        private int _width = 75;

        public TreeList TreeList { get; internal set; }

        public string Name { get; set; } = "";

        public string FieldName { get; set; } = "";

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; TreeList?.RefreshColumns(); }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; TreeList?.RefreshColumns(); }
        }

        /// <summary>
        /// This stub stores MinWidth but never reads it, so the inner ListView lets the user narrow
        /// a column below it, which DevExpress prevents.
        /// </summary>
        public int MinWidth { get; set; }

        public FormatInfo Format { get; } = new FormatInfo();

        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();

        public bool Visible
        {
            get { return _visibleIndex >= 0; }
            set
            {
                if (value && _visibleIndex < 0)
                {
                    _visibleIndex = TreeList == null ? 0 : TreeList.Columns.Count(c => c.Visible);
                }
                else if (!value)
                {
                    _visibleIndex = -1;
                }
                TreeList?.RefreshColumns();
            }
        }

        public int VisibleIndex
        {
            get { return _visibleIndex; }
            set { _visibleIndex = value < 0 ? -1 : value; TreeList?.RefreshColumns(); }
        }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> _columns = new List<TreeListColumn>();
        private readonly TreeList _treeList;

        internal TreeListColumnCollection(TreeList treeList)
        {
            _treeList = treeList;
        }

        public TreeListColumn this[int index] => _columns[index];

        /// <summary>The column whose FieldName (or Name) is the given text, or null.</summary>
        public TreeListColumn this[string fieldName] => _columns.FirstOrDefault(c => c.FieldName == fieldName) ?? _columns.FirstOrDefault(c => c.Name == fieldName);

        public int IndexOf(TreeListColumn column) => _columns.IndexOf(column);

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                column.TreeList = _treeList;
                _columns.Add(column);
            }
            _treeList.RefreshColumns();
        }

        public IEnumerator<TreeListColumn> GetEnumerator() => _columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _columns.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A row of a tree list: one value per column (by the column's position in Columns), Tag, images, child nodes.</summary>
    public class TreeListNode
    {
        private readonly TreeList _treeList;
        private readonly List<object> _values;
        private int _imageIndex = -1;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            _treeList = treeList;
            _values = new List<object>(values);
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeListNode ParentNode { get; internal set; }

        public TreeListNodes Nodes { get; }

        public object Tag { get; set; }

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; _treeList.RefreshNode(this); }
        }

        public int SelectImageIndex { get; set; } = -1;

        /// <summary>The value for a column given as a TreeListColumn, its FieldName/Name, or its index in Columns.</summary>
        public object this[object columnId]
        {
            get { return GetValue(columnId); }
            set { SetValue(columnId, value); }
        }

        public object GetValue(object columnId)
        {
            int index = IndexOf(columnId);
            return index >= 0 && index < _values.Count ? _values[index] : null;
        }

        public void SetValue(object columnId, object value)
        {
            int index = IndexOf(columnId);
            if (index < 0)
            {
                return;
            }
            while (_values.Count <= index)
            {
                _values.Add(null);
            }
            _values[index] = value;
            _treeList.RefreshNode(this);
        }

        /// <summary>The text shown for the column.</summary>
        public string GetDisplayText(object columnId) => Convert.ToString(GetValue(columnId));

        private int IndexOf(object columnId)
        {
            switch (columnId)
            {
                case TreeListColumn column:
                    return _treeList.Columns.IndexOf(column);
                case string name:
                    TreeListColumn named = _treeList.Columns[name];
                    return named == null ? -1 : _treeList.Columns.IndexOf(named);
                case int i:
                    return i;
                default:
                    return -1;
            }
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private readonly TreeList _treeList;
        private readonly TreeListNode _parent;

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            _treeList = treeList;
            _parent = parent;
        }

        public int Count => _nodes.Count;

        public TreeListNode this[int index] => _nodes[index];

        public void Remove(TreeListNode node)
        {
            if (_nodes.Remove(node))
            {
                node.ParentNode = null;
                _treeList.NodesRemoved();
            }
        }

        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _nodes.GetEnumerator();

        internal void AddNode(TreeListNode node)
        {
            node.ParentNode = _parent;
            _nodes.Add(node);
        }

        internal void ClearNodes()
        {
            _nodes.Clear();
        }

        /// <summary>These nodes and their descendants, depth-first.</summary>
        internal IEnumerable<TreeListNode> AllNodes()
        {
            foreach (TreeListNode node in _nodes)
            {
                yield return node;
                foreach (TreeListNode child in node.Nodes.AllNodes())
                {
                    yield return child;
                }
            }
        }
    }
}
