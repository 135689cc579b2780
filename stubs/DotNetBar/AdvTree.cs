// Stands in for DevComponents AdvTree (commercial, not served): a tree over the WinForms TreeView
// whose nodes are TreeNodes, raising AfterNodeSelect with the selected Node.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class Node : TreeNode
    {
        private ElementStyle style;
        private TreeNodeCollection hiddenFrom;
        private int hiddenIndex;

        public bool Expanded
        {
            get => IsExpanded;
            set { if (value) Expand(); else Collapse(); }
        }

        /// <summary>A hidden node is taken out of its parent's nodes and put back at the same place when shown.</summary>
        public bool Visible
        {
            get => hiddenFrom == null;
            set
            {
                if (!value && hiddenFrom == null)
                {
                    TreeNodeCollection owner = Parent?.Nodes ?? TreeView?.Nodes;
                    if (owner == null) return;
                    hiddenFrom = owner;
                    hiddenIndex = Index;
                    Remove();
                }
                else if (value && hiddenFrom != null)
                {
                    hiddenFrom.Insert(Math.Min(hiddenIndex, hiddenFrom.Count), this);
                    hiddenFrom = null;
                }
            }
        }

        /// <summary>The node's colours come from the style: the gradient's end colour (or the plain one) and the text colour.</summary>
        public ElementStyle Style
        {
            get => style;
            set
            {
                style = value;
                if (value == null) return;
                Color back = value.BackColor2.IsEmpty || value.BackColor2 == Color.Transparent ? value.BackColor : value.BackColor2;
                if (!back.IsEmpty && back != Color.Transparent) BackColor = back;
                if (!value.TextColor.IsEmpty) ForeColor = value.TextColor;
            }
        }
    }

    public class NodeConnector
    {
        public Color LineColor { get; set; } = SystemColors.ControlDark;
    }

    public class ElementStyleCollection : Collection<ElementStyle>
    {
    }

    public delegate void AdvTreeNodeEventHandler(object sender, AdvTreeNodeEventArgs e);

    public class AdvTreeNodeEventArgs : EventArgs
    {
        public AdvTreeNodeEventArgs(Node node) { Node = node; }

        public Node Node { get; }
    }

    public class AdvTree : TreeView, ISupportInitialize
    {
        private NodeConnector nodesConnector;

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public ElementStyleCollection Styles { get; } = new ElementStyleCollection();
        public ElementStyle NodeStyle { get; set; }
        public bool AllowUserToResizeColumns { get; set; }
        public string LicenseKey { get; set; }

        public NodeConnector NodesConnector
        {
            get => nodesConnector;
            set { nodesConnector = value; if (value != null) LineColor = value.LineColor; }
        }

        public event AdvTreeNodeEventHandler AfterNodeSelect;

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            AfterNodeSelect?.Invoke(this, new AdvTreeNodeEventArgs(e.Node as Node));
        }

        public void BeginInit() => BeginUpdate();

        public void EndInit() => EndUpdate();
    }
}
