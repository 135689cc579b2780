/*
 * Holds the accounting settings of a mandate together with its print options, and reports each
 * change twice: through a per-property EventHandler and through INotifyPropertyChanged with the
 * property name. The print options live in a separate OptionsImpression that Mandat owns and
 * exposes read-only. Saving flattens those options and the mandate settings into one set of keys.
 * Loading rebuilds a fresh OptionsImpression from them, normalizes TypeRapport and assigns each
 * mandate setting through its setter, so change events fire while an instance loads.
 */
using System;
using Commons;
using Commons.Serialization;
using Commons.Serialization.DAO;
using System.ComponentModel;

namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
	public class Mandat : ITypeComptabiliteProvider,INotifyPropertyChanged, IMandat
	{
		#region Champs privés

		/// <summary>
		/// Replaced wholesale by load, so handlers attached to the previous OptionsImpression stop
		/// receiving its changes after a load.
		/// </summary>
		private OptionsImpression _MandatOptionsImpression;

		private TypeRapport _TypeRapport;
		private MethodeComptabilite _MethodeComptabilite;
		private TypeComptabilite _TypeComptablilite;
		private TypeDalteRio _TypeDalteRio;
		private AmortissementCumule _AmortissementCumule;
		private bool _CoutMarchandisesVendues;
		private bool _TransformationFabrication;
		private bool _ComptableUnique;

		#endregion

		#region Propriétés

		public TypeRapport TypeRapport
		{
			get
			{
				return _TypeRapport;
			}
			set
			{
				// As in every setter here, there is no equality check: assigning the current value
				// still raises both notifications.
				this._TypeRapport = value;
				this.TypeRapportChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("TypeRapport"));
			}
		}

		public MethodeComptabilite MethodeComptabilite
		{
			get
			{
				return _MethodeComptabilite;
			}
			set
			{
				this._MethodeComptabilite = value;
				this.MethodeComptabiliteChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("MethodeComptabilite"));
			}
		}

		public TypeComptabilite TypeComptabilite
		{
			get
			{
				return _TypeComptablilite;
			}
			set
			{
				this._TypeComptablilite = value;
				this.TypeComptabiliteChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("TypeComptabilite"));
			}
		}

		public AmortissementCumule AmortissementCumule
		{
			get
			{
				return _AmortissementCumule;
			}
			set
			{
				this._AmortissementCumule = value;
				this.AmortissementCumuleChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("AmortissementCumule"));
			}
		}

		public TypeDalteRio TypeDalteRio
		{
			get
			{
				return _TypeDalteRio;
			}
			set
			{
				this._TypeDalteRio = value;
				this.TypeDalteRioChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("TypeDalteRio"));
			}
		}

		public bool CoutMarchandisesVendues
		{
			get
			{
				return _CoutMarchandisesVendues;
			}
			set
			{
				this._CoutMarchandisesVendues = value;
				this.CoutMarchandisesVenduesChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("CoutMarchandisesVendues"));
			}
		}

		public bool TransformationFabrication
		{
			get
			{
				return _TransformationFabrication;
			}
			set
			{
				this._TransformationFabrication = value;
				this.TransformationFabricationChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("TransformationFabrication"));
			}
		}

		public bool ComptableUnique
		{
			get
			{
				return this._ComptableUnique;
			}
			set
			{
				this._ComptableUnique = value;
				this.ComptableUniqueChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ComptableUnique"));
			}
		}
		/// <summary>
		/// No setter: callers change options on the returned object, whose own events fire rather
		/// than Mandat's.
		/// </summary>
		public OptionsImpression MandatOptionsImpression
		{
			get
			{
				return _MandatOptionsImpression;
			}
		}
		#endregion
		/// <summary>
		/// Invokes PropertyChanged only when at least one handler is attached; the property name in
		/// e is what data bindings match on.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs e) 
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#region Constructeurs

		/// <summary>
		/// TypeDalteRio, CoutMarchandisesVendues and TransformationFabrication are not set
		/// here and keep their enum zero value or false.
		/// </summary>
		public Mandat()
		{
			// Fields are assigned directly, so a new Mandat raises no change events.
			_MandatOptionsImpression = new OptionsImpression();
			_TypeRapport = TypeRapport.Avis_Au_Lecteur;
			_MethodeComptabilite = MethodeComptabilite.Exercice;
			_TypeComptablilite = TypeComptabilite.Balance_Verification;
			_AmortissementCumule = AmortissementCumule.Comptable;
			_ComptableUnique = true;
		}

		#endregion

		#region Events

		public event EventHandler TypeRapportChanged;
		public event EventHandler MethodeComptabiliteChanged;
		public event EventHandler TypeComptabiliteChanged;
		public event EventHandler AmortissementCumuleChanged;
		public event EventHandler TypeDalteRioChanged;
		public event EventHandler CoutMarchandisesVenduesChanged;
		public event EventHandler ImprimerRDChanged;
		public event EventHandler ImprimerAgriChanged;
		public event EventHandler ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
		public event EventHandler TransformationFabricationChanged;
		public event EventHandler ComptableUniqueChanged;

		#endregion

		#region Sauvegarde

		[ObjectSaver]
		private void save(Commons.Serialization.InstanceManipulation.InstanceInformations infos)
		{	
			// Options are flattened into top-level keys next to the mandate settings, so no key
			// name may be used by both; load reads the same names.
			infos["MentionText"] = MandatOptionsImpression.MentionText;
			infos["MentionPagesDalteRio"] = MandatOptionsImpression.MentionPagesDalteRio;
			infos["MentionPageTitre"] = MandatOptionsImpression.MentionPageTitre;
			infos["ImprimerBilan"] = MandatOptionsImpression.ImprimerBilan;
			infos["ImprimerAnnexeChiffreAffaire"] = MandatOptionsImpression.ImprimerAnnexeChiffreAffaire;
			infos["ImprimerRD"] = MandatOptionsImpression.ImprimerRD;
			infos["ImprimerAgri"] = MandatOptionsImpression.ImprimerAgri;
			infos["MentionNonAudite"] = MandatOptionsImpression.MentionNonAudite;
			infos["ImprimerChiffreAffaireDansAnnexeChiffreAffaire"] = MandatOptionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaire;
			infos["ImprimerBnr"] = MandatOptionsImpression.ImprimerBnr;
			infos["ImprimerFlux"] = MandatOptionsImpression.ImprimerFlux;
			infos["BilanOuverture"] = MandatOptionsImpression.BilanOuverture;
			infos["CeduleFiscaleProvEqualsFed"] = MandatOptionsImpression.CeduleFiscaleProvEqualsFed;
			
			// Enums and flags are stored as typed values, and load reads each back with Get of the
			// same type.
			infos["TypeRapport"] = this.TypeRapport;
			infos["MethodeComptabilite"] = this.MethodeComptabilite;
			infos["TypeComptabilite"] = this.TypeComptabilite;
			infos["AmortissementCumule"] = this.AmortissementCumule;
			infos["TypeDalteRio"] = this.TypeDalteRio;
			infos["CoutMarchandisesVendues"] = this.CoutMarchandisesVendues;
			infos["TransformationFabrication"] = this.TransformationFabrication;
            // Reads the field directly; the value is the same as the ComptableUnique property.
            infos["ComptableUnique"] = this._ComptableUnique;
		}

		#endregion

		#region Chargement

		[ObjectLoader()]
		private void load(Commons.Serialization.InstanceManipulation.InstanceInformations infos)
		{
			// A new OptionsImpression is built instead of updating the existing one; its values
			// are then assigned through setters, so its events fire but reach no handlers yet.
			_MandatOptionsImpression = new OptionsImpression();

			MandatOptionsImpression.MentionText = infos.Get<string>("MentionText");
			MandatOptionsImpression.MentionPagesDalteRio = infos.Get<bool>("MentionPagesDalteRio");
			MandatOptionsImpression.MentionPageTitre = infos.Get<bool>("MentionPageTitre");
			MandatOptionsImpression.ImprimerBilan = infos.Get<bool>("ImprimerBilan");
			MandatOptionsImpression.ImprimerFlux = infos.Get<bool>("ImprimerFlux");
			MandatOptionsImpression.ImprimerAnnexeChiffreAffaire = infos.Get<bool>("ImprimerAnnexeChiffreAffaire");
			MandatOptionsImpression.ImprimerRD = infos.Get<bool>("ImprimerRD");
			MandatOptionsImpression.ImprimerAgri = infos.Get<bool>("ImprimerAgri");
			// When the stored entry is null, MentionNonAudite falls back to true, the same default
			// the OptionsImpression constructor uses; the other keys are read without such a
			// check.
			if(infos["MentionNonAudite"] != null)
			{
				MandatOptionsImpression.MentionNonAudite	= infos.Get<bool>("MentionNonAudite");
			}
			else
			{
				MandatOptionsImpression.MentionNonAudite	= true;
			}
			MandatOptionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaire = infos.Get<bool>("ImprimerChiffreAffaireDansAnnexeChiffreAffaire");
			MandatOptionsImpression.ImprimerBnr = infos.Get<bool>("ImprimerBnr");
			MandatOptionsImpression.BilanOuverture = infos.Get<bool>("BilanOuverture");
			MandatOptionsImpression.CeduleFiscaleProvEqualsFed = infos.Get<bool>("CeduleFiscaleProvEqualsFed");
			
			this.TypeRapport = infos.Get<TypeRapport>("TypeRapport");
			// The listed values are kept as they are, and any other value is remapped. A value
			// with no member name formats as its digits, so a stored 7 gives "7" and becomes
			// Rapport_Verificateur_CPA, while a stored 42 becomes Compilation. The remap goes
			// through the setter, so TypeRapportChanged and PropertyChanged fire a second time.
			switch(this.TypeRapport)
			{
				case TypeRapport.Avis_Au_Lecteur:
				case TypeRapport.Compilation:
				case TypeRapport.Mission_Examen:
				case TypeRapport.Mission_Examen_Informations_Financieres:
				case TypeRapport.Rapport_Verificateur_CPA:
				case TypeRapport.Notes_Etats_Financiers_APCI:
				case TypeRapport.Notes_Etats_Financiers_APCI_STANDARD:
				case TypeRapport.Notes_Etats_Financiers_APCI_STANDARD_AVEC_NOTE:
				case TypeRapport.Notes_Etats_Financiers_APCI_AVEC_NOTE:
				break;
				default:
					if(this.TypeRapport.ToString() == "7")
						this.TypeRapport = TypeRapport.Rapport_Verificateur_CPA;
					else
						this.TypeRapport = TypeRapport.Compilation;
				break;
			}
			// Writes the normalized value back into infos, so the data now holds the remapped
			// TypeRapport rather than the value that was read.
			infos["TypeRapport"] = this.TypeRapport;
			this.MethodeComptabilite = infos.Get<MethodeComptabilite>("MethodeComptabilite");
			this.TypeComptabilite = infos.Get<TypeComptabilite>("TypeComptabilite");
			this.AmortissementCumule = infos.Get<AmortissementCumule>("AmortissementCumule");
			this.TypeDalteRio = infos.Get<TypeDalteRio>("TypeDalteRio");
			this.CoutMarchandisesVendues = infos.Get<bool>("CoutMarchandisesVendues");
			this.TransformationFabrication = infos.Get<bool>("TransformationFabrication");
			// ComptableUnique is read with Get<bool> like the other flags, with no null check of
			// the kind MentionNonAudite has.
			this.ComptableUnique = infos.Get<bool>("ComptableUnique");
		}

		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// Raised by OnPropertyChanged after the matching per-property event in each setter.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
