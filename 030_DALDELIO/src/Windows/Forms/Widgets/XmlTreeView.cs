/*
 * Shows an XML string or XmlDocument as a fully expanded tree: Show clears the tree, converts each
 * top-level XML node recursively with TransferNodes, and logs failures rather than throwing them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Shared=DALDELIO.Shared;

namespace DALDELIO.Windows.Forms.Widgets
{
	[Description("XmlDocument viewer")]
	[ToolboxBitmap(typeof(XmlTreeView), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[ToolboxItem(true)]
    public class XmlTreeView : DALDELIO.Windows.Forms.BaseControl
    {
        private System.Windows.Forms.TreeView treeView;

        public XmlTreeView()
        {
            InitializeComponent();
        }

        public void ShowXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            Show(doc);
        }

        /// <summary>
        /// Any exception during conversion is logged and dropped, so the tree may keep only the
        /// nodes added before the failure; layout is resumed either way.
        /// </summary>
        public void Show(XmlDocument doc)
        {
            this.treeView.SuspendLayout();
            try
            {
                this.treeView.Nodes.Clear();
                foreach (XmlNode xn in doc.ChildNodes)
                {
                    this.treeView.Nodes.Add(TransferNodes(xn));
                }
                this.treeView.ExpandAll();
            }
            catch (Exception x)
            {
                DALDELIO.Shared.Tracer.Error(x, "XmlTreeView: Error populating the tree.");
            }
            this.treeView.ResumeLayout();
        }

        private void InitializeComponent()
        {
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.ImageIndex = -1;
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = -1;
            this.treeView.Size = new System.Drawing.Size(150, 150);
            this.treeView.TabIndex = 0;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.treeView });
            this.Name = "XmlTreeView";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Attributes become leading child nodes labelled name=value, followed by the XML child
        /// nodes; e.g. &lt;a x="1"&gt;&lt;b/&gt;&lt;/a&gt; yields a with children x=1 and b.
        /// </summary>
        private TreeNode TransferNodes(XmlNode xnode)
        {
            TreeNode node = new TreeNode(xnode.Name);

            // Non-element nodes such as text have no attribute collection, hence the null check.
            if (xnode.Attributes != null)
                foreach (XmlAttribute xa in xnode.Attributes)
                    node.Nodes.Add(new TreeNode(string.Format("{0}={1}", xa.Name, xa.Value)));

            foreach (XmlNode xnchild in xnode.ChildNodes)
                node.Nodes.Add(TransferNodes(xnchild));

            return node;
        }
    }
}
