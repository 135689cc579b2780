/*
 * Lets the user pick one item from the chiffrier hierarchy that the injected IChiffrierManager
 * provides, shown as an AdvTree. The constructor creates the designer controls, hooks node
 * selection, then fills the tree once from the manager's sections. The static builders walk down
 * section, ligne, sous-ligne and detail, and each node's Tag holds its domain object. The select
 * button copies the chosen node's Tag into the base Selected property, cancel sets it to null, and
 * both then raise OnManipulationCompleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.UI.Chiffrier
{
    public partial class ChiffrierItemSelector : Commons.FormManagement.ObjectManipulation.ObjectSelector
    {
        private readonly IChiffrierManager _chiffrierManager;
        private AdvTree _ChiffrierTree;
        private Node node1;
        private NodeConnector nodeConnector1;
        private ElementStyle elementStyle1;
        private PanelEx panelEx1;
        private ButtonX _Selectionner;
        private ButtonX _Annuler;

        public ChiffrierItemSelector(IChiffrierManager chiffrierManager)
        {
            // Checked up front because BuildTree, which runs at the end of this constructor, reads
            // _chiffrierManager.Chiffrier.
            if (chiffrierManager == null) throw new ArgumentNullException("chiffrierManager");
            _chiffrierManager = chiffrierManager;

            // Must come before the handler and BuildTree, since _ChiffrierTree is only created
            // inside InitializeComponent.
            InitializeComponent();
            // register event handlers
            _ChiffrierTree.AfterNodeSelect += new AdvTreeNodeEventHandler(_ChiffrierTree_AfterNodeSelect);
            // construcs the tree
            BuildTree();
        }
        private void BuildTree()
        {
            // Removes the placeholder node1 that the designer adds to the tree.
            _ChiffrierTree.Nodes.Clear();
            foreach (ISection section in _chiffrierManager.Chiffrier.Sections)
            {
                this._ChiffrierTree.Nodes.Add(SectionToNode(section));
            }
        }

        private static Node SectionToNode(ISection section)
        {
            // Every node label is built the same way, NoLigne + " - " + Libelle read through
            // IChiffrierItem; for example NoLigne 12 and Libelle "Total" give "12 - Total".
            IChiffrierItem chiffrierItem = ObjectUtils.Cast<IChiffrierItem>(section);
                

            Node sectionNode = new Node
            {
                Name = chiffrierItem.NoLigne + " - " + chiffrierItem.Libelle,
            };
            sectionNode.Text = sectionNode.Name;
            // The Tag holds the original ISection, not the cast item, and it is what
            // _Selectionner_Click returns as the selection.
            sectionNode.Tag = section;
            // Only section nodes get this gradient style; nodes below them keep the tree's default
            // style.
            sectionNode.Style = new ElementStyle
            {
                BackColor = Color.Transparent,
                BackColor2 = Color.LightBlue,
                BackColorGradientAngle = 90
            };

            foreach (ILigne ligne in section.Lignes)
            {
                LigneToNode(ligne, sectionNode);
            }

            return sectionNode;
        }

        private static void LigneToNode(ILigne ligne, Node parentNode)
        {
            var chiffrierItem = ObjectUtils.Cast<IChiffrierItem>(ligne);
            // When AllowDynamic is false, the ligne gets no node of its own: its sous-lignes are
            // attached straight under the section node, so that ligne can never be selected.
            if (ligne.AllowDynamic)
            {
                Node ligneNode = new Node
                {
                    Name = chiffrierItem.NoLigne + " - " + chiffrierItem.Libelle,
                };

                ligneNode.Text = ligneNode.Name;
                ligneNode.Tag = ligne;
                foreach (ISousLigne sousLigne in ligne.SousLignes)
                {
                    ligneNode.Nodes.Add(SousLigneToNode(sousLigne));
                }
                parentNode.Nodes.Add(ligneNode);
            }
            else
            {
                foreach (ISousLigne sousLigne in ligne.SousLignes)
                {
                    parentNode.Nodes.Add(SousLigneToNode(sousLigne));
                }
            }
        }

        private static Node SousLigneToNode(ISousLigne sousligne)
        {
            IChiffrierItem chiffrierItem = ObjectUtils.Cast<IChiffrierItem>(sousligne);

            Node sousligneNode = new Node
            {
                Name = chiffrierItem.NoLigne + " - " + chiffrierItem.Libelle,
            };
            sousligneNode.Text = sousligneNode.Name;
            sousligneNode.Tag = sousligne;
            foreach (IDetail detail in sousligne.Details)
            {
                sousligneNode.Nodes.Add(DetailToNode(detail));
            }

            return sousligneNode;
        }

        /// <summary>
        /// Detail nodes are leaves and have no children.
        /// </summary>
        private static Node DetailToNode(IDetail detail)
        {
            IChiffrierItem chiffrierItem = ObjectUtils.Cast<IChiffrierItem>(detail);
            Node detailNode = new Node
                                  {
                                      Name = chiffrierItem.NoLigne + " - " + chiffrierItem.Libelle,
                                  };
            detailNode.Text = detailNode.Name;
            detailNode.Tag = detail;
            return detailNode;
        }

        private void _ChiffrierTree_AfterNodeSelect(object sender, AdvTreeNodeEventArgs e)
        {
            // The select button starts disabled in the designer, and nothing here disables it
            // again.
            this._Selectionner.Enabled = true;
        }

        private void _Selectionner_Click(object sender, EventArgs e)
        {
            // With no selected node the click does nothing: Selected keeps its value and no
            // completion is raised.
            if (_ChiffrierTree.SelectedNode != null)
            {
                base.Selected = _ChiffrierTree.SelectedNode.Tag;
                this.OnManipulationCompleted();
            }
        }

        private void _Annuler_Click(object sender, EventArgs e)
        {
            // Cancel always clears Selected, so a null value tells callers that nothing was
            // chosen.
            base.Selected = null;
            this.OnManipulationCompleted();
        }
    }
}
