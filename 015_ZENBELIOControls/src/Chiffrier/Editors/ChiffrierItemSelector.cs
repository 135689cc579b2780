/*
 * Shows a drop-down list of chiffrier items (lines, sub-lines and details) to pick one from, and
 * turns key presses on the list into events for its host. SetItems wraps each line in a proxy,
 * groups all entries by full sub-line number, orders each group by kind, then indents and styles
 * the rows, selects the first one and fits the height to the rows. Escape, Return and double-click
 * raise SelectionCompleted, with Escape first emptying the selection. Printable keys and Backspace
 * raise UpdateSearch. SelectedItem reads the item stored in the chosen row's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using Detail = ZENBELIO.Data.Chiffrier.Details.Detail;
using ILedgerBase = ZENBELIO.Data.Chiffrier.IChiffrierItem;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
  public class ChiffrierItemSelector : UserControl
  {
    public EventHandler<PreviewKeyDownEventArgs> UpdateSearch;

    public EventHandler Completed;

    private IContainer components;
    private DevComponents.DotNetBar.Controls.ListViewEx listViewEx1;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader3;
    
    public ChiffrierItemSelector()
    {
      this.InitializeComponent();
      // enlarge list to keep a fixed width
      this.listViewEx1.Resize += this.listViewEx1_Resize;
      this.listViewEx1.PreviewKeyDown += this.listViewEx1_KeyDown;
      this.listViewEx1.KeyDown += this.listViewEx1_KeyDown;
      this.listViewEx1.DoubleClick += listViewEx1_DoubleClick;
    }

    /// <summary>
    /// Passes key presses from the list on to this control's own KeyDown handling, so subscribers
    /// to the UserControl see them.
    /// </summary>
    private void listViewEx1_KeyDown(object sender, KeyEventArgs e)
    {
      base.OnKeyDown(e);
    }

    protected void OnUpdateSearch(PreviewKeyDownEventArgs e)
    {
      if (this.UpdateSearch != null)
      {
        this.UpdateSearch(this, e);
      }
    }

    protected void OnCompleted(PreviewKeyDownEventArgs e)
    {
      if (this.Completed != null)
      {
        this.Completed(this, e);
      }
    }

    private void listViewEx1_DoubleClick(object sender, EventArgs e)
    {
      this.SelectionCompleted.Raise(this, EventArgs.Empty);
    }

    /// <summary>
    /// Up and Down fall through with no event so the list keeps its own row navigation.
    /// </summary>
    private void listViewEx1_KeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
          // clear selection to null
          this.listViewEx1.SelectedItems.Clear();
          
          this.SelectionCompleted.Raise(this, EventArgs.Empty);
          break;
        // Return raises both SelectionCompleted and Completed, while Escape raises only
        // SelectionCompleted.
        case Keys.Return:
          this.SelectionCompleted.Raise(this, EventArgs.Empty);
          this.OnCompleted(e);
          break;
        case Keys.Up:
        case Keys.Down:
          break;
        default:
          // Keys.Space is 32, so a letter such as A (65) or Backspace (8) starts a search update,
          // while Tab (9) does not.
          if (e.KeyValue > (int)Keys.Space || e.KeyValue == (int)Keys.Back)
          {
            this.OnUpdateSearch(e);
          }
          break;
      }
    }

    private void listViewEx1_Resize(object sender, EventArgs e)
    {
      // The description column takes the width the first two leave: a client width of 600 with
      // columns of 80 and 60 gives 460.
      this.columnHeader3.Width = this.listViewEx1.ClientSize.Width - this.columnHeader1.Width - this.columnHeader2.Width;
    }

    public void SetItems(IEnumerable<IChiffrierItem> items)
    {
      // Lines become LigneProxyRegularisable rows, sub-lines pass through as themselves, and any
      // other item is kept unchanged. Nulls are dropped, then ToLookup groups by
      // NoSousLigneComplet in first-appearance order, which follows the NoLigne sort.
      var sortedLedgers = items.OrderBy(i => i.NoLigne).SelectMany(l =>
      {
        if (l is ILigne)
        {
          return BuildLigneItems(l as ILigne);
        }
        else if (l is ISousLigne)
        {
          return BuildSousLigneItems(l as ISousLigne);
        }
        else
        {
          return new IChiffrierItem[] {l};
        }

      }).Where(l => l != null).ToLookup(i => i.NoSousLigneComplet).
        SelectMany(l => l.OrderBy(i =>
          {
            // pour une ligne: proxy pour nouvelle ligne a la plus haute priorite, puis proxy pour nouvelle sous ligne, puis veritable ligne
            // pour une sous ligne: proxy pour nouveau detail a la plus haute priorite, puis veritable sous ligne, puis veritable detail
            if (i is LigneProxyRegularisable)
            {
              // The proxy is not an ILigne, so it gets rank 0 here and the ILigne test below
              // catches only real lines. OrderBy is stable, so items of equal rank keep their
              // order within the group.
              return 0;
            }
            else if (i is ILigne)
            {
              return 1;
            }
            if (i is SousLigneProxyRegularisable)
            {
              return 2;
            }
            if (i is ISousLigne)
            {
              return 3;
            }
            if (i is Detail)
            {
              return 4;
            }

            // Any other kind ranks last in its group.
            return 5;
          }));

      this.listViewEx1.Items.Clear();
      ListViewItem[] arrayItems = sortedLedgers.Select(i =>
        {
          // The columns are the full sub-line number, the GL code and a label. The label is
          // indented by two more spaces per rank: none for a line proxy, 2 for a line, 4 for a
          // sub-line proxy, 6 for a sub-line, 8 for a Detail and 10 otherwise.
          ListViewItem item = new ListViewItem(
            new[]
            {
              i.NoSousLigneComplet, 
              i.CodeGL, 
              i is LigneProxyRegularisable
                ? this.GetLibelle(i)
                : i is ILigne
                  ? "  " + this.GetLibelle(i)
                    : (i is SousLigneProxyRegularisable
                        ? "    " + this.GetLibelle(i)
                        : i is ISousLigne
                            ? "      " + this.GetLibelle(i)
                            : i is Detail
                              ? "        " + this.GetLibelle(i)
                              : "          " + this.GetLibelle(i))
            })
            {
              // The Tag carries the item back out through SelectedItem.
              Tag = i
            };

          // Bold marks the proxy rows that create a new line or detail.
          if (i is LigneProxyRegularisable || i is SousLigneProxyRegularisable)
          {
            // update the format of the item of the new line to make bold style
            foreach (
              ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
              subItem.Font = new Font(subItem.Font, subItem.Font.Style | FontStyle.Bold);
            }
          }

          if (i is Detail)
          {
            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
              subItem.ForeColor = Color.DodgerBlue;
            }
          }
          return item;
        }).ToArray();

      this.listViewEx1.Items.AddRange(arrayItems);

      this.columnHeader1.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
      this.columnHeader2.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

      // select first item preventing a null selection
      if ( this.listViewEx1.Items.Count > 0 )
      {
        // With at least one row, SelectedItem is not null right after loading.
        this.listViewEx1.Items[0].Selected = true;
      }

      // ajuste la hauteur en fonction des n items
      int calculatedHeight = 0;
      // The row heights are summed and capped at MaximumSize.Height (200 in InitializeComponent).
      // For example, 12 rows of 17 pixels give 204, which becomes 200. An empty list gets height
      // 0.
      foreach (ListViewItem item in this.listViewEx1.Items)
      {
        calculatedHeight += item.Bounds.Height;
      }

      this.listViewEx1.Height = Math.Min(calculatedHeight, this.MaximumSize.Height);
      this.Height = this.listViewEx1.Height;
    }

    public IChiffrierItem SelectedItem
    {
      // Null when no row is selected, as after Escape.
      get { return this.listViewEx1.SelectedItems.Count > 0 ? this.listViewEx1.SelectedItems[0].Tag as IChiffrierItem : null; }
    }

    public event EventHandler SelectionCompleted;

    /// <summary>
    /// Stands in for a line. RealTarget returns the line itself when it is IRegularisable.
    /// Otherwise it creates a sub-line labelled with the line's label the first time and caches it
    /// in _sousLigne, so later reads return that same sub-line.
    /// </summary>
    private class LigneProxyRegularisable : IProxyRegularisable, IChiffrierItem
    {
      private readonly ILigne _ligne;
      private ISousLigne _sousLigne;

      public LigneProxyRegularisable(ILigne ligne)
      {
        this._ligne = ligne;
      }

      #region LigneProxyRegularisable implementation of IChiffrierItem

      /// <summary>
      /// The explicit implementation gives the proxy the line's own number as its full sub-line
      /// number, which is the grouping key in SetItems.
      /// </summary>
      string IChiffrierItem.NoSousLigneComplet { get { return this._ligne.NoLigne; } }

      string IChiffrierItem.CodeGL
      {
        get { return this._ligne.CodeGL; }
      }

      #endregion //LigneProxyRegularisable implementation of IChiffrierItem

      #region IProxyRegularisable

      public IRegularisable RealTarget
      {
        get
        {
          if (this._ligne is IRegularisable)
          {
            return (IRegularisable) this._ligne;
          }
          return (this._sousLigne ?? (this._sousLigne = this._ligne.CreateSousLigne(((ILigneChiffrierInfos)this._ligne).Libelle))) as IRegularisable;
        }
      }

      #endregion

      #region IChiffrierItem

      public string NoLigne
      {
        get { return this._ligne.NoLigne; }
      }

      public string CodeGL
      {
        get { return this._ligne.CodeGL; }
      }

      public string Libelle
      {
        get
        {
          return ((ILigneChiffrierInfos)this._ligne).Libelle + " (créer une nouvelle ligne...)";
        }
      }

      #endregion
    }

    /// <summary>
    /// Stands in for a sub-line. RealTarget creates one detail in the sub-line's Details on first
    /// read and caches it in _detail.
    /// </summary>
    private class SousLigneProxyRegularisable : IProxyRegularisable, IChiffrierItem
    {
      private readonly ISousLigne _sousLigne;
      private IDetail _detail;

      public SousLigneProxyRegularisable(ISousLigne sousLigne)
      {
        this._sousLigne = sousLigne;
      }

      #region IProxyRegularisable

      public IRegularisable RealTarget
      {
        get { return this._detail ?? (this._detail = this._sousLigne.Details.CreateDetail()); }
      }

      #endregion //IProxyRegularisable

      #region IChiffrierItem

      public string NoLigne
      {
        get { return this._sousLigne.NoLigne; }
      }

      public string CodeGL
      {
        get { return ((ISousLigneInfos)_sousLigne).CodeGL; }
      }

      public string Libelle
      {
        get
        {
          return GetSousLigneLibelle(_sousLigne) + " (créer un nouveau détail...)";
        }
      }

      public string NoSousLigneComplet
      {
        get 
        {
          // When the parent line does not allow dynamic sub-lines, the plain sub-line number is
          // used instead of the full one.
          if (!_sousLigne.Ligne.AllowDynamic)
          {
            return this._sousLigne.NoLigne;
          }

          return this._sousLigne.NoSousLigneComplet; 
        }
      }

      #endregion
    }

    /// <summary>
    /// Prefixes the label with the 1-based position among the parent's sub-lines, so the third
    /// gives "(3) ". The parent label is added in front only when the two labels differ after
    /// trimming, ignoring case, e.g. "(3) Ventes - Export" rather than "(3) Ventes".
    /// </summary>
    private static string GetSousLigneLibelle(ISousLigne sousLigne)
    {
      string suffix = "(" + ((sousLigne.Ligne.SousLignes.ToList().IndexOf(sousLigne)) + 1).ToString() + ") ";

      if (!String.Equals(((ILigneChiffrierInfos)sousLigne).Libelle.Trim(), ((ILigneChiffrierInfos)sousLigne.Ligne).Libelle.Trim(),
                         StringComparison.InvariantCultureIgnoreCase))
      {
        return suffix + ((ILigneChiffrierInfos)sousLigne.Ligne).Libelle + " - " + ((ILigneChiffrierInfos)sousLigne).Libelle;
      }
      else
      {
        return suffix + ((ILigneChiffrierInfos)sousLigne).Libelle;
      }
    }

    /// <summary>
    /// Sub-lines and Details get labels built from the sub-line; every other item shows its own
    /// Libelle.
    /// </summary>
    private string GetLibelle(IChiffrierItem _item)
    {
      if (_item is ISousLigne)
      {
        return GetSousLigneLibelle(_item as ISousLigne);
      }
      else if (_item is Detail)
      {
        // pour les details on affiche dans l'ordre:
        // (No. sous-ligne) Libelle de la sous-ligne (description du detail)

        Detail detail = _item as Detail;
        // A detail with no description shows as the sub-line label followed by " ()".
        return GetSousLigneLibelle(detail.Parent.SousLigne) + " (" + GetRealDetailDescription(detail) + ")";
      }

      return _item.Libelle;
    }

    private static string GetDetailDescription(Detail detail)
    {
      if (!string.IsNullOrEmpty(detail.Description))
      {
        return detail.Description;
      }
      else
      {
        return "Detail";
      }
    }

    /// <summary>
    /// Returns an empty string instead of a placeholder, so the parentheses in GetLibelle are left
    /// empty.
    /// </summary>
    private static string GetRealDetailDescription(Detail detail)
    {
      if (!string.IsNullOrEmpty(detail.Description))
      {
        return detail.Description;
      }
      else
      {
        return "";
      }
    }

    private static IChiffrierItem[] BuildLigneItems(ILigne ligne)
    {
      IChiffrierItem[] items = new[] { new LigneProxyRegularisable(ligne) };
      return items;
    }

    private static IChiffrierItem[] BuildSousLigneItems(ISousLigne sousLigne)
    {
      return new IChiffrierItem[]{sousLigne};
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a headerless details list docked at the top with full-row, single selection. The
    /// control is limited to 600 by 200.
    /// </summary>
    private void InitializeComponent()
    {
      this.listViewEx1 = new DevComponents.DotNetBar.Controls.ListViewEx();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // listViewEx1
      // 
      this.listViewEx1.Border.Class = "ListViewBorder";
      this.listViewEx1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.listViewEx1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
      this.listViewEx1.Dock = System.Windows.Forms.DockStyle.Top;
      this.listViewEx1.FullRowSelect = true;
      this.listViewEx1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.listViewEx1.Location = new System.Drawing.Point(0, 0);
      this.listViewEx1.MultiSelect = false;
      this.listViewEx1.Name = "listViewEx1";
      this.listViewEx1.Size = new System.Drawing.Size(600, 171);
      this.listViewEx1.TabIndex = 0;
      this.listViewEx1.UseCompatibleStateImageBehavior = false;
      this.listViewEx1.View = System.Windows.Forms.View.Details;
      // 
      // ChiffrierItemSelector
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listViewEx1);
      this.MaximumSize = new System.Drawing.Size(600, 200);
      this.Name = "ChiffrierItemSelector";
      this.Size = new System.Drawing.Size(600, 171);
      this.ResumeLayout(false);
    }
  }
}
