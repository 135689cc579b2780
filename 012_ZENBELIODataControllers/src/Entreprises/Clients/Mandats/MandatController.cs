using System;
using Commons;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats
{
	/// <summary>
	/// Représente un contrôleur pour la classe métier <see cref="ZENBELIO.Data.Entreprises.Clients.Mandats.Mandat"/>.
	/// </summary>
	public class MandatController: IController<Mandat>, IDisposable
	{
		/// <summary>
		/// Contrôleur pour la propriété <see cref="ZENBELIO.Data.Entreprises.Clients.Mandats.Mandat.TypeRapport"/>.
		/// </summary>
		private ITypeRapportControl typeRapportCtrl;

		/// <summary>
		/// Contrôleur pour la caisse.
		/// </summary>
		private ICheckBoxControl caisseCtrl;
		/// <summary>
		/// Contrôleur pour l'exercice.
		/// </summary>
		private ICheckBoxControl exerciceCtrl;

		/// <summary>
		/// Contrôleur pour la balance de vérification.
		/// </summary>
		private ICheckBoxControl balanceVerificationCtrl;
		/// <summary>
		/// Contrôleur pour l'opération.
		/// </summary>
		private ICheckBoxControl operationCtrl;

		/// <summary>
		/// Contrôleur pour l'amortissement cumulé comptable.
		/// </summary>
		private ICheckBoxControl comptableCtrl;
		/// <summary>
		/// Contrôleur pour l'amortissement cumulé fiscal.
		/// </summary>
		private ICheckBoxControl fiscalCtrl;

		/// <summary>
		/// Réprésente le contrôleur pour l'activité de fabrication/transformation.
		/// </summary>
		private ICheckBoxControl fabricationTransformationCtrl;
		/// <summary>
		/// Contrôle le contrôleur pour l'activité de coût des marchandises vendues.
		/// </summary>
		private ICheckBoxControl cmvCtrl;

		/// <summary>
		/// Contrôleur pour les comptable unique.
		/// </summary>
		private ICheckBoxControl comptableUniqueCtrl;
		/// <summary>
		/// Contrôleur pour les comptable multiples.
		/// </summary>
		private ICheckBoxControl comptableMultipleCtrl;

		/// <summary>
		/// Contrôle pour le type d'états financiers standards.
		/// </summary>
		private ICheckBoxControl etatsStandardsCtrl;

		/// <summary>
		/// Contrôle pour le type d'états financiers consolidés.
		/// </summary>
		private ICheckBoxControl etatsConsolidesCtrl;
		/// <summary>
		/// Contrôle pour le type d'états financiers non consolidés.
		/// </summary>
		private ICheckBoxControl etatsNonConsolidesCtrl;
		/// <summary>
		/// Contrôle pour le type d'états financiers cumulés.
		/// </summary>
		private ICheckBoxControl etatsCumulesCtrl;


		/// <summary>
		/// Verrou pour protéger l'accès au contrôleur en écriture.
		/// </summary>
		protected object ControllerLock = new object();
		/// <summary>
		/// Indique si les champs du mandat peuvent être modifiés depuis l'interface usager.
		/// </summary>
		protected bool AllowChangesFromUi = true;

		/// <summary>
		/// Fournisseur de type de rapport OIIAQ.
		/// </summary>
		private static TypeRapportProvider typeRapportProvider = null;
		/// <summary>
		/// Fournisseur de type de rapport OIIAQ.
		/// </summary>
		public static TypeRapportProvider TypeRapportProvider
		{
			get
			{
				// The getter throws until a provider has been assigned, so any read before startup
				// configuration fails loudly instead of returning null.
				if (typeRapportProvider == null) { throw new InvalidOperationException("TypeRapportProvider doit être définit avant sa première utilisation."); }
				return typeRapportProvider;
			}
			set
			{
				// The provider can be assigned only once; a second assignment throws even if it is
				// the same instance. Assigning null the first time leaves the field empty, so a
				// later assignment is still accepted.
				if (typeRapportProvider != null) { throw new InvalidOperationException("TypeRapportProvider ne peut être définit deux fois."); }
				typeRapportProvider = value;
			}
		}

		#region "Controls"
		/// <summary>
		/// Obtient ou définit le contrôleur pour la propriété <see cref="ZENBELIO.Data.Entreprises.Clients.Mandats.Mandat.TypeRapport"/>.
		/// </summary>
		public ITypeRapportControl TypeRapportCtrl
		{
			get{ return typeRapportCtrl; }
			set{ this.SetTypeRapportCtrl(value); }
		}

		/// <summary>
		/// Obtient ou définit le contrôleur pour les informations reliées à la caisse.
		/// </summary>
		public ICheckBoxControl CaisseCtrl
		{
			get{ return caisseCtrl;	}
			set{ this.SetCaisseCtrl(value); }
		}

		/// <summary>
		/// Obtient ou définit le contrôleur pour l'exercice.
		/// </summary>
		public ICheckBoxControl ExerciceCtrl
		{
			get{ return exerciceCtrl; }
			set{ this.SetExerciceCtrl(value); }
		}


		/// <summary>
		/// Obtient ou définit le contrôleur pour la balance de vérification.
		/// </summary>
		public ICheckBoxControl BalanceVerificationCtrl
		{
			get{ return balanceVerificationCtrl; }
			set{ this.SetBalanceVerificationCtrl(value); }
		}

		/// <summary>
		/// Obtient ou définit le contrôleur pour les informations reliées à l'opération.
		/// </summary>
		public ICheckBoxControl OperationCtrl
		{
			get{ return operationCtrl; }
			set{ this.SetOperationCtrl(value); }
		}


		/// <summary>
		/// Obtient ou définit le contrôleur pour l'amortissement cumulé comptable.
		/// </summary>
		public ICheckBoxControl ComptableCtrl
		{
			get{ return comptableCtrl; }
			set{ this.SetComptableCtrl(value); }
		}

		/// <summary>
		/// Obtient ou définit le contrôleur pour l'amortissement cumulé fiscal.
		/// </summary>
		public ICheckBoxControl FiscalCtrl
		{
			get{ return fiscalCtrl;	}
			set{ this.SetFiscalCtrl(value); }
		}


		/// <summary>
		/// Obtient ou définit le contrôleur pour l'activité de fabrication/transformation.
		/// </summary>
		public ICheckBoxControl FabricationTransformationCtrl
		{
			get{ return fabricationTransformationCtrl; }
			set{ this.SetFabricationTransformationCtrl(value); }
		}

		/// <summary>
		/// Obtient ou définit le contrôleur pour l'activité de coût des marchandises vendues.
		/// </summary>
		public ICheckBoxControl CmvCtrl
		{
			get{ return cmvCtrl; }
			set{ this.SetCmvCtrl(value); }
		}


		/// <summary>
		/// Contrôleur pour les comptable unique.
		/// </summary>
		public ICheckBoxControl ComptableUniqueCtrl
		{
			get{ return comptableUniqueCtrl; }
			set{ this.SetComptableUniqueCtrl(value); }
		}

		/// <summary>
		/// Contrôleur pour les comptable multiples.
		/// </summary>
		public ICheckBoxControl ComptableMultipleCtrl
		{
			get{ return comptableMultipleCtrl; }
			set{ this.SetComptableMultipleCtrl(value); }
		}

		/// <summary>
		/// Contrôle pour le type d'états financiers standards.
		/// </summary>
		public ICheckBoxControl EtatsStandardCtrl
		{
			get{ return etatsStandardsCtrl;	}
			set{ this.SetEtatsStandardsCtrl(value); }
		}

		/// <summary>
		/// Contrôle pour le type d'états financiers consolidés.
		/// </summary>
		public ICheckBoxControl EtatsConsolidesCtrl
		{
			get{ return etatsConsolidesCtrl; }
			set{ this.SetEtatsConsolidesCtrl(value); }
		}

		/// <summary>
		/// Contrôle pour le type d'états financiers non consolidés.
		/// </summary>
		public ICheckBoxControl EtatsNonConsolidesCtrl
		{
			get{ return etatsNonConsolidesCtrl; }
			set{ this.SetEtatsNonConsolidesCtrl(value); }
		}

		/// <summary>
		/// Contrôle pour le type d'états financiers cumulés.
		/// </summary>
		public ICheckBoxControl EtatsCumulesCtrl
		{
			get{ return etatsCumulesCtrl; }
			set{ this.SetEtatsCumulesCtrl(value); }
		}
		#endregion

		/// <summary>
		/// Modèle actif.
		/// </summary>
		private Mandat model = null;
		/// <summary>
		/// Obtient ou définit le modèle choisit par le contrôleur.
		/// </summary>
		public Mandat Model
		{
			get { return this.model; }
			set { this.SetModel(value); }
		}
		/// <summary>
		/// Obtient si le contrôleur a un modèle.
		/// </summary>
		public bool HasModel
		{
			get { return this.model != null; }
		}

		/// <summary>
		/// Permet de modifier les options depuis les informations de l'usager.
		/// </summary>
		public bool AllowChangesFromUI
		{
			get { return this.AllowChangesFromUi; }
			set { this.AllowChangesFromUi = value; }
		}

		/// <summary>
		/// Active le modèle.
		/// </summary>
		protected void SetModel(Mandat mandat)
		{
			// Invoke the method we are working with if asked.
			if (typeRapportCtrl != null && typeRapportCtrl.InvokeRequired)
			{
				// If any attached control belongs to another thread, the whole call is re-run on
				// that control's thread and this call returns. Invoke is synchronous, so the
				// caller waits until the model has been swapped and the controls refreshed. Only
				// the first control that reports InvokeRequired is used, so all controls are
				// assumed to share one interface thread.
				typeRapportCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (caisseCtrl != null && caisseCtrl.InvokeRequired)
			{
				caisseCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (exerciceCtrl != null && exerciceCtrl.InvokeRequired)
			{
				exerciceCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (balanceVerificationCtrl != null && balanceVerificationCtrl.InvokeRequired)
			{
				balanceVerificationCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (operationCtrl != null && operationCtrl.InvokeRequired)
			{
				operationCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (comptableCtrl != null && comptableCtrl.InvokeRequired)
			{
				comptableCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (fiscalCtrl != null && fiscalCtrl.InvokeRequired)
			{
				fiscalCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (fabricationTransformationCtrl != null && fabricationTransformationCtrl.InvokeRequired)
			{
				fabricationTransformationCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (cmvCtrl != null && cmvCtrl.InvokeRequired)
			{
				cmvCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (comptableUniqueCtrl != null && comptableUniqueCtrl.InvokeRequired)
			{
				comptableUniqueCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (comptableMultipleCtrl != null && comptableMultipleCtrl.InvokeRequired)
			{
				comptableMultipleCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (etatsStandardsCtrl != null && etatsStandardsCtrl.InvokeRequired)
			{
				etatsStandardsCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (etatsConsolidesCtrl != null && etatsConsolidesCtrl.InvokeRequired)
			{
				etatsConsolidesCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (etatsNonConsolidesCtrl != null && etatsNonConsolidesCtrl.InvokeRequired)
			{
				etatsNonConsolidesCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			if (etatsCumulesCtrl != null && etatsCumulesCtrl.InvokeRequired)
			{
				etatsCumulesCtrl.Invoke(new Action(() => this.SetModel(mandat)));
				return;
			}
			
			// Unregister events
			this.UnregisterModelEvents();
			
			// Setup the model
			this.model = mandat;
			
			// Setup events
			this.RegisterModelEvents();
			
			// The old model's events are detached before the field is replaced, because
			// UnregisterModelEvents works on the current field; reversing these steps would detach
			// from the new model and leave the old one still calling in. The controls are
			// refreshed only after the new handlers are attached.
			this.OnModelChanged();
		}
		/// <summary>
		/// Méthode appelée lorsque le model a changé.
		/// </summary>
		protected virtual void OnModelChanged()
		{
			// Setting Checked or TypeRapport on a control raises its change event. Turning writes
			// from the interface off prevents those events from writing the values back into the
			// model while it is being displayed.
			this.AllowChangesFromUi = false;
			if (this.model != null)
			{
				lock (ControllerLock)
				{
					// Model and model refer to the same field, so either can be used here.
					if (typeRapportCtrl != null) { typeRapportCtrl.TypeRapport = this.Model.TypeRapport; }
					// Each pair of mutually exclusive options is shown as two boxes. A box is
					// checked only when the model holds its value, so if the model holds some
					// other value, both boxes stay unchecked.
					if (caisseCtrl != null) { caisseCtrl.Checked = model.MethodeComptabilite == MethodeComptabilite.Caisse; }
					if (exerciceCtrl != null) { exerciceCtrl.Checked = model.MethodeComptabilite == MethodeComptabilite.Exercice; }
					if (balanceVerificationCtrl != null) { balanceVerificationCtrl.Checked = model.TypeComptabilite == TypeComptabilite.Balance_Verification; }
					if (operationCtrl != null) { operationCtrl.Checked = model.TypeComptabilite == TypeComptabilite.Operation; }
					if (comptableCtrl != null) { comptableCtrl.Checked = model.AmortissementCumule == AmortissementCumule.Comptable; }
					if (fiscalCtrl != null) { fiscalCtrl.Checked = model.AmortissementCumule == AmortissementCumule.Fiscal; }
					if (cmvCtrl != null) { cmvCtrl.Checked = model.CoutMarchandisesVendues; }
					if (fabricationTransformationCtrl != null) { fabricationTransformationCtrl.Checked = model.TransformationFabrication; }
					if (comptableUniqueCtrl != null) { comptableUniqueCtrl.Checked = model.ComptableUnique; }
					// Multiple is always shown as the complement of unique, so exactly one of the
					// two boxes is checked.
					if (comptableMultipleCtrl != null) { comptableMultipleCtrl.Checked = !model.ComptableUnique; }
					if (etatsStandardsCtrl != null) { etatsStandardsCtrl.Checked = model.TypeDalteRio == TypeDalteRio.Standard; }
					if (etatsConsolidesCtrl != null) { etatsConsolidesCtrl.Checked = model.TypeDalteRio == TypeDalteRio.Consolides; }
					if (etatsNonConsolidesCtrl != null) { etatsNonConsolidesCtrl.Checked = model.TypeDalteRio == TypeDalteRio.NonConsolides; }
					if (etatsCumulesCtrl != null) { etatsCumulesCtrl.Checked = model.TypeDalteRio == TypeDalteRio.Cumules; }
				}
			}
				// Writes from the interface are enabled again even when there is no model. The
				// control handlers test Model for null and therefore ignore events.
				this.AllowChangesFromUi = true;
			// This is raised after the controls are refreshed, so listeners see the interface
			// already matching the new model, or left as it was when the model is null.
			this.ModelChanged.Raise(this);
		}
		/// <summary>
		/// Evénement déclenché lorsque le modèle a changé.
		/// </summary>
		public event EventHandler ModelChanged;
		
		/// <summary>
		/// Déassocie les événements sur le contrôleur.
		/// </summary>
		public virtual void Dispose()
		{
			// This detaches from the current model and from every attached control, but the
			// references are kept. The model's own events are detached in the same way SetModel
			// does it.
			this.UnregisterModelEvents();
			this.UnregisterControlEvents();
		}
		
		#region "Controls"
		/// <summary>
		/// Assigne le contrôleur pour la propriété <see cref="ZENBELIO.Data.Entreprises.Clients.Mandats.Mandat.TypeRapport"/>.
		/// </summary>
		private void SetTypeRapportCtrl(ITypeRapportControl control)
		{
			// Removing with a new delegate instance works because delegates compare equal when
			// their target and method are the same. Detaching from the previous control first
			// keeps a replaced control from continuing to write into the model.
			if (typeRapportCtrl != null) { typeRapportCtrl.TypeRapportChanged -= new EventHandler(TypeRapportCtrlTypeRapportChanged); }
			typeRapportCtrl = control;
			// Assigning null only detaches the previous control.
			if (typeRapportCtrl == null) { return; }
			
			// This reads the backing field, not the property, so attaching a control before the
			// provider is configured does not throw. In that case the control keeps whatever
			// provider it already had, and it is not updated when the provider is set later.
			if (typeRapportProvider != null) { typeRapportCtrl.TypeRapportProvider = TypeRapportProvider; }
			
			typeRapportCtrl.TypeRapportChanged += new EventHandler(TypeRapportCtrlTypeRapportChanged);
		}
		
		/// <summary>
		/// Assigne le contrôleur pour les informations reliées à la caisse.
		/// </summary>
		private void SetCaisseCtrl(ICheckBoxControl control)
		{
			if (caisseCtrl != null) { caisseCtrl.CheckedChanged -= new EventHandler(CaisseCtrlCheckedChanged); }
			caisseCtrl = control;
			if (caisseCtrl == null) { return; }
			
			caisseCtrl.CheckedChanged += new EventHandler(CaisseCtrlCheckedChanged);
		}
		
		/// <summary>
		/// Assigne le contrôleur pour les informations reliées à l'exercice.
		/// </summary>
		private void SetExerciceCtrl(ICheckBoxControl control)
		{
			if (exerciceCtrl != null) { exerciceCtrl.CheckedChanged -= new EventHandler(ExerciceCtrlCheckedChanged); }
			exerciceCtrl = control;
			if (exerciceCtrl == null) { return; }
			
			exerciceCtrl.CheckedChanged += new EventHandler(ExerciceCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour les informations reliées à la balance de vérification.
		/// </summary>
		private void SetBalanceVerificationCtrl(ICheckBoxControl control)
		{
			if (balanceVerificationCtrl != null) { balanceVerificationCtrl.CheckedChanged -= new EventHandler(BalanceVerificationCtrlCheckedChanged); }
			balanceVerificationCtrl = control;
			if (balanceVerificationCtrl == null) { return; }
			
			balanceVerificationCtrl.CheckedChanged += new EventHandler(BalanceVerificationCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour les informations reliées à l'opération.
		/// </summary>
		private void SetOperationCtrl(ICheckBoxControl control)
		{
			if (operationCtrl != null) { operationCtrl.CheckedChanged -= new EventHandler(OperationCtrlCheckedChanged); }
			operationCtrl = control;
			if (operationCtrl == null) { return; }
			
			operationCtrl.CheckedChanged += new EventHandler(OperationCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour l'amortissement cumulé comptable.
		/// </summary>
		private void SetComptableCtrl(ICheckBoxControl control)
		{
			if (comptableCtrl != null) { comptableCtrl.CheckedChanged -= new EventHandler(ComptableCtrlCheckedChanged); }
			comptableCtrl = control;
			if (comptableCtrl == null) { return; }
			
			comptableCtrl.CheckedChanged += new EventHandler(ComptableCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour l'amortissement cumulé fiscal.
		/// </summary>
		private void SetFiscalCtrl(ICheckBoxControl control)
		{
			if (fiscalCtrl != null) { fiscalCtrl.CheckedChanged -= new EventHandler(FiscalCtrlCheckedChanged); }
			fiscalCtrl = control;
			if (fiscalCtrl == null) { return; }
			
			fiscalCtrl.CheckedChanged += new EventHandler(FiscalCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour l'activité de fabrication/transformation.
		/// </summary>
		private void SetFabricationTransformationCtrl(ICheckBoxControl control)
		{
			if (fabricationTransformationCtrl != null) { fabricationTransformationCtrl.CheckedChanged -= new EventHandler(FabricationTransformationCtrlCheckedChanged); }
			fabricationTransformationCtrl = control;
			if (fabricationTransformationCtrl == null) { return; }
			
			fabricationTransformationCtrl.CheckedChanged += new EventHandler(FabricationTransformationCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour l'activité de coût des marchandises vendues.
		/// </summary>
		private void SetCmvCtrl(ICheckBoxControl control)
		{
			if (cmvCtrl != null) { cmvCtrl.CheckedChanged -= new EventHandler(CmvCtrlCheckedChanged); }
			cmvCtrl = control;
			if (cmvCtrl == null) { return; }
			
			cmvCtrl.CheckedChanged += new EventHandler(CmvCtrlCheckedChanged);
		}
		
		
		/// <summary>
		/// Assigne le contrôleur pour les comptable unique.
		/// </summary>
		private void SetComptableUniqueCtrl(ICheckBoxControl control)
		{
			if (comptableUniqueCtrl != null) { comptableUniqueCtrl.CheckedChanged -= new EventHandler(ComptableUniqueCtrlCheckedChanged); }
			comptableUniqueCtrl = control;
			if (comptableUniqueCtrl == null) { return; }
			
			comptableUniqueCtrl.CheckedChanged += new EventHandler(ComptableUniqueCtrlCheckedChanged);
		}

		/// <summary>
		/// Assigne le contrôleur pour les comptable multiples.
		/// </summary>
		private void SetComptableMultipleCtrl(ICheckBoxControl control)
		{
			if (comptableMultipleCtrl != null) { comptableMultipleCtrl.CheckedChanged -= new EventHandler(ComptableMultipleCtrlCheckedChanged); }
			comptableMultipleCtrl = control;
			if (comptableMultipleCtrl == null) { return; }
			
			comptableMultipleCtrl.CheckedChanged += new EventHandler(ComptableMultipleCtrlCheckedChanged);
		}
		
		
		/// <summary>
		/// Assigne le contrôleur pour le type d'états financiers standards.
		/// </summary>
		private void SetEtatsStandardsCtrl(ICheckBoxControl control)
		{
			if (etatsStandardsCtrl != null) { etatsStandardsCtrl.CheckedChanged -= new EventHandler(EtatsStandardsCtrlCheckedChanged); }
			etatsStandardsCtrl = control;
			if (etatsStandardsCtrl == null) { return; }
			
			etatsStandardsCtrl.CheckedChanged += new EventHandler(EtatsStandardsCtrlCheckedChanged);
		}
		
		/// <summary>
		/// Assigne le contrôleur pour le type des états financiers cumulés.
		/// </summary>
		private void SetEtatsCumulesCtrl(ICheckBoxControl control)
		{
			if (etatsCumulesCtrl != null) { etatsCumulesCtrl.CheckedChanged -= new EventHandler(EtatsCumulesCtrlCheckedChanged); }
			etatsCumulesCtrl = control;
			if (etatsCumulesCtrl == null) { return; }
			
			etatsCumulesCtrl.CheckedChanged += new EventHandler(EtatsCumulesCtrlCheckedChanged);
		}
		
		/// <summary>
		/// Méthode appelée lorsque le type des états financiers est modifié sur l'interface usager.
		/// </summary>
		void EtatsCumulesCtrlCheckedChanged(object sender, EventArgs e)
		{
			// This writes Cumules only when the box becomes checked.
			if (this.AllowChangesFromUi && this.Model != null && etatsCumulesCtrl.Checked)
			{
				model.TypeDalteRio = TypeDalteRio.Cumules;
			}
		}
		
		/// <summary>
		/// Méthode appelée lorsque le Type des états financiers est modifié sur l'interface usager.
		/// </summary>
		void EtatsStandardsCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Like the other statement-type boxes, this writes its value only when the box
			// becomes checked.
			if (this.AllowChangesFromUi && this.Model != null && etatsStandardsCtrl.Checked)
			{
				model.TypeDalteRio = TypeDalteRio.Standard;
			}
		}
		
		/// <summary>
		/// Assigne le contrôleur pour le type des états financiers consolidés.
		/// </summary>
		private void SetEtatsConsolidesCtrl(ICheckBoxControl control)
		{
			if (etatsConsolidesCtrl != null) { etatsConsolidesCtrl.CheckedChanged -= new EventHandler(EtatsConsolidesCtrlCheckedChanged); }
			etatsConsolidesCtrl = control;
			if (etatsConsolidesCtrl == null) { return; }
			
			etatsConsolidesCtrl.CheckedChanged += new EventHandler(EtatsConsolidesCtrlCheckedChanged);
		}
		
		/// <summary>
		/// Méthode appelée lorsque le type des états financiers est modifié sur l'interface usager.
		/// </summary>
		void EtatsConsolidesCtrlCheckedChanged(object sender, EventArgs e)
		{
			// This writes Consolides only when the box becomes checked.
			if (this.AllowChangesFromUi && this.Model != null && etatsConsolidesCtrl.Checked)
			{
				model.TypeDalteRio = TypeDalteRio.Consolides;
			}
		}
		
		/// <summary>
		/// Assigne le contrôleur pour le type des états financiers non consolidés.
		/// </summary>
		private void SetEtatsNonConsolidesCtrl(ICheckBoxControl control)
		{
			if (etatsNonConsolidesCtrl != null) { etatsNonConsolidesCtrl.CheckedChanged -= new EventHandler(EtatsNonConsolidesCtrlCheckedChanged); }
			etatsNonConsolidesCtrl = control;
			if (etatsNonConsolidesCtrl == null) { return; }
			
			etatsNonConsolidesCtrl.CheckedChanged += new EventHandler(EtatsNonConsolidesCtrlCheckedChanged);
		}
		
		/// <summary>
		/// Méthode appelée lorsque le type des états financiers est modifié sur l'interface usager.
		/// </summary>
		void EtatsNonConsolidesCtrlCheckedChanged(object sender, EventArgs e)
		{
			// This writes NonConsolides only when the box becomes checked.
			if (this.AllowChangesFromUi && this.Model != null && etatsNonConsolidesCtrl.Checked)
			{
				model.TypeDalteRio = TypeDalteRio.NonConsolides;
			}
		}
		#endregion
		
		/// <summary>
		/// Associe les événements sur le modèle.
		/// </summary>
		protected virtual void RegisterModelEvents()
		{
			// With no model nothing is attached, which matches the null check in
			// UnregisterModelEvents. Both methods must list the same events and handlers, or a
			// handler would outlive the model.
			if (this.model != null)
			{
				this.model.TypeRapportChanged += new System.EventHandler(ModelTypeRapportChanged);
				this.model.MethodeComptabiliteChanged += new System.EventHandler(ModelMethodeComptabiliteChanged);
				this.model.TypeComptabiliteChanged += new System.EventHandler(ModelTypeComptabliliteChanged);
				this.model.AmortissementCumuleChanged += new System.EventHandler(ModelAmortissementCumuleChanged);
				this.model.TransformationFabricationChanged += new System.EventHandler(ModelTransformationFabricationChanged);
				this.model.CoutMarchandisesVenduesChanged += new System.EventHandler(ModelCoutMarchandisesVenduesChanged);
				this.model.ComptableUniqueChanged += new System.EventHandler(ModelComptableUniqueChanged);
				this.model.TypeDalteRioChanged += new System.EventHandler(ModelTypeDalteRioChanged);
			}
		}
		/// <summary>
		/// Désassocie les événements sur le modèle.
		/// </summary>
		protected virtual void UnregisterModelEvents()
		{
			if (this.model != null)
			{
				this.model.TypeRapportChanged -= new System.EventHandler(ModelTypeRapportChanged);
				this.model.MethodeComptabiliteChanged -= new System.EventHandler(ModelMethodeComptabiliteChanged);
				this.model.TypeComptabiliteChanged -= new System.EventHandler(ModelTypeComptabliliteChanged);
				this.model.AmortissementCumuleChanged -= new System.EventHandler(ModelAmortissementCumuleChanged);
				this.model.TransformationFabricationChanged -= new System.EventHandler(ModelTransformationFabricationChanged);
				this.model.CoutMarchandisesVenduesChanged -= new System.EventHandler(ModelCoutMarchandisesVenduesChanged);
				this.model.ComptableUniqueChanged -= new System.EventHandler(ModelComptableUniqueChanged);
				this.model.TypeDalteRioChanged -= new System.EventHandler(ModelTypeDalteRioChanged);
			}
		}
		
		/// <summary>
		/// Déassocie les événements sur les contrôles.
		/// </summary>
		protected virtual void UnregisterControlEvents()
		{
			// The fields are not cleared here, so the controls remain referenced after Dispose.
			if (typeRapportCtrl != null) { typeRapportCtrl.TypeRapportChanged -= new EventHandler(TypeRapportCtrlTypeRapportChanged); }
			if (caisseCtrl != null) { caisseCtrl.CheckedChanged -= new EventHandler(CaisseCtrlCheckedChanged); }
			if (exerciceCtrl != null) { exerciceCtrl.CheckedChanged -= new EventHandler(ExerciceCtrlCheckedChanged); }
			if (balanceVerificationCtrl != null) { balanceVerificationCtrl.CheckedChanged -= new EventHandler(BalanceVerificationCtrlCheckedChanged); }
			if (operationCtrl != null) { operationCtrl.CheckedChanged -= new EventHandler(OperationCtrlCheckedChanged); }
			if (comptableCtrl != null) { comptableCtrl.CheckedChanged -= new EventHandler(ComptableCtrlCheckedChanged); }
			if (fiscalCtrl != null) { fiscalCtrl.CheckedChanged -= new EventHandler(FiscalCtrlCheckedChanged); }
			if (fabricationTransformationCtrl != null) { fabricationTransformationCtrl.CheckedChanged -= new EventHandler(FabricationTransformationCtrlCheckedChanged); }
			if (cmvCtrl != null) { cmvCtrl.CheckedChanged -= new EventHandler(CmvCtrlCheckedChanged); }
			if (comptableUniqueCtrl != null) { comptableUniqueCtrl.CheckedChanged -= new EventHandler(ComptableUniqueCtrlCheckedChanged); }
			if (comptableMultipleCtrl != null) { comptableMultipleCtrl.CheckedChanged -= new EventHandler(ComptableMultipleCtrlCheckedChanged); }
			if (etatsStandardsCtrl != null) { etatsStandardsCtrl.CheckedChanged -= new EventHandler(EtatsStandardsCtrlCheckedChanged); }
			if (etatsConsolidesCtrl != null) { etatsConsolidesCtrl.CheckedChanged -= new EventHandler(EtatsConsolidesCtrlCheckedChanged); }
			if (etatsNonConsolidesCtrl != null) { etatsNonConsolidesCtrl.CheckedChanged -= new EventHandler(EtatsNonConsolidesCtrlCheckedChanged); }
			if (etatsCumulesCtrl != null) { etatsCumulesCtrl.CheckedChanged -= new EventHandler(EtatsCumulesCtrlCheckedChanged); }
		}
		
		/// <summary>
		/// Méthode appelée lorsque le type de rapport est modifié sur le contrôle.
		/// </summary>
		void TypeRapportCtrlTypeRapportChanged(object sender, EventArgs e)
		{
			if (this.AllowChangesFromUi && this.Model != null)
			{
				// The value is read from the attached control, not from the sender.
				this.model.TypeRapport = this.typeRapportCtrl.TypeRapport;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque le type de rapport a été modifiée sur le modèle.
		/// </summary>
		void ModelTypeRapportChanged(object sender, EventArgs e)
		{
			// Without a control there is nothing to refresh. The model still holds the new value.
			if (this.typeRapportCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (typeRapportCtrl.InvokeRequired)
			{
				// The handler re-enters itself on the control's thread so the control is touched
				// only from its own thread. The raising thread blocks until the refresh is done.
				typeRapportCtrl.Invoke(new Action(() => this.ModelTypeRapportChanged(sender, e)));
				return;
			}

			// The lock serializes this refresh with OnModelChanged and the other model handlers.
			// Writes from the interface are switched off so the control's change event does not
			// write the same value back into the model.
			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				this.typeRapportCtrl.TypeRapport = this.model.TypeRapport;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}
		
		/// <summary>
		/// Méthode appelée lorsque la méthode de comptabilité est modifiée sur le contrôle.
		/// </summary>
		void CaisseCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Only the box that becomes checked writes. When a click checks one box and unchecks
			// its sibling, the model is assigned just once.
			if (this.AllowChangesFromUi && this.Model != null && caisseCtrl.Checked)
			{
				model.MethodeComptabilite = MethodeComptabilite.Caisse;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque la méthode de comptabilité est modifiée sur le contrôle.
		/// </summary>
		void ExerciceCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Writes Exercice only when this box becomes checked; unchecking it writes nothing.
			if (this.AllowChangesFromUi && this.Model != null && exerciceCtrl.Checked)
			{
				model.MethodeComptabilite = MethodeComptabilite.Exercice;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque la méthode de comptabilité a été modifiée sur le modèle.
		/// </summary>
		void ModelMethodeComptabiliteChanged(object sender, EventArgs e)
		{
			// Both boxes of the pair must be attached; with only one of them, changes in the model
			// are not shown at all.
			if (caisseCtrl == null || exerciceCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (caisseCtrl.InvokeRequired)
			{
				// The pair is assumed to share a thread, so only the first box is tested.
				caisseCtrl.Invoke(new Action(() => this.ModelMethodeComptabiliteChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// Both boxes are set so the pair always reflects the model, including the case
				// where neither value matches.
				caisseCtrl.Checked = model.MethodeComptabilite == MethodeComptabilite.Caisse;
				exerciceCtrl.Checked = model.MethodeComptabilite == MethodeComptabilite.Exercice;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// Méthode appelée lorsque le type de comptabilité est modifié sur le contrôle.
		/// </summary>
		void BalanceVerificationCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Writes only when this box becomes checked, so the sibling's uncheck event adds no
			// second assignment.
			if (this.AllowChangesFromUi && this.Model != null && balanceVerificationCtrl.Checked)
			{
				model.TypeComptabilite = TypeComptabilite.Balance_Verification;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque le type de comptabilité est modifié sur le contrôle.
		/// </summary>
		void OperationCtrlCheckedChanged(object sender, EventArgs e)
		{
			if (this.AllowChangesFromUi && this.Model != null && operationCtrl.Checked)
			{
				model.TypeComptabilite = TypeComptabilite.Operation;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque le type de comptabilité a été modifiée sur le modèle.
		/// </summary>
		void ModelTypeComptabliliteChanged(object sender, EventArgs e)
		{
			// Both boxes must be attached before anything is refreshed.
			if (balanceVerificationCtrl == null || operationCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (balanceVerificationCtrl.InvokeRequired)
			{
				balanceVerificationCtrl.Invoke(new Action(() => this.ModelTypeComptabliliteChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// Checked follows equality with the model value, so a value outside the pair
				// leaves both boxes unchecked.
				balanceVerificationCtrl.Checked = model.TypeComptabilite == TypeComptabilite.Balance_Verification;
				operationCtrl.Checked = model.TypeComptabilite == TypeComptabilite.Operation;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// Méthode appelée lorsque l'amortissement cumulé est modifié sur le contrôle.
		/// </summary>
		void ComptableCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Writes Comptable only when this box becomes checked.
			if (this.AllowChangesFromUi && this.Model != null && comptableCtrl.Checked)
			{
				model.AmortissementCumule = AmortissementCumule.Comptable;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque l'amortissement cumulé est modifié sur le contrôle.
		/// </summary>
		void FiscalCtrlCheckedChanged(object sender, EventArgs e)
		{
			if (this.AllowChangesFromUi && this.Model != null && fiscalCtrl.Checked)
			{
				model.AmortissementCumule = AmortissementCumule.Fiscal;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque l'amortissement cumulé est modifié sur le modèle.
		/// </summary>
		void ModelAmortissementCumuleChanged(object sender, EventArgs e)
		{
			// Both depreciation boxes must be attached; only the first one is tested for the
			// thread.
			if (comptableCtrl == null || fiscalCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (comptableCtrl.InvokeRequired)
			{
				comptableCtrl.Invoke(new Action(() => this.ModelAmortissementCumuleChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// At most one of the two boxes is checked after this refresh.
				comptableCtrl.Checked = model.AmortissementCumule == AmortissementCumule.Comptable;
				fiscalCtrl.Checked = model.AmortissementCumule == AmortissementCumule.Fiscal;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// Méthode appelée lorsque l'activité de fabrication/transformation est modifiée sur le contrôle.
		/// </summary>
		void FabricationTransformationCtrlCheckedChanged(object sender, EventArgs e)
		{
			if (this.AllowChangesFromUi && this.Model != null)
			{
				// This single flag copies Checked directly, so unchecking the box writes false.
				model.TransformationFabrication = fabricationTransformationCtrl.Checked;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque l'activité de fabrication/transformation a été modifiée sur le modèle.
		/// </summary>
		void ModelTransformationFabricationChanged(object sender, EventArgs e)
		{
			if (fabricationTransformationCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (fabricationTransformationCtrl.InvokeRequired)
			{
				fabricationTransformationCtrl.Invoke(new Action(() => this.ModelTransformationFabricationChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// With writes from the interface off, the CheckedChanged raised here does not call
				// back into the model.
				fabricationTransformationCtrl.Checked = model.TransformationFabrication;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// Méthode appelée lorsque l'activité de coût des marchandises vendues est modifiée sur le contrôle.
		/// </summary>
		void CmvCtrlCheckedChanged(object sender, EventArgs e)
		{
			if (this.AllowChangesFromUi && this.Model != null)
			{
				// Unchecking writes false, unlike the paired options.
				model.CoutMarchandisesVendues = cmvCtrl.Checked;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque l'activité de coût des marchandises vendues a été modifiée sur le modèle.
		/// </summary>
		void ModelCoutMarchandisesVenduesChanged(object sender, EventArgs e)
		{
			if (cmvCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (cmvCtrl.InvokeRequired)
			{
				cmvCtrl.Invoke(new Action(() => this.ModelCoutMarchandisesVenduesChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// This mirrors the model flag into the box while writes from the interface are
				// off.
				cmvCtrl.Checked = model.CoutMarchandisesVendues;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// Méthode appelée lorsque le type des états financiers est modifié sur le modèle.
		/// </summary>
		void ModelTypeDalteRioChanged(object sender, EventArgs e)
		{
			// Standards, consolidated and non-consolidated boxes are required for any refresh. The
			// cumulative box is optional and is updated only when it is attached.
			if (etatsConsolidesCtrl == null || etatsNonConsolidesCtrl == null || etatsStandardsCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (etatsConsolidesCtrl.InvokeRequired)
			{
				// Each required box is tested for the thread, and the first that needs it re-runs
				// the whole refresh.
				etatsConsolidesCtrl.Invoke(new Action(() => this.ModelTypeDalteRioChanged(sender, e)));
				return;
			}
			if (etatsNonConsolidesCtrl.InvokeRequired)
			{
				etatsNonConsolidesCtrl.Invoke(new Action(() => this.ModelTypeDalteRioChanged(sender, e)));
				return;
			}
			if (etatsStandardsCtrl.InvokeRequired)
			{
				etatsStandardsCtrl.Invoke(new Action(() => this.ModelTypeDalteRioChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// Every box is assigned, so exactly one is checked when the model holds one of
				// these four values.
				etatsStandardsCtrl.Checked = model.TypeDalteRio == TypeDalteRio.Standard;
				etatsConsolidesCtrl.Checked = model.TypeDalteRio == TypeDalteRio.Consolides;
				etatsNonConsolidesCtrl.Checked = model.TypeDalteRio == TypeDalteRio.NonConsolides;
				if (etatsCumulesCtrl != null) { etatsCumulesCtrl.Checked = model.TypeDalteRio == TypeDalteRio.Cumules; }

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// Méthode appelée lorsque la propriété comptable unique a changé sur le contrôle.
		/// </summary>
		void ComptableUniqueCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Checking the unique box sets true; unchecking it writes nothing and leaves that to
			// the multiple box.
			if (this.AllowChangesFromUi && this.Model != null && comptableUniqueCtrl.Checked)
			{
				model.ComptableUnique = true;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque la propriété comptable unique a changé sur le contrôle.
		/// </summary>
		void ComptableMultipleCtrlCheckedChanged(object sender, EventArgs e)
		{
			// Checking the multiple box is the only interface path that makes ComptableUnique
			// false.
			if (this.AllowChangesFromUi && this.Model != null && comptableMultipleCtrl.Checked)
			{
				model.ComptableUnique = false;
			}
		}
		/// <summary>
		/// Méthode appelée lorsque la propriété comptable unique a changé sur le modèle.
		/// </summary>
		void ModelComptableUniqueChanged(object sender, EventArgs e)
		{
			// Both boxes must be attached; the refresh is skipped if either is missing.
			if (comptableUniqueCtrl == null || comptableMultipleCtrl == null) { return; }
			
			// Invoke the call if asked.
			if (comptableUniqueCtrl.InvokeRequired)
			{
				comptableUniqueCtrl.Invoke(new Action(() => this.ModelComptableUniqueChanged(sender, e)));
				return;
			}

			lock (ControllerLock)
			{
				// Prevent from writing back to model
				this.AllowChangesFromUi = false;
				// The two boxes are always set to opposite states.
				comptableUniqueCtrl.Checked = model.ComptableUnique;
				comptableMultipleCtrl.Checked = !model.ComptableUnique;

				// Enable back again
				this.AllowChangesFromUi = true;
			}
		}
	}
}
