using Commons;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Chiffrier.Controllers
{
  /// <summary>
  /// Informations an event when an Ecriture has been selected in the contextual menu.
  /// </summary>
  public class RegularisationContextMenu : Commons.SourceGridExtensions.Cells.Controllers.ContextMenuController
  {
    /// <summary>
    /// Fire when an ecriture has been selected in the menu
    /// </summary>
    public event EventHandler<EcritureEventArgs> EcritureDisplayRequested;

    private readonly IRegularisable regularisable;

    
    /// <summary>
    /// Create a new instance of the <see cref="RegularisationContextMenu"/> class.
    /// </summary>
    public RegularisationContextMenu(IRegularisable regularisable)
      :base()
    {
      // The menu cannot be built without an item to read entries from.
      if ((this.regularisable = regularisable) == null)
      {
        throw new ArgumentNullException("regularisable");
      }
    }

    #region ContextMenuController

    /// <summary>
    /// Prepare the context menu
    /// </summary>
    protected override void PrepareMenu(ContextMenu menu)
    {
      base.PrepareMenu(menu);

      // Items from the base are cleared so the menu holds only the entries.
      menu.MenuItems.Clear();

      List<IEcriture> listeEcritures = new List<IEcriture>(
        regularisable.LignesEcriture.
          Select(l => l.Ecriture).Distinct());

      if ( regularisable is ISousLigne)
      {
        ISousLigne s = regularisable as ISousLigne;
        // A sub-line also lists the entries posted to its details, so the menu covers the whole
        // sub-line.
        listeEcritures.AddRange(s.Details.SelectMany(d => d.LignesEcriture.Select(l => l.Ecriture)).Distinct());
      }

      // cree chaque item de menu dans l'ordre des numeros d'ecritures
      foreach (IEcriture ecriture in listeEcritures.Distinct().OrderBy(e => e.NoEcriture))
      {
        string menuName = string.Format(
          "{0}: {1} ({2} $)",
          ecriture.NoEcriture,
          ecriture.Description,
          ecriture.TotalCredit);

        IEcriture currentEcriture = ecriture;
        // Each item's handler reports its own entry, not the last one in the loop.
        MenuItem menuItem = new MenuItem(menuName, (sender, e) =>
        {
          this.EcritureDisplayRequested.Raise(sender, new EcritureEventArgs(currentEcriture));
        });

        menu.MenuItems.Add(menuItem);
      }
    }

    /// <summary>
    /// Uses the same entries as the menu but in gathering order (line entries, then detail
    /// entries), not sorted by NoEcriture. Raises nothing when the item has no entries.
    /// </summary>
    protected override void ShowFirstItem()
    {
      // affiche la description de la première source
      List<IEcriture> listeEcritures = new List<IEcriture>(
        regularisable.LignesEcriture.
          Select(l => l.Ecriture).Distinct());

      if (regularisable is ISousLigne)
      {
        ISousLigne s = regularisable as ISousLigne;
        listeEcritures.AddRange(s.Details.SelectMany(d => d.LignesEcriture.Select(l => l.Ecriture)).Distinct());
      }

      if (listeEcritures.Count > 0) 
      {
        IEcriture ecriture = listeEcritures.FirstOrDefault();

        this.EcritureDisplayRequested.Raise(this, new EcritureEventArgs(ecriture));
      }
    }
    
    #endregion
  }
}
