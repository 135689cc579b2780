using System;
using System.Windows.Forms;

using Commons;

using ZENBELIO.Controls.Common;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
  /// <summary>
  /// Affichage d'un actionnaire
  /// </summary>
  public partial class ActionnaireItemView : UserControl
  {
    #region "Membres" et propriétés

    //Le controleur associé
    private ActionnaireController _ActionnaireController;
    //Pour spécifier le mode de fonctionnement : création ou non
    private bool _IsCreationControl;

    public ActionnaireController ActionnaireController
    {
      get
      {
        return _ActionnaireController;
      }
    }

    public IActionnaire Actionnaire
    {
      get
      {
        return _ActionnaireController.Model;
      }
      set
      {
        _ActionnaireController.Model = value;
      }
    }

    /// <summary>
    /// Créaction d'un contrôle
    /// </summary>
    public ActionnaireItemView(bool _IsCreationControl)
    {
      // Set before anything else, because the constructor uses it to choose between entry and
      // display mode.
      this._IsCreationControl = _IsCreationControl;

      _ActionnaireController = new ActionnaireController();
      // Hooked before InitializeComponent, so model changes are seen from the start.
      _ActionnaireController.ModelChanged += _ActionnaireController_ModelChanged;

      this.InitializeComponent();

      // Subscribed after InitializeComponent, because _Personne is only created there.
      _Personne.PersonneChanged += _Personne_PersonneChanged;

      // An entry row has no model. It only needs a person provider to choose from. A display row
      // binds its inputs to the controller instead.
      if (_IsCreationControl)
      {
        //Mise à disposition du provider de personnes pour le contrôle de saisie
        _Personne.PersonneProvider = ProprietaireUniqueController.PersonneProvider;
      }
      else
      {
        _ActionnaireController.PersonneCtrl = _Personne;
        _ActionnaireController.FonctionCtrl = _Fonction;
        _ActionnaireController.ActionsCtrl = _Actions;
      }
    }

    #endregion

    #region Gestion des évènements associés au contôle de saisie

    /// <summary>
    /// Gèrer les transitions entre actif ou non
    /// </summary>
    private void _ActionnaireController_ModelChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(() => this._ActionnaireController_ModelChanged(sender, e)));
        return;
      }

      // Share, function and delete are usable only while an owner is bound. An entry row keeps
      // them disabled, as set in the designer.
      _Actions.Enabled = _Fonction.Enabled = _Supprimer.Enabled = _ActionnaireController.HasModel;
    }

    /// <summary>
    /// Vérifie la nécessité de créer un nouveau contrôle de saisie
    /// </summary>
    private void _Personne_PersonneChanged(object sender, EventArgs e)
    {
      // Once an owner is bound, choosing a person does not create another owner.
      if (_ActionnaireController.HasModel)
        return;

      //Création du nouveau propriétaire
      if (_Personne.Personne != null)
      {
        // The new owner is only requested here. This row stays an empty entry row, and the host
        // adds the new owner as its own row.
        ProprietaireCreateRequest.Raise(this, new ProprietairesEventArgs(_Personne.Personne));
        //On douche la personne du control, puisqu'elle vient de client
        _Personne.Personne = null;
      }
    }
    /// <summary>
    /// Réagit à la demande de suppression de propriétaire
    /// </summary>
    private void _Supprimer_Click(object sender, EventArgs e)
    {
      if (!_ActionnaireController.HasModel)
        return;
      // The row does not remove itself. The host decides and then calls Remove on the list view.
      ProprietaireDeleteRequest.Raise(this, new ProprietairesEventArgs(_ActionnaireController.Model));
    }
    #endregion

    #region Evènements publics

    /// <summary>
    /// Définit l'évènement de création d'un propriétaire
    /// </summary>
    public event EventHandler<ProprietairesEventArgs> ProprietaireCreateRequest;

    /// <summary>
    /// Définit l'évènement de suppression d'un propriétaire
    /// </summary>
    public event EventHandler<ProprietairesEventArgs> ProprietaireDeleteRequest;

    /// <summary>
    /// Définit l'évènement de création d'une personne
    /// </summary>
    public event EventHandler<PersonneEventArgs> PersonneCreateRequest
    {
      // Subscribing through this row registers the handler directly on _Personne, so unsubscribing
      // must use the same delegate.
      add
      {
        _Personne.CreateRequest += value;
      }
      remove
      {
        _Personne.CreateRequest -= value;
      }
    }
    /// <summary>
    /// Définit l'évènement d'édition d'une personne
    /// </summary>
    public event EventHandler<PersonneEventArgs> PersonneEditRequest
    {
      add
      {
        _Personne.EditRequest += value;
      }
      remove
      {
        _Personne.EditRequest -= value;
      }
    }

    #endregion
  }
}
