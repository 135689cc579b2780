using System;
using Commons;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
	/// <summary>
	///		Permet de contrôler l'interaction entre l'UI et le modèle.
	/// </summary>
	public class AssocieController : IController<IAssocie>, IDisposable
	{
		#region Variables locales

		/// <summary>
		///		Référence vers le fournisseur de personne proposant les personnes
		///		pouvant être liées aux contrôles utilisés.
		/// </summary>
		private static IPersonneProvider _PersonneProvider;
		/// <summary>
		///		Référence vers le contrôle permettant la saisie d'une personne.
		/// </summary>
		private IPersonneControl _PersonneCtrl;
		/// <summary>
		///		Référence vers le contrôle permettant la saisie d'un pourcentage de retrait.
		/// </summary>
		private IPourcentageControl _RetraitsCtrl;
		/// <summary>
		///		Référence vers le contrôle permettant la saisie d'un pourcentage de parts.
		/// </summary>
		private IPourcentageControl _PartsCtrl;
		/// <summary>
		///		Référence vers le contrôle permettant la saisie d'un NAS.
		/// </summary>
		private INASControl _NASCtrl;
		/// <summary>
		///		Element du modèle.
		/// </summary>
		private IAssocie _Model;

		/// <summary>
		///		Fournisseur de personne.
		/// </summary>
		public static IPersonneProvider PersonneProvider
		{
			// Throws rather than return null, so any use before the provider is set fails at once
			// instead of later in a control.
			get
			{
				if (_PersonneProvider == null)
				{
					throw new InvalidOperationException("PersonneProvider doit être définit avant sa première utilisation.");
				}
				else
				{
					return _PersonneProvider;
				}
			}
			// Write-once: a second assignment throws even if the value is the same or null;
			// assigning null first leaves the property still unset.
			set
			{
				if (_PersonneProvider != null)
				{
					throw new InvalidOperationException("PersonneProvider ne peut être définit deux fois.");
				}
				else
				{
					_PersonneProvider = value;
				}
			}
		}

		/// <summary>
		///		Contrôle permettant la saisie d'une personne.
		/// </summary>
		public IPersonneControl PersonneCtrl
		{
			get { return _PersonneCtrl; }
			set { SetPersonneCtrl(value); }
		}

		/// <summary>
		///		Contrôle permettant la saisie d'un pourcentage de retrait.
		/// </summary>
		public IPourcentageControl RetraitsCtrl
		{
			get { return _RetraitsCtrl; }
			set { SetRetraitsCtrl(value); }
		}

		/// <summary>
		///		Contrôle permettant la saisie d'un pourcentage de parts.
		/// </summary>
		public IPourcentageControl PartsCtrl
		{
			get { return _PartsCtrl; }
			set { SetPartsCtrl(value); }
		}

		/// <summary>
		///		Contrôle permettant la saisie d'un NAS.
		/// </summary>
		public INASControl NASCtrl
		{
			get { return _NASCtrl; }
			set { SetNASCtrl(value); }
		}

		/// <summary>
		///		Elément du modèle.
		/// </summary>
		public IAssocie Model
		{
			get { return _Model; }
			set { SetModel(value); }
		}

		/// <summary>
		///		Permet de savoir si un modèle a été définit.
		/// </summary>
		public bool HasModel
		{
			get { return _Model != null; }
		}

		/// <summary>
		///		Permet de savoir si le contrôleur doit tenir compte de changements effectués depuis les interfaces utilisateurs.
		/// </summary>
		public bool AllowChangesFromUI
		{
			get { return _AllowChangesFromUI; }
			set { _AllowChangesFromUI = value; }
		}

		/// <summary>
		///		Permet de changer le modèle contrôlé.
		/// </summary>
		/// <param name="associe">L'élément du modèle à contrôler.</param>
		protected void SetModel(IAssocie associe)
		{
			// Model changes must touch the controls on their own thread; the call is re-posted
			// through the person control and the current call stops there.
			if ((_PersonneCtrl != null) && (this._PersonneCtrl.InvokeRequired))
			{
				_PersonneCtrl.Invoke(new Action(delegate { SetModel(associe); }));
				return;
			}
			// Handlers come off the old model before the field changes, so the old model can no
			// longer push values into controls showing the new one.
			UnregisterModelEvents();
			_Model = associe;
			RegisterModelEvents();
			OnModelChanged();
		}

		/// <summary>
		/// Copies every model value into the attached controls; the flag is cleared first so the
		/// controls' change events, raised by these assignments, are not written back into the
		/// model.
		/// </summary>
		protected virtual void OnModelChanged()
		{
			// With a null model the controls keep their previous values; only the flag toggle and
			// the ModelChanged event happen.
			_AllowChangesFromUI = false;
			if (_Model != null)
			{
				lock (_ControllerLock)
				{
					if (_PersonneCtrl != null)
					{
						_PersonneCtrl.Personne = _Model.Personne;
					}
					if (_RetraitsCtrl != null)
					{
						_RetraitsCtrl.Pourcentage = Model.PourcentageRetraits;
					}
					if (_PartsCtrl != null)
					{
						_PartsCtrl.Pourcentage = Model.PourcentageParts;
					}
					if (_NASCtrl != null)
					{
						_NASCtrl.NAS = Model.NAS;
					}
				}
			}
			_AllowChangesFromUI = true;
			EventExtensions.Raise(ModelChanged, this);
		}

		/// <summary>
		///		Evénement qui est levé lorsque le modèle a été changé.
		/// </summary>
		public event EventHandler ModelChanged;
		#endregion

		/// <summary>
		///		Référence utilisée pour permettre d'éviter les appels récursifs entre le contrôleur et les contrôles.
		/// </summary>
		protected object _ControllerLock = new object();
		/// <summary>
		///		Indique si les changements des contrôles peuvent modifier les propriétés du modèle.
		/// </summary>
		/// <remarks>
		///		Cette propriété est utilisée par le contrôleur pour éviter les cycles d'appel lorsqu'il met à jour,
		///		par rétro-propagaton, les contrôles lors d'un changement d'état du modèle sous-jascent.
		/// </remarks>
		protected bool _AllowChangesFromUI = true;

		/// <summary>
		///		Créé une instance de l'objet AssocieController.
		/// </summary>
		public AssocieController()
		{
		}

		/// <summary>
		/// Leaves the model and control references in place; only the event subscriptions are
		/// removed.
		/// </summary>
		public virtual void Dispose()
		{
			UnregisterModelEvents();
			UnregisterControlEvents();
		}

		#region Traitements sur les contrôles
		/// <summary>
		///		Change le contrôle utilisé pour la saisie d'une personne.
		/// </summary>
		/// <param name="_Control">Le contrôle de saisie d'une personne.</param>
		private void SetPersonneCtrl(IPersonneControl _Control)
		{
			// Detach from the previous control before replacing it, otherwise it would keep
			// writing into the model after being swapped out.
			if (_PersonneCtrl != null)
			{
				_PersonneCtrl.PersonneChanged -= _PersonneCtrl_PersonneChanged;
			}
			_PersonneCtrl = _Control;
			if (_PersonneCtrl != null)
			{
				// Reads the backing field, not the property, so attaching a control before the
				// provider is set does not throw; such a control never gets the provider from
				// here.
				if (_PersonneProvider != null)
				{
					_PersonneCtrl.PersonneProvider = PersonneProvider;
				}
				_PersonneCtrl.PersonneChanged += _PersonneCtrl_PersonneChanged;
			}
		}

		/// <summary>
		///		Change le contrôle utilisé pour la saisie de retrait.
		/// </summary>
		/// <param name="_Control">Le contrôle de saisie de retrait.</param>
		private void SetRetraitsCtrl(IPourcentageControl _Control)
		{
			if (_RetraitsCtrl != null)
			{
				_RetraitsCtrl.PourcentageChanged -= _RetraitsCtrl_PourcentageChanged;
			}
			_RetraitsCtrl = _Control;
			if (_RetraitsCtrl != null)
			{
				_RetraitsCtrl.PourcentageChanged += _RetraitsCtrl_PourcentageChanged;
			}
		}

		/// <summary>
		///		Change le contrôle utilisé pour la saisie de parts.
		/// </summary>
		/// <param name="_Control">Le contrôle de saisie de part.</param>
		private void SetPartsCtrl(IPourcentageControl _Control)
		{
			if (_PartsCtrl != null)
			{
				_PartsCtrl.PourcentageChanged -= _PartsCtrl_PourcentageChanged;
			}
			_PartsCtrl = _Control;
			if (_PartsCtrl != null)
			{
				_PartsCtrl.PourcentageChanged += _PartsCtrl_PourcentageChanged;
			}
		}

		/// <summary>
		///		Change le contrôle utilisé pour la saisie d'un NAS.
		/// </summary>
		/// <param name="_Control">Le contrôle de saisie de NAS.</param>
		private void SetNASCtrl(INASControl _Control)
		{
			if (_NASCtrl != null)
			{
				_NASCtrl.NASChanged -= _NASCtrl_NASChanged;
			}
			_NASCtrl = _Control;
			if (_NASCtrl != null)
			{
				_NASCtrl.NASChanged += _NASCtrl_NASChanged;
			}
		}

		/// <summary>
		///		Enregistre les événements du modèle.
		/// </summary>
		protected virtual void RegisterModelEvents()
		{
			if (_Model != null)
			{
				_Model.PersonneChanged += _Model_PersonneChanged;
				_Model.PourcentageRetraitsChanged += _Model_PourcentageRetraitsChanged;
				_Model.PourcentagePartsChanged += _Model_PourcentagePartsChanged;
				_Model.NASChanged +=	_Model_NASChanged;
			}
		}

		/// <summary>
		///		Désenregistre les événements du modèle.
		/// </summary>
		protected virtual void UnregisterModelEvents()
		{
			if (_Model != null)
			{
				_Model.PersonneChanged -= _Model_PersonneChanged;
				_Model.PourcentageRetraitsChanged -= _Model_PourcentageRetraitsChanged;
				_Model.PourcentagePartsChanged -= _Model_PourcentagePartsChanged;
				_Model.NASChanged -=	_Model_NASChanged;
			}
		}

		protected virtual void UnregisterControlEvents()
		{
			if (_PersonneCtrl!= null)
			{
				_PersonneCtrl.PersonneChanged -= _PersonneCtrl_PersonneChanged;
			}
			if (_RetraitsCtrl != null)
			{
				_RetraitsCtrl.PourcentageChanged -= _RetraitsCtrl_PourcentageChanged;
			}
			if (_PartsCtrl != null)
			{
				_PartsCtrl.PourcentageChanged -= _PartsCtrl_PourcentageChanged;
			}
			if (_NASCtrl != null)
			{
				_NASCtrl.NASChanged -=	_NASCtrl_NASChanged;
			}
		}
		#endregion

		#region Gestionnaires des événements
		/// <summary>
		/// Control to model direction; ignored while the controller itself is pushing model values
		/// into the controls.
		/// </summary>
		private void _PersonneCtrl_PersonneChanged(object sender, EventArgs e)
		{
			if (_AllowChangesFromUI)
			{
				if (this.Model != null)
				{
					_Model.Personne = _PersonneCtrl.Personne;
				}
			}
		}

		/// <summary>
		/// Model to control direction; may be raised from a worker thread, hence the marshalling
		/// onto the control's thread below.
		/// </summary>
		private void _Model_PersonneChanged(object sender, EventArgs e)
		{
			if (_PersonneCtrl == null)
			{
				return;
			}
			if (_PersonneCtrl.InvokeRequired)
			{
				_PersonneCtrl.Invoke(new Action(() => _Model_PersonneChanged(sender, e)));
				return;
			}
			// The flag is dropped around the assignment so the control's resulting PersonneChanged
			// does not write the same value back and loop.
			lock (_ControllerLock)
			{
				_AllowChangesFromUI = false;
				_PersonneCtrl.Personne = _Model.Personne;
				_AllowChangesFromUI = true;
			}
		}

		private void _RetraitsCtrl_PourcentageChanged(object sender, EventArgs e)
		{
			if (_AllowChangesFromUI)
			{
				if (this.Model != null)
				{
					_Model.PourcentageRetraits = _RetraitsCtrl.Pourcentage;
				}
			}
		}

		private void _Model_PourcentageRetraitsChanged(object sender, EventArgs e)
		{
			if (_RetraitsCtrl == null)
			{
				return;
			}
			if (_RetraitsCtrl.InvokeRequired)
			{
				_RetraitsCtrl.Invoke(new Action(() => _Model_PourcentageRetraitsChanged(sender, e)));
				return;
			}
			lock (_ControllerLock)
			{
				_AllowChangesFromUI = false;
				_RetraitsCtrl.Pourcentage = _Model.PourcentageRetraits;
				_AllowChangesFromUI = true;
			}
		}

		private void _PartsCtrl_PourcentageChanged(object sender, EventArgs e)
		{
			if (_AllowChangesFromUI)
			{
				if (this.Model != null)
				{
					_Model.PourcentageParts = _PartsCtrl.Pourcentage;
				}
			}
		}

		private void _Model_PourcentagePartsChanged(object sender, EventArgs e)
		{
			if (_PartsCtrl == null)
			{
				return;
			}
			if (_PartsCtrl.InvokeRequired)
			{
				_PartsCtrl.Invoke(new Action(() => _Model_PourcentagePartsChanged(sender, e)));
				return;
			}
			lock (_ControllerLock)
			{
				_AllowChangesFromUI = false;
				_PartsCtrl.Pourcentage = _Model.PourcentageParts;
				_AllowChangesFromUI = true;
			}
		}

		private void _NASCtrl_NASChanged(object sender, EventArgs e)
		{
			if (_AllowChangesFromUI)
			{
				if (this.Model != null)
				{
					_Model.NAS = _NASCtrl.NAS;
				}
			}
		}

		private void _Model_NASChanged(object sender, EventArgs e)
		{
			if (_NASCtrl == null)
			{
				return;
			}
			if (_NASCtrl.InvokeRequired)
			{
				_NASCtrl.Invoke(new Action(() => _Model_NASChanged(sender, e)));
				return;
			}
			lock (_ControllerLock)
			{
				_AllowChangesFromUI = false;
				_NASCtrl.NAS = _Model.NAS;
				_AllowChangesFromUI = true;
			}
		}
		#endregion
	}
}
