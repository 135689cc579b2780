/*
 * Binds a client-company record to a set of editing controls in both directions. Each control
 * property attaches a gated handler, so a control event writes its value into the model only while
 * UI changes are allowed and a model is present. The model-side handlers push model changes back
 * into the attached control and move that work to the control's thread when needed; three of them
 * also re-raise a public event. OnModelChanged fills every control at once when the model is
 * replaced. The four static lookup providers are shared by all instances and are handed to
 * matching controls when those controls are attached.
 */
using System;
using System.ComponentModel;
using Commons;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
	/// <summary>
	/// Adds client-specific fields to EntrepriseController and exposes a typed model for the
	/// IController contract; the base class drives the register, unregister and model-changed
	/// overrides below.
	/// </summary>
	public class EntrepriseClientController : EntrepriseController, IController<IEntrepriseClient>
	{
		#region === CLASS PROPERTIES ===

		/// <summary>
		/// Shared by every controller instance; null until the application assigns it once.
		/// </summary>
		private static NatureActivitesProvider natureActivitesProvider;
		/// <summary>
		/// Set-once, read-after-set: reading before assignment throws, and a second assignment
		/// throws even if it passes the same instance or null, so startup must assign it exactly
		/// once before any reader runs.
		/// </summary>
		public static NatureActivitesProvider NatureActivitesProvider
		{
			get
			{
				if (natureActivitesProvider == null)
				{
					throw new InvalidOperationException("NatureActivitesProvider doit être définit avant sa première utilisation.");
				}
				return natureActivitesProvider;
			}
			set
			{
				if (natureActivitesProvider != null)
				{
					throw new InvalidOperationException("NatureActivitesProvider ne peut être définit deux fois.");
				}
				natureActivitesProvider = value;
			}
		}

		/// <summary>
		/// Shared set-once slot, held like the nature-of-activities provider above.
		/// </summary>
		private static EntiteJuridiqueProvider entiteJuridiqueProvider;
		/// <summary>
		/// Same contract as NatureActivitesProvider: the getter throws while unset and the setter
		/// throws once a value is stored.
		/// </summary>
		public static EntiteJuridiqueProvider EntiteJuridiqueProvider
		{
			get
			{
				if (entiteJuridiqueProvider == null)
				{
					throw new InvalidOperationException("EntiteJuridiqueProvider doit être définit avant sa première utilisation.");
				}
				return entiteJuridiqueProvider;
			}
			set
			{
				if (entiteJuridiqueProvider != null)
				{
					throw new InvalidOperationException("EntiteJuridiqueProvider ne peut être définit deux fois.");
				}
				entiteJuridiqueProvider = value;
			}
		}

		/// <summary>
		/// Shared set-once slot for the person lookup handed to the contact control.
		/// </summary>
		private static IPersonneProvider personneProvider;
		public static IPersonneProvider PersonneProvider
		{
			get
			{
				if (personneProvider == null)
				{
					throw new InvalidOperationException("PersonneProvider doit être définit avant sa première utilisation.");
				}
				return personneProvider;
			}
			set
			{
				if (personneProvider != null)
				{
					throw new InvalidOperationException("PersonneProvider ne peut être définit deux fois.");
				}
				personneProvider = value;
			}
		}

		/// <summary>
		/// Shared set-once slot used by both accountant controls, responsible and signatory.
		/// </summary>
		private static IComptableProvider comptableProvider;
		/// <summary>
		/// Same set-once contract; one assignment serves every instance's ComptableResponsableCtrl
		/// and ComptableSignataireCtrl.
		/// </summary>
		public static IComptableProvider ComptableProvider
		{
			get
			{
				if (comptableProvider == null)
				{
					throw new InvalidOperationException("ComptableProvider doit être définit avant sa première utilisation.");
				}
				return comptableProvider;
			}
			set
			{
				if (comptableProvider != null)
				{
					throw new InvalidOperationException("ComptableProvider ne peut être définit deux fois.");
				}
				comptableProvider = value;
			}
		}

		#endregion

		#region === CLASS OBJECTS ===

		/// <summary>
		/// Wraps model-to-control handlers; it is built with one action that clears
		/// AllowChangesFromUi and one that sets it again.
		/// </summary>
		private readonly ActionEventWrapper modelEvents;
		/// <summary>
		/// Wraps control-to-model handlers with a condition, so a UI event reaches the model only
		/// when the condition holds at that moment.
		/// </summary>
		private readonly ConditionnalEventWrapper uiEvents;

		public EntrepriseClientController()
		{
			// The two lambdas toggle AllowChangesFromUi, which is the same flag the uiEvents
			// condition reads, so the two wrappers are tied together through that flag.
			modelEvents = new ActionEventWrapper(() => AllowChangesFromUi = false, () => AllowChangesFromUi = true);
			// The condition also needs a non-null Model, because every UI handler below
			// dereferences Model without checking it.
			uiEvents = new ConditionnalEventWrapper(() => AllowChangesFromUi && Model != null);
		}

		#endregion

		#region === CONTROLS ===

		/// <summary>
		/// Holds only what was assigned; the public getter substitutes a placeholder when this is
		/// null.
		/// </summary>
		private ITextControl idDossierCtrl;
		/// <summary>
		/// The getter never returns null, so callers can set Text blindly; the setter detaches from
		/// the old control before it attaches to the new one, which keeps one control from feeding
		/// this controller twice.
		/// </summary>
		public ITextControl IDDossierCtrl
		{
			get { return idDossierCtrl ?? DummyTextControl.Default; }
			set
			{
				if (idDossierCtrl != null) idDossierCtrl.TextAccepted -= uiEvents.GetHandler(IDDossierCtrlTextAccepted);
				// The assignment inside the test stores the new control and then checks it, so
				// assigning null just detaches and leaves the placeholder in effect.
				if ((idDossierCtrl = value) != null) idDossierCtrl.TextAccepted += uiEvents.GetHandler(IDDossierCtrlTextAccepted);
			}
		}

		private ITextControl noDossierFadqCtrl;
		/// <summary>
		/// Edits the FADQ number held in the model's NumerosAgricoles, not a field on the model
		/// itself.
		/// </summary>
		public ITextControl NoDossierFADQCtrl
		{
			get { return noDossierFadqCtrl ?? DummyTextControl.Default; }
			set
			{
				if (noDossierFadqCtrl != null) noDossierFadqCtrl.TextAccepted -= uiEvents.GetHandler(NoDossierFADQCtrlTextAccepted);
				if ((noDossierFadqCtrl = value) != null) noDossierFadqCtrl.TextAccepted += uiEvents.GetHandler(NoDossierFADQCtrlTextAccepted);
			}
		}

		private ITextControl nimCtrl;
		/// <summary>
		/// Edits the NIM held in the model's NumerosAgricoles; ReadOnly also applies to this
		/// control.
		/// </summary>
		public ITextControl NIMCtrl
		{
			get { return nimCtrl ?? DummyTextControl.Default; }
			set
			{
				if (nimCtrl != null) nimCtrl.TextAccepted -= uiEvents.GetHandler(NIMCtrlTextAccepted);
				if ((nimCtrl = value) != null) nimCtrl.TextAccepted += uiEvents.GetHandler(NIMCtrlTextAccepted);
			}
		}

		private ITextControl notesCtrl;
		public ITextControl NotesCtrl
		{
			get { return notesCtrl ?? DummyTextControl.Default; }
			set
			{
				if (notesCtrl != null) notesCtrl.TextAccepted -= uiEvents.GetHandler(NotesCtrlTextAccepted);
				if ((notesCtrl = value) != null) notesCtrl.TextAccepted += uiEvents.GetHandler(NotesCtrlTextAccepted);
			}
		}

		private ITextControl resumeExploitationCtrl;
		public ITextControl ResumeExploitationCtrl
		{
			get { return resumeExploitationCtrl ?? DummyTextControl.Default; }
			set
			{
				if (resumeExploitationCtrl != null) resumeExploitationCtrl.TextAccepted -= uiEvents.GetHandler(ResumeExploitationCtrlTextAccepted);
				if ((resumeExploitationCtrl = value) != null) resumeExploitationCtrl.TextAccepted += uiEvents.GetHandler(ResumeExploitationCtrlTextAccepted);
			}
		}

		/// <summary>
		/// Besides the change handler, this control receives the shared nature-of-activities
		/// provider when it is attached.
		/// </summary>
		private INatureActivitesControl natureActivitesCtrl;
		public INatureActivitesControl NatureActivitesCtrl
		{
			get { return natureActivitesCtrl ?? DummyNatureActivitesControl.Default; }
			set
			{
				if (natureActivitesCtrl != null)
					natureActivitesCtrl.NatureActivitesChanged -= uiEvents.GetHandler(NatureActivitesCtrlNatureActivitesChanged);
				if ((natureActivitesCtrl = value) != null)
				{
					natureActivitesCtrl.NatureActivitesChanged += uiEvents.GetHandler(NatureActivitesCtrlNatureActivitesChanged);
					// The test reads the private static field and not the property, because the
					// property getter would throw while the provider is unset. A control attached
					// before the provider is assigned does not receive it later, because only this
					// setter passes the provider on.
					if (natureActivitesProvider != null) natureActivitesCtrl.NatureActivitesProvider = NatureActivitesProvider;
				}
			}
		}

		private IEntiteJuridiqueControl entiteJuridiqueCtrl;
		public IEntiteJuridiqueControl EntiteJuridiqueCtrl
		{
			get { return entiteJuridiqueCtrl ?? DummyEntiteJuridiqueControl.Default; }
			set
			{
				if (entiteJuridiqueCtrl != null) entiteJuridiqueCtrl.EntiteJuridiqueChanged
					                                 -= uiEvents.GetHandler(EntiteJuridiqueCtrlEntiteJuridiqueChanged);
				if ((entiteJuridiqueCtrl = value) != null)
				{
					entiteJuridiqueCtrl.EntiteJuridiqueChanged += uiEvents.GetHandler(EntiteJuridiqueCtrlEntiteJuridiqueChanged);
					// Passes the provider only at attach time, with the same field-before-property
					// check as the nature-of-activities control.
					if (entiteJuridiqueProvider != null) entiteJuridiqueCtrl.EntiteJuridiqueProvider = EntiteJuridiqueProvider;
				}
			}
		}

		private IJuridictionControl juridictionCtrl;
		/// <summary>
		/// Changes here flow to Model.Juridiction; no provider is involved for this control.
		/// </summary>
		public IJuridictionControl JuridictionCtrl
		{
			get { return juridictionCtrl ?? DummyJuridictionControl.Default; }
			set
			{
				if (juridictionCtrl != null) juridictionCtrl.JuridictionChanged -= uiEvents.GetHandler(JuridictionCtrlJuridictionChanged);
				if ((juridictionCtrl = value) != null) juridictionCtrl.JuridictionChanged += uiEvents.GetHandler(JuridictionCtrlJuridictionChanged);
			}
		}

		private IDateControl dateCreationCtrl;
		/// <summary>
		/// Wired to DateChanged rather than TextAccepted, so the model is written whenever the date
		/// control reports a change.
		/// </summary>
		public IDateControl DateCreationCtrl
		{
			get { return dateCreationCtrl ?? DummyDateControl.Default; }
			set
			{
				if (dateCreationCtrl != null) dateCreationCtrl.DateChanged -= uiEvents.GetHandler(DateCreationCtrlDateChanged);
				if ((dateCreationCtrl = value) != null) dateCreationCtrl.DateChanged += uiEvents.GetHandler(DateCreationCtrlDateChanged);
			}
		}

		/// <summary>
		/// The control is named for a contact, and its model handler below listens to
		/// PersonneRessourceChanged while reading PersonneContact.
		/// </summary>
		private IPersonneControl personneContactCtrl;
		public IPersonneControl PersonneContactCtrl
		{
			get { return personneContactCtrl ?? DummyPersonneControl.Default; }
			set
			{
				if (personneContactCtrl != null) personneContactCtrl.PersonneChanged -= uiEvents.GetHandler(PersonneContactCtrlPersonneChanged);
				if ((personneContactCtrl = value) != null)
				{
					personneContactCtrl.PersonneChanged += uiEvents.GetHandler(PersonneContactCtrlPersonneChanged);
					// Like the other lookup controls, it receives PersonneProvider only if that
					// provider is already set when the control is attached.
					if (personneProvider != null) personneContactCtrl.PersonneProvider = PersonneProvider;
				}
			}
		}

		private IComptableControl comptableResponsableCtrl;
		/// <summary>
		/// Shares its handler shape and the static ComptableProvider with ComptableSignataireCtrl,
		/// but writes ComptableResponsable.
		/// </summary>
		public IComptableControl ComptableResponsableCtrl
		{
			get { return comptableResponsableCtrl ?? DummyComptableControl.Default; }
			set
			{
				if (comptableResponsableCtrl != null) comptableResponsableCtrl.ComptableChanged -= uiEvents.GetHandler(ComptableResponsableCtrlComptableChanged);
				if ((comptableResponsableCtrl = value) != null)
				{
					comptableResponsableCtrl.ComptableChanged += uiEvents.GetHandler(ComptableResponsableCtrlComptableChanged);
					if (comptableProvider != null) comptableResponsableCtrl.ComptableProvider = ComptableProvider;
				}
			}
		}

		private IComptableControl comptableSignataireCtrl;
		/// <summary>
		/// Writes ComptableSignataire; it gets the same provider instance as the
		/// responsible-accountant control.
		/// </summary>
		public IComptableControl ComptableSignataireCtrl
		{
			get { return comptableSignataireCtrl ?? DummyComptableControl.Default; }
			set
			{
				if (comptableSignataireCtrl != null) comptableSignataireCtrl.ComptableChanged -= uiEvents.GetHandler(ComptableSignataireCtrlComptableChanged);
				if ((comptableSignataireCtrl = value) != null)
				{
					comptableSignataireCtrl.ComptableChanged += uiEvents.GetHandler(ComptableSignataireCtrlComptableChanged);
					if (comptableProvider != null) comptableSignataireCtrl.ComptableProvider = ComptableProvider;
				}
			}
		}

		/// <summary>
		/// One of three signature-date controls; each pairs one control DateChanged handler with
		/// one model event.
		/// </summary>
		private IDateControl signatureDalteRioCtrl;
		public IDateControl SignatureDalteRioCtrl
		{
			get { return signatureDalteRioCtrl ?? DummyDateControl.Default; }
			set
			{
				if (signatureDalteRioCtrl != null) signatureDalteRioCtrl.DateChanged -= uiEvents.GetHandler(SignatureDalteRioDateChanged);
				if ((signatureDalteRioCtrl = value) != null) signatureDalteRioCtrl.DateChanged += uiEvents.GetHandler(SignatureDalteRioDateChanged);
			}
		}

		private IDateControl signatureResolutionsAnnuellesCtrl;
		/// <summary>
		/// Detach and attach use the same GetHandler call, so the removal targets the handler that
		/// was added.
		/// </summary>
		public IDateControl SignatureResolutionsAnnuellesCtrl
		{
			get { return signatureResolutionsAnnuellesCtrl ?? DummyDateControl.Default; }
			set
			{
				if (signatureResolutionsAnnuellesCtrl != null) signatureResolutionsAnnuellesCtrl.DateChanged
					                                               -= uiEvents.GetHandler(SignatureResolutionsAnnuellesDateChanged);
				if ((signatureResolutionsAnnuellesCtrl = value) != null) signatureResolutionsAnnuellesCtrl.DateChanged
					                                                         += uiEvents.GetHandler(SignatureResolutionsAnnuellesDateChanged);
			}
		}

		private IDateControl signatureDateReelleProductionCtrl;
		/// <summary>
		/// Last of the date controls; the detach-then-attach order matches every other control
		/// property.
		/// </summary>
		public IDateControl SignatureDateReelleProductionCtrl
		{
			get { return signatureDateReelleProductionCtrl ?? DummyDateControl.Default; }
			set
			{
				if (signatureDateReelleProductionCtrl != null) signatureDateReelleProductionCtrl.DateChanged
					                                               -= uiEvents.GetHandler(SignatureDateReelleProductionDateChanged);
				if ((signatureDateReelleProductionCtrl = value) != null) signatureDateReelleProductionCtrl.DateChanged
					                                                         += uiEvents.GetHandler(SignatureDateReelleProductionDateChanged);
			}
		}

		#endregion

		/// <summary>
		/// Stored even when no control is attached, but only applied at the moment it is set.
		/// </summary>
		private bool readOnly;

		/// <summary>
		/// Applies only to the NIM and FADQ controls. Controls attached after this is set are not
		/// updated, so attach them first and set ReadOnly afterwards.
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				// Uses the properties, so a control not yet attached falls back to the default
				// control.
				NIMCtrl.ReadOnly = readOnly;
				NoDossierFADQCtrl.ReadOnly = readOnly;
			}
		}

		/// <summary>
		/// Hides the base Model with a typed view that casts base.Model; assignment goes through
		/// SetModel so that the base controller's model-change logic runs.
		/// </summary>
		public new IEntrepriseClient Model
		{
			get => ObjectUtils.Cast<IEntrepriseClient>(base.Model);
			set => SetModel(value);
		}

		/// <summary>
		/// Clears the two public events that callers may subscribe to before base disposal.
		/// JuridictionChanged is not cleared here.
		/// </summary>
		public override void Dispose()
		{
			NatureActivitesChanged = null;
			EntiteJuridiqueChanged = null;
			base.Dispose();
		}

		/// <summary>
		/// The base registers its own model handlers first; nothing is registered when Model is
		/// null. NumerosAgricoles is dereferenced, so a model with a null NumerosAgricoles would
		/// throw here.
		/// </summary>
		protected override void RegisterModelEvents()
		{
			base.RegisterModelEvents();
			if (Model == null) return;

			Model.IDDossierChanged += modelEvents.GetHandler(ModelIDDossierChanged);
			Model.NotesChanged += modelEvents.GetHandler(ModelNotesChanged);
			Model.ResumeExploitationChanged += modelEvents.GetHandler(ModelResumeExploitationChanged);
			Model.NatureActivitesChanged += modelEvents.GetHandler(ModelNatureActivitesChanged);
			Model.EntiteJuridiqueChanged += modelEvents.GetHandler(ModelEntiteJuridiqueChanged);
			Model.JuridictionChanged += modelEvents.GetHandler(ModelJuridictionChanged);
			Model.DateCreationChanged += modelEvents.GetHandler(ModelDateCreationChanged);
			Model.PersonneRessourceChanged += modelEvents.GetHandler(ModelPersonneRessourceChanged);
			Model.ComptableResponsableChanged += modelEvents.GetHandler(ModelComptableResponsableChanged);
			Model.ComptableSignataireChanged += modelEvents.GetHandler(ModelComptableSignataireChanged);
			Model.SignatureDalteRioChanged += modelEvents.GetHandler(ModelSignatureDalteRioChanged);
			Model.SignatureResolutionsAnnuellesChanged += modelEvents.GetHandler(ModelSignatureResolutionsAnnuellesChanged);
			Model.SignatureDateReelleProductionChanged += modelEvents.GetHandler(ModelSignatureDateReelleProductionChanged);
			// The two agricultural numbers raise their own events on the nested object, so they
			// are subscribed there and not on the model.
			Model.NumerosAgricoles.FADQChanged += modelEvents.GetHandler(ModelFADQChanged);
			Model.NumerosAgricoles.NIMChanged += modelEvents.GetHandler(ModelNIMChanged);
		}

		/// <summary>
		/// Mirrors RegisterModelEvents handler for handler; any event added there must be removed
		/// here, or the old model keeps calling this controller.
		/// </summary>
		protected override void UnregisterModelEvents()
		{
			base.UnregisterModelEvents();
			if (Model == null) return;

			Model.IDDossierChanged -= modelEvents.GetHandler(ModelIDDossierChanged);
			Model.NotesChanged -= modelEvents.GetHandler(ModelNotesChanged);
			Model.ResumeExploitationChanged -= modelEvents.GetHandler(ModelResumeExploitationChanged);
			Model.NatureActivitesChanged -= modelEvents.GetHandler(ModelNatureActivitesChanged);
			Model.EntiteJuridiqueChanged -= modelEvents.GetHandler(ModelEntiteJuridiqueChanged);
			Model.JuridictionChanged -= modelEvents.GetHandler(ModelJuridictionChanged);
			Model.DateCreationChanged -= modelEvents.GetHandler(ModelDateCreationChanged);
			Model.PersonneRessourceChanged -= modelEvents.GetHandler(ModelPersonneRessourceChanged);
			Model.ComptableResponsableChanged -= modelEvents.GetHandler(ModelComptableResponsableChanged);
			Model.ComptableSignataireChanged -= modelEvents.GetHandler(ModelComptableSignataireChanged);
			Model.SignatureDalteRioChanged -= modelEvents.GetHandler(ModelSignatureDalteRioChanged);
			Model.SignatureResolutionsAnnuellesChanged -= modelEvents.GetHandler(ModelSignatureResolutionsAnnuellesChanged);
			Model.SignatureDateReelleProductionChanged -= modelEvents.GetHandler(ModelSignatureDateReelleProductionChanged);
			Model.NumerosAgricoles.FADQChanged -= modelEvents.GetHandler(ModelFADQChanged);
			Model.NumerosAgricoles.NIMChanged -= modelEvents.GetHandler(ModelNIMChanged);
		}

		/// <summary>
		/// Assigning null through each property runs its setter, which detaches the handler and
		/// leaves the placeholder control in place.
		/// </summary>
		protected override void UnregisterControlEvents()
		{
			base.UnregisterControlEvents();

			IDDossierCtrl = null;
			NoDossierFADQCtrl = null;
			NIMCtrl = null;
			NotesCtrl = null;
			ResumeExploitationCtrl = null;
			NatureActivitesCtrl = null;
			EntiteJuridiqueCtrl = null;
			JuridictionCtrl = null;
			DateCreationCtrl = null;
			PersonneContactCtrl = null;
			ComptableResponsableCtrl = null;
			ComptableSignataireCtrl = null;
			SignatureDalteRioCtrl = null;
			SignatureResolutionsAnnuellesCtrl = null;
			SignatureDateReelleProductionCtrl = null;
		}

		/// <summary>
		/// Loads every control from the new model while UI changes are disabled, so the controls'
		/// own change events cannot write the half-loaded values back. When Model is null the
		/// controls keep their previous contents. Base runs last, after the controls are filled.
		/// </summary>
		protected override void OnModelChanged()
		{
			AllowChangesFromUI = false;
			if (Model != null)
			{
				// The getters return placeholders for missing controls, so these assignments need
				// no null checks.
				IDDossierCtrl.Text = Model.IDDossier;
				NotesCtrl.Text = Model.Notes;
				ResumeExploitationCtrl.Text = Model.ResumeExploitation;
				NatureActivitesCtrl.NatureActivites = Model.NatureActivites;
				EntiteJuridiqueCtrl.EntiteJuridique = Model.EntiteJuridique;
				JuridictionCtrl.Juridiction = Model.Juridiction;
				DateCreationCtrl.Date = Model.DateCreation;
				PersonneContactCtrl.Personne = Model.PersonneContact;
				ComptableResponsableCtrl.Comptable = Model.ComptableResponsable;
				ComptableSignataireCtrl.Comptable = Model.ComptableSignataire;
				SignatureDalteRioCtrl.Date = Model.SignatureDalteRio;
				SignatureResolutionsAnnuellesCtrl.Date = Model.SignatureResolutionsAnnuelles;
				SignatureDateReelleProductionCtrl.Date = Model.SignatureDateReelleProduction;
				NoDossierFADQCtrl.Text = Model.NumerosAgricoles.FADQ;
				NIMCtrl.Text = Model.NumerosAgricoles.NIM;
			}
			AllowChangesFromUI = true;
			base.OnModelChanged();
		}

		/// <summary>
		/// Reads the field directly; the handler is attached only to that control, so the field is
		/// set whenever this runs.
		/// </summary>
		private void IDDossierCtrlTextAccepted(object sender, EventArgs e) => Model.IDDossier = idDossierCtrl.Text;

		/// <summary>
		/// Every model-side handler has this shape: skip if no control is attached, re-enter on the
		/// control's thread when InvokeRequired, then copy the model value in.
		/// </summary>
		private void ModelIDDossierChanged(object sender, EventArgs e)
		{
			if (idDossierCtrl == null) return;
			if (idDossierCtrl.InvokeRequired)
			{
				// The lambda calls this same method again, and on the control's thread
				// InvokeRequired is false, so the second pass reaches the assignment.
				idDossierCtrl.Invoke(() => ModelIDDossierChanged(sender, e));
				return;
			}
			IDDossierCtrl.Text = Model.IDDossier;
		}

		/// <summary>
		/// Writes the nested FADQ number; the model raises FADQChanged, which ModelFADQChanged
		/// handles.
		/// </summary>
		private void NoDossierFADQCtrlTextAccepted(object sender, EventArgs e) => Model.NumerosAgricoles.FADQ = noDossierFadqCtrl.Text;

		/// <summary>
		/// Guards on the private field, because the public getter would return the placeholder and
		/// never be null.
		/// </summary>
		private void ModelFADQChanged(object sender, EventArgs e)
		{
			if (noDossierFadqCtrl == null) return;
			if (noDossierFadqCtrl.InvokeRequired)
			{
				noDossierFadqCtrl.Invoke(() => ModelFADQChanged(sender, e));
				return;
			}
			noDossierFadqCtrl.Text = Model.NumerosAgricoles.FADQ;
		}

		/// <summary>
		/// Writes into NumerosAgricoles; the model's NIMChanged then reaches ModelNIMChanged.
		/// </summary>
		private void NIMCtrlTextAccepted(object sender, EventArgs e) => Model.NumerosAgricoles.NIM = nimCtrl.Text;

		/// <summary>
		/// Same thread-marshalling pattern as the FADQ handler, applied to the NIM control.
		/// </summary>
		private void ModelNIMChanged(object sender, EventArgs e)
		{
			if (nimCtrl == null) return;
			if (nimCtrl.InvokeRequired)
			{
				nimCtrl.Invoke(() => ModelNIMChanged(sender, e));
				return;
			}
			nimCtrl.Text = Model.NumerosAgricoles.NIM;
		}

		/// <summary>
		/// Copies the accepted text into Notes; gating by uiEvents keeps this from running during
		/// OnModelChanged.
		/// </summary>
		private void NotesCtrlTextAccepted(object sender, EventArgs e) => Model.Notes = notesCtrl.Text;

		/// <summary>
		/// Checks the public property, which is never null, so when no control is attached the
		/// value lands in the placeholder.
		/// </summary>
		private void ModelNotesChanged(object sender, EventArgs e)
		{
			if (NotesCtrl == null) return;
			if (NotesCtrl.InvokeRequired)
			{
				NotesCtrl.Invoke(() => ModelNotesChanged(sender, e));
				return;
			}
			NotesCtrl.Text = Model.Notes;
		}

		/// <summary>
		/// Pushes the accepted summary text into the model.
		/// </summary>
		private void ResumeExploitationCtrlTextAccepted(object sender, EventArgs e) => Model.ResumeExploitation = resumeExploitationCtrl.Text;

		/// <summary>
		/// Same pattern as the Notes handler, with the check made on the property.
		/// </summary>
		private void ModelResumeExploitationChanged(object sender, EventArgs e)
		{
			if (ResumeExploitationCtrl == null) return;
			if (ResumeExploitationCtrl.InvokeRequired)
			{
				ResumeExploitationCtrl.Invoke(() => ModelResumeExploitationChanged(sender, e));
				return;
			}
			ResumeExploitationCtrl.Text = Model.ResumeExploitation;
		}

		/// <summary>
		/// Runs when the control reports a new nature of activities, subject to the uiEvents
		/// condition.
		/// </summary>
		private void NatureActivitesCtrlNatureActivitesChanged(object sender, EventArgs e) => Model.NatureActivites = natureActivitesCtrl.NatureActivites;

		/// <summary>
		/// Re-raised from the model-side handler once the control has been updated, and on the
		/// control's thread when marshalling was needed.
		/// </summary>
		public event EventHandler NatureActivitesChanged;

		private void ModelNatureActivitesChanged(object sender, EventArgs e)
		{
			if (NatureActivitesCtrl == null) return;
			if (NatureActivitesCtrl.InvokeRequired)
			{
				NatureActivitesCtrl.Invoke(() => ModelNatureActivitesChanged(sender, e));
				return;
			}
			// The control is updated first and listeners are notified afterwards, so subscribers
			// reading the control see the new value.
			NatureActivitesCtrl.NatureActivites = Model.NatureActivites;
			// Passes on the model's own sender and arguments rather than this controller.
			NatureActivitesChanged.Raise(sender, e);
		}

		private void EntiteJuridiqueCtrlEntiteJuridiqueChanged(object sender, EventArgs e) => Model.EntiteJuridique = entiteJuridiqueCtrl.EntiteJuridique;

		/// <summary>
		/// Raised after EntiteJuridiqueCtrl shows the model's new legal entity; cleared in Dispose.
		/// </summary>
		public event EventHandler EntiteJuridiqueChanged;

		private void ModelEntiteJuridiqueChanged(object sender, EventArgs e)
		{
			if (EntiteJuridiqueCtrl == null) return;
			if (EntiteJuridiqueCtrl.InvokeRequired)
			{
				EntiteJuridiqueCtrl.Invoke(() => ModelEntiteJuridiqueChanged(sender, e));
				return;
			}
			EntiteJuridiqueCtrl.EntiteJuridique = Model.EntiteJuridique;
			// Notification follows the control update, matching the nature-of-activities path.
			EntiteJuridiqueChanged.Raise(sender, e);
		}

		private void JuridictionCtrlJuridictionChanged(object sender, EventArgs e) => Model.Juridiction = juridictionCtrl.Juridiction;

		/// <summary>
		/// Raised from ModelJuridictionChanged; unlike the other two public events, Dispose does
		/// not clear it.
		/// </summary>
		public event EventHandler JuridictionChanged;

		private void ModelJuridictionChanged(object sender, EventArgs e)
		{
			if (JuridictionCtrl == null) return;
			if (JuridictionCtrl.InvokeRequired)
			{
				JuridictionCtrl.Invoke(() => ModelJuridictionChanged(sender, e));
				return;
			}
			JuridictionCtrl.Juridiction = Model.Juridiction;
			// Forwards the model's sender and arguments unchanged.
			JuridictionChanged.Raise(sender, e);
		}

		/// <summary>
		/// Copies the control's creation date into the model.
		/// </summary>
		private void DateCreationCtrlDateChanged(object sender, EventArgs e) => Model.DateCreation = dateCreationCtrl.Date;

		/// <summary>
		/// Follows the same guard, marshal and copy pattern as the other date handlers.
		/// </summary>
		private void ModelDateCreationChanged(object sender, EventArgs e)
		{
			if (DateCreationCtrl == null) return;
			if (DateCreationCtrl.InvokeRequired)
			{
				DateCreationCtrl.Invoke(() => ModelDateCreationChanged(sender, e));
				return;
			}
			DateCreationCtrl.Date = Model.DateCreation;
		}

		/// <summary>
		/// The control value goes to PersonneContact, and the model answers through
		/// PersonneRessourceChanged below.
		/// </summary>
		private void PersonneContactCtrlPersonneChanged(object sender, EventArgs e) => Model.PersonneContact = personneContactCtrl.Personne;

		/// <summary>
		/// Subscribed to PersonneRessourceChanged but copies PersonneContact into the control.
		/// </summary>
		private void ModelPersonneRessourceChanged(object sender, EventArgs e)
		{
			if (PersonneContactCtrl == null) return;
			if (PersonneContactCtrl.InvokeRequired)
			{
				PersonneContactCtrl.Invoke(() => ModelPersonneRessourceChanged(sender, e));
				return;
			}
			PersonneContactCtrl.Personne = Model.PersonneContact;
		}

		/// <summary>
		/// Writes the responsible accountant chosen in its control.
		/// </summary>
		private void ComptableResponsableCtrlComptableChanged(object sender, EventArgs e) => Model.ComptableResponsable = comptableResponsableCtrl.Comptable;

		/// <summary>
		/// Refreshes only the responsible-accountant control; the signatory control has its own
		/// handler.
		/// </summary>
		private void ModelComptableResponsableChanged(object sender, EventArgs e)
		{
			if (ComptableResponsableCtrl == null) return;
			if (ComptableResponsableCtrl.InvokeRequired)
			{
				ComptableResponsableCtrl.Invoke(() => ModelComptableResponsableChanged(sender, e));
				return;
			}
			ComptableResponsableCtrl.Comptable = Model.ComptableResponsable;
		}

		/// <summary>
		/// Writes the signatory accountant chosen in its control.
		/// </summary>
		private void ComptableSignataireCtrlComptableChanged(object sender, EventArgs e) => Model.ComptableSignataire = comptableSignataireCtrl.Comptable;

		/// <summary>
		/// Same pattern as the responsible-accountant handler, for the signatory field.
		/// </summary>
		private void ModelComptableSignataireChanged(object sender, EventArgs e)
		{
			if (ComptableSignataireCtrl == null) return;
			if (ComptableSignataireCtrl.InvokeRequired)
			{
				ComptableSignataireCtrl.Invoke(() => ModelComptableSignataireChanged(sender, e));
				return;
			}
			ComptableSignataireCtrl.Comptable = Model.ComptableSignataire;
		}

		/// <summary>
		/// Copies this signature date from its control into the model.
		/// </summary>
		private void SignatureDalteRioDateChanged(object sender, EventArgs e) => Model.SignatureDalteRio = signatureDalteRioCtrl.Date;

		/// <summary>
		/// Re-enters through Invoke when called off the control's thread, then shows the model's
		/// date.
		/// </summary>
		private void ModelSignatureDalteRioChanged(object sender, EventArgs e)
		{
			if (SignatureDalteRioCtrl == null) return;
			if (SignatureDalteRioCtrl.InvokeRequired)
			{
				SignatureDalteRioCtrl.Invoke(() => ModelSignatureDalteRioChanged(sender, e));
				return;
			}
			SignatureDalteRioCtrl.Date = Model.SignatureDalteRio;
		}

		/// <summary>
		/// Copies the annual-resolutions signature date into the model.
		/// </summary>
		private void SignatureResolutionsAnnuellesDateChanged(object sender, EventArgs e) => Model.SignatureResolutionsAnnuelles = signatureResolutionsAnnuellesCtrl.Date;

		/// <summary>
		/// Same guard and marshal steps, for the annual-resolutions date.
		/// </summary>
		private void ModelSignatureResolutionsAnnuellesChanged(object sender, EventArgs e)
		{
			if (SignatureResolutionsAnnuellesCtrl == null) return;
			if (SignatureResolutionsAnnuellesCtrl.InvokeRequired)
			{
				SignatureResolutionsAnnuellesCtrl.Invoke(() => ModelSignatureResolutionsAnnuellesChanged(sender, e));
				return;
			}
			SignatureResolutionsAnnuellesCtrl.Date = Model.SignatureResolutionsAnnuelles;
		}

		/// <summary>
		/// Copies the actual-production signature date into the model.
		/// </summary>
		private void SignatureDateReelleProductionDateChanged(object sender, EventArgs e) => Model.SignatureDateReelleProduction = signatureDateReelleProductionCtrl.Date;

		/// <summary>
		/// Last model-side handler; it has the same shape as the other date handlers and raises no
		/// public event.
		/// </summary>
		private void ModelSignatureDateReelleProductionChanged(object sender, EventArgs e)
		{
			if (SignatureDateReelleProductionCtrl == null) return;
			if (SignatureDateReelleProductionCtrl.InvokeRequired)
			{
				SignatureDateReelleProductionCtrl.Invoke(() => ModelSignatureDateReelleProductionChanged(sender, e));
				return;
			}
			SignatureDateReelleProductionCtrl.Date = Model.SignatureDateReelleProduction;
		}
	}
}
