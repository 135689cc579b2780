using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Commons;

using ZENBELIO.Controls.Common;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ProprietaireUnique = ZENBELIO.Data.Entreprises.Clients.Proprietaires.ProprietaireUnique;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
  /// <summary>
  /// Contrôle permettant la saisie & l'affichage des propriétaires d'un client
  /// </summary>
  public partial class ProprietairesView : UserControl, IProprietairesControl
  {
    #region "Membres" et propriétés

    //La classe du controleur associé à cette vue
    private readonly ProprietairesController proprietairesController;

    #region Propriété IProprietairesControl Members

    public IProprietaires Proprietaires
    {
      get
      {
        return proprietairesController.Model;
      }
      set
      {
        proprietairesController.Model = value;
      }
    }

    #endregion

    /// <summary>
    /// Crée un nouveau contrôle
    /// </summary>
    public ProprietairesView()
    {
      // The controller is built before InitializeComponent because the Proprietaires property
      // reads and writes its Model, so it must exist before anything else touches the view.
      proprietairesController = new ProprietairesController();
      this.InitializeComponent();

      // This is linked only after InitializeComponent, so any call the controller makes into Add,
      // Remove or Clear finds _DisplayPanel already created.
      proprietairesController.ProprietairesCtrl = this;
    }

    #endregion

    #region Gestion des modifications de l'affichage

    #region Implémentation de IProprietairesControl

    /// <summary>
    /// Ajoute un nouveau propriétaire à l'affichage
    /// </summary>
    /// <param name="proprietaire">Le propriétaire à afficher</param>
    public void Add(IPersonne proprietaire)
    {
      // Calls from another thread are sent to the UI thread, which runs this same method again,
      // and this call returns straight away.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(() => this.Add(proprietaire)));
        return;
      }

      //Suivant le type d'affichage à ajouter
      if (proprietaire is IActionnaire)
      {
        //On crée, on rattache et on affiche l'enregistrement
        ActionnaireItemView itemView = new ActionnaireItemView(false) { Actionnaire = proprietaire.Cast<IActionnaire>() };
        this.HookChildControl(itemView);
        itemView.Dock = DockStyle.Top;
        _DisplayPanel.Controls.Add(itemView);
        // Docked controls are laid out from the last index down, so index 0 (the entry row) sits
        // at the bottom and the header added last sits at the top. Index 1 puts each new owner
        // just above the entry row. This relies on the entry row being at index 0.
        _DisplayPanel.Controls.SetChildIndex(itemView, 1);
      }
      else if (proprietaire is IAdministrateur)
      {
        //On crée, on rattache et on affiche l'enregistrement
        AdministrateurItemView itemView = new AdministrateurItemView(false) { Administrateur = proprietaire.Cast<IAdministrateur>() };
        this.HookChildControl(itemView);
        itemView.Dock = DockStyle.Top;
        _DisplayPanel.Controls.Add(itemView);
        _DisplayPanel.Controls.SetChildIndex(itemView, 1);
      }
      else if (proprietaire is IAssocie)
      {
        //On crée, on rattache et on affiche l'enregistrement
        AssocieItemView itemView = new AssocieItemView(false) { Associe = proprietaire.Cast<IAssocie>() };
        this.HookChildControl(itemView);
        itemView.Dock = DockStyle.Top;
        _DisplayPanel.Controls.Add(itemView);
        _DisplayPanel.Controls.SetChildIndex(itemView, 1);
      }
      else if (proprietaire is IProprietaireUnique)
      {
        // A single owner replaces everything shown, including the entry row and any header, and
        // their handlers are unhooked first.
        this.Clear();
        //On crée, on rattache et on affiche l'enregistrement
        ProprietaireUniqueView itemView = new ProprietaireUniqueView(false) { ProprietaireUnique = proprietaire.Cast<IProprietaireUnique>() };
        this.HookChildControl(itemView);
        itemView.Dock = DockStyle.Top;
        _DisplayPanel.Controls.Add(itemView);
        _DisplayPanel.Controls.SetChildIndex(itemView, 1);
      }
      else
      {
        throw new ArgumentException("Le propriétaire n'est pas un type reconnu pour l'affichage.");
      }
    }

    /// <summary>
    /// Supprime un propriétaire d'un affichage
    /// </summary>
    /// <param name="proprietaire">Le propriétaire à supprimer</param>
    public void Remove(IPersonne proprietaire)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(() => this.Remove(proprietaire)));
        return;
      }

      // The loop stops right after a removal, so the collection is never enumerated after it has
      // changed.
      foreach (var control in _DisplayPanel.Controls)
      {
        if (control is ActionnaireItemView)
        {
          ActionnaireItemView itemView = ((ActionnaireItemView)control);
          // Rows are matched by reference, not by value. Headers match no branch and are skipped.
          // If no row matches, nothing changes.
          if (itemView.Actionnaire != proprietaire.Cast<IActionnaire>())
            continue;

          this.UnhookChildControl(itemView);
          _DisplayPanel.Controls.Remove(itemView);
          break;
        }
        else if (control is AdministrateurItemView)
        {
          AdministrateurItemView itemView = ((AdministrateurItemView)control);
          if (itemView.Administrateur != proprietaire.Cast<IAdministrateur>())
            continue;
          this.UnhookChildControl(itemView);
          _DisplayPanel.Controls.Remove(itemView);
          break;
        }
        else if (control is AssocieItemView)
        {
          AssocieItemView itemView = ((AssocieItemView)control);
          if (itemView.Associe != proprietaire.Cast<IAssocie>())
            continue;
          this.UnhookChildControl(itemView);
          _DisplayPanel.Controls.Remove(itemView);
          break;
        }
        else if (control is ProprietaireUniqueView)
        {
          ProprietaireUniqueView itemView = ((ProprietaireUniqueView)control);
          if (itemView.ProprietaireUnique != proprietaire.Cast<IProprietaireUnique>())
            continue;
          this.UnhookChildControl(itemView);
          _DisplayPanel.Controls.Remove(itemView);
          break;
        }
      }
    }

    /// <summary>
    /// Restaure l'état initial de l'affichage
    /// </summary>
    public void Clear()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(this.Clear));
        return;
      }

      // Handlers are unhooked before the panel is emptied, so removed rows can no longer raise
      // requests through this view. Headers fall through UnhookChildControl unchanged.
      foreach (Control control in _DisplayPanel.Controls)
      {
        this.UnhookChildControl(control);
      }
      _DisplayPanel.Controls.Clear();
    }

    /// <summary>
    /// Adds the entry row and its header for the current kind of owner. It does nothing while the
    /// controller has no model.
    /// </summary>
    public void AddProprietaireCreationControl()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(this.AddProprietaireCreationControl));
        return;
      }

      //Si le parent est bien défini
      if (this.proprietairesController.HasModel)
      {

        // Suivant le type de propriétaires
        Type proprietairesType = this.proprietairesController.Model.GetType();

        // The type must match exactly, so a subclass of these types ends in the ArgumentException
        // below.
        if (proprietairesType == typeof(Actionnaires))
        {
          //Insertion de la ligne en premiere page
          ActionnaireItemView itemView = new ActionnaireItemView(true);
          this.HookChildControl(itemView);
          
          itemView.Dock = DockStyle.Top;
          // The entry row is added before the header, so the header gets the higher index and
          // docks above it.
          _DisplayPanel.Controls.Add(itemView);
          _DisplayPanel.Controls.Add(new ActionnaireHeader() { Dock = DockStyle.Top });
        }
        else if (proprietairesType == typeof(Administrateurs))
        {
          //Insertion de la ligne en premiere page
          AdministrateurItemView itemView = new AdministrateurItemView(true);
          this.HookChildControl(itemView);
          itemView.Dock = DockStyle.Top;
          _DisplayPanel.Controls.Add(itemView);
          _DisplayPanel.Controls.Add(new AdministrateurHeader() { Dock = DockStyle.Top });
        }
        else if (proprietairesType == typeof(Associes))
        {
          //Insertion de la ligne en premiere page
          AssocieItemView itemView = new AssocieItemView(true);
          this.HookChildControl(itemView);
          itemView.Dock = DockStyle.Top;
          _DisplayPanel.Controls.Add(itemView);
          _DisplayPanel.Controls.Add(new AssocieHeader() { Dock = DockStyle.Top });
        }
        else if (proprietairesType == typeof(ProprietaireUnique)) 
        {
          // S'il n'y a aucun item insérer le contrôle de création
          if (_DisplayPanel.Controls.Count < 1)
          {
            // A single owner has no separate entry row. This view is added only when the panel is
            // empty, so it never sits beside a displayed owner.
            ProprietaireUniqueView itemView = new ProprietaireUniqueView(true);
            this.HookChildControl(itemView);
            itemView.Dock = DockStyle.Top;
            _DisplayPanel.Controls.Add(itemView);
          }
        }
        else
        {
          throw new ArgumentException("Le propriétaire n'est pas un type reconnu pour l'affichage.");
        }
      }
    }
    #endregion

    /// <summary>
    /// Rattache les gestionnaires d'évènements pour la gestion des
    /// actions utilisateurs associés aux éléments d'un contrôle
    /// </summary>
    /// <param name="ctrl">Le contrôle dont il faut rattacher les évènements</param>
    private void HookChildControl(Control ctrl)
    {
      // Controls of any other type, such as the headers, get no handlers.
      if (ctrl is ActionnaireItemView)
      {
        ActionnaireItemView itemView = ctrl.Cast<ActionnaireItemView>();
        itemView.PersonneCreateRequest += ControlPersonneCreateRequest;
        itemView.PersonneEditRequest += ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest += ControlCreateRequest;
        itemView.ProprietaireDeleteRequest += ControlDeleteRequest;
      }
      else if (ctrl is AdministrateurItemView)
      {
        AdministrateurItemView itemView = ctrl.Cast<AdministrateurItemView>();
        itemView.PersonneCreateRequest += ControlPersonneCreateRequest;
        itemView.PersonneEditRequest += ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest += ControlCreateRequest;
        itemView.ProprietaireDeleteRequest += ControlDeleteRequest;
      }
      else if (ctrl is AssocieItemView)
      {
        AssocieItemView itemView = ctrl.Cast<AssocieItemView>();
        itemView.PersonneCreateRequest += ControlPersonneCreateRequest;
        itemView.PersonneEditRequest += ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest += ControlCreateRequest;
        itemView.ProprietaireDeleteRequest += ControlDeleteRequest;
      }
      else if (ctrl is ProprietaireUniqueView)
      {
        ProprietaireUniqueView itemView = ctrl.Cast<ProprietaireUniqueView>();
        itemView.PersonneCreateRequest += ControlPersonneCreateRequest;
        itemView.PersonneEditRequest += ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest += ControlCreateRequest;
        itemView.ProprietaireDeleteRequest += ControlDeleteRequest;
      }
    }

    /// <summary>
    /// Dé-rattache les gestionnaires d'évènements pour la gestion des
    /// actions utilisateurs associés aux éléments d'un contrôle
    /// </summary>
    /// <param name="ctrl">Le contrôle dont il faut dé-rattacher les évènements</param>
    private void UnhookChildControl(Control ctrl)
    {
      if (ctrl is ActionnaireItemView)
      {
        ActionnaireItemView itemView = ctrl.Cast<ActionnaireItemView>();
        itemView.PersonneCreateRequest -= ControlPersonneCreateRequest;
        itemView.PersonneEditRequest -= ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest -= ControlCreateRequest;
        itemView.ProprietaireDeleteRequest -= ControlDeleteRequest;
      }
      else if (ctrl is AdministrateurItemView)
      {
        AdministrateurItemView itemView = ctrl.Cast<AdministrateurItemView>();
        itemView.PersonneCreateRequest -= ControlPersonneCreateRequest;
        itemView.PersonneEditRequest -= ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest -= ControlCreateRequest;
        itemView.ProprietaireDeleteRequest -= ControlDeleteRequest;
      }
      else if (ctrl is AssocieItemView)
      {
        AssocieItemView itemView = ctrl.Cast<AssocieItemView>();
        itemView.PersonneCreateRequest -= ControlPersonneCreateRequest;
        itemView.PersonneEditRequest -= ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest -= ControlCreateRequest;
        itemView.ProprietaireDeleteRequest -= ControlDeleteRequest;
      }
      else if (ctrl is ProprietaireUniqueView)
      {
        ProprietaireUniqueView itemView = ctrl.Cast<ProprietaireUniqueView>();
        itemView.PersonneCreateRequest -= ControlPersonneCreateRequest;
        itemView.PersonneEditRequest -= ControlPersonneEditRequest;
        itemView.ProprietaireCreateRequest -= ControlCreateRequest;
        itemView.ProprietaireDeleteRequest -= ControlDeleteRequest;
      }
    }

    #endregion

    #region Gestions des enfants

    /// <summary>
    /// Gestionnaire d'évènement pour propager un évènement de création
    /// </summary>
    /// <param name="sender">Le contrôle à l'origine de la demande</param>
    /// <param name="e">Les paramètres pour la création</param>
    private void ControlCreateRequest(object sender, ProprietairesEventArgs e)
    {
      // The request is raised again with this view as sender, so hosts never see the child row.
      CreateRequest.Raise(this, e);
    }

    /// <summary>
    /// Gestionnaire d'évènement pour propager un évènement de suppression
    /// </summary>
    /// <param name="sender">Le contrôle à l'origine de la demande</param>
    /// <param name="e">Les paramètres pour la suppression</param>
    private void ControlDeleteRequest(object sender, ProprietairesEventArgs e)
    {
      DeleteRequest.Raise(this, e);
    }

    /// <summary>
    /// Gestionnaire d'évènement pour propager l'évènement de création de personnes
    /// </summary>
    /// <param name="sender">Le contrôle envoyeur</param>
    /// <param name="e">Les paramètres pour la demande de création de personne</param>
    private void ControlPersonneCreateRequest(object sender, PersonneEventArgs e)
    {
      // Unlike owner requests, person requests keep the sender of the child row.
      CreatePersonne.Raise(sender, e);

    }

    /// <summary>
    /// Gestionnaire d'évènement pour propager l'évènement d'édition de personnes
    /// </summary>
    /// <param name="sender">Le contrôle envoyeur</param>
    /// <param name="e">Les paramètres pour la demande de modification de personne</param>
    private void ControlPersonneEditRequest(object sender, PersonneEventArgs e)
    {
      EditPersonne.Raise(sender, e);
    }

    #endregion

    #region Evènements publics

    /// <summary>
    /// Définit l'évènement de demande de création d'un propriétaire
    /// </summary>
    public event EventHandler<ProprietairesEventArgs> CreateRequest;
    /// <summary>
    /// Définit l'évènement de demande de suppression d'un propriétaire
    /// </summary>
    public event EventHandler<ProprietairesEventArgs> DeleteRequest;

    /// <summary>
    /// Définit l'évènement de création de personne
    /// </summary>
    public event EventHandler<PersonneEventArgs> CreatePersonne;
    /// <summary>
    /// Définit l'évènement d'editin de personne
    /// </summary>
    public event EventHandler<PersonneEventArgs> EditPersonne;

    #endregion
  }
}
