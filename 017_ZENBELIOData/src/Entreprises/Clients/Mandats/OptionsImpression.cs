/*
 * Holds the print options of a mandate: a set of flags plus a free-text mention. Each setter
 * stores the value, raises its own EventHandler and then PropertyChanged with the property name,
 * with no check for an unchanged value. The constructor writes the fields directly, so building an
 * instance raises nothing; Mandat fills one through the setters when it loads.
 */
using System;
using Commons;
using Commons.Serialization;
using System.ComponentModel;

namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
	public class OptionsImpression : INotifyPropertyChanged, IOptionsImpression
	{
		#region  Champs privés 

		/// <summary>
		/// Backing fields are written directly only by the constructor; every other change goes
		/// through a setter so that notifications fire.
		/// </summary>
		private bool imprimerBilan;
		private bool imprimerRD;
		private bool imprimerAgri;
		private bool imprimerFlux;
		private bool bilanOuverture;
		private bool ceduleFiscaleProvEqualsFed;
		private bool mentionPagesDalteRio;
		private bool mentionPageTitre;
		private bool imprimerAnnexeChiffreAffaire;
		/// <summary>
		/// Not set by the constructor, so it starts false.
		/// </summary>
		private bool imprimerChiffreAffairDansAnnexeChiffreAffaire;
		private bool imprimerBnr;
		private bool mentionNonAudite;
		private string mentionText;

		#endregion

		#region Propriétés

		public bool ImprimerBilan
		{
			get
			{
				return this.imprimerBilan;
			}
			set
			{
				// Every setter follows this order: field, own event, then PropertyChanged, so
				// handlers of either kind already see the new value.
				this.imprimerBilan = value;
				this.ImprimerBilanChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerBilan"));
			}
		}

		public bool BilanOuverture
		{
			get
			{
				return this.bilanOuverture;
			}
			set
			{
				this.bilanOuverture = value;
				this.BilanOuvertureChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("BilanOuverture"));
			}
		}

		public bool ImprimerFlux
		{
			get
			{
				return this.imprimerFlux;
			}
			set 
			{
				this.imprimerFlux = value;
				this.ImprimerFluxChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerFlux"));
			}
		}

		public bool ImprimerBnr
		{
			get
			{
				return this.imprimerBnr;
			}
			set 
			{
				this.imprimerBnr = value;
				this.ImprimerBnrChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerBnr"));
			}
		}

		public bool ImprimerRD
		{
			get
			{
				return this.imprimerRD;
			}
			set
			{
				this.imprimerRD = value;
				this.ImprimerRDChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerRD"));
			}
		}

		public bool ImprimerAgri
		{
			get
			{
				return this.imprimerAgri;
			}
			set
			{
				this.imprimerAgri = value;
				this.ImprimerAgriChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerAgri"));
			}
		}

		public bool MentionNonAudite
		{
			get
			{
				return this.mentionNonAudite;
			}
			set
			{
				this.mentionNonAudite = value;
				this.MentionNonAuditeChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("MentionNonAudite"));
			}
		}
		public bool ImprimerAnnexeChiffreAffaire
		{
			get
			{
				return this.imprimerAnnexeChiffreAffaire;
			}
			set
			{
				this.imprimerAnnexeChiffreAffaire = value;
				// This setter raises ImprimerChiffreAffaireChanged, not an event named after the
				// property; handlers for the annex flag must subscribe there.
				this.ImprimerChiffreAffaireChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerAnnexeChiffreAffaire"));
			}
		}		

		public bool ImprimerChiffreAffaireDansAnnexeChiffreAffaire
		{
			get
			{
				return this.imprimerChiffreAffairDansAnnexeChiffreAffaire;
			}
			set
			{
				imprimerChiffreAffairDansAnnexeChiffreAffaire = value;
				this.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("ImprimerChiffreAffaireDansAnnexeChiffreAffaire"));
			}
		}

		public bool CeduleFiscaleProvEqualsFed
		{
			get
			{
				return this.ceduleFiscaleProvEqualsFed;
			}
			set 
			{
				this.ceduleFiscaleProvEqualsFed = value;
				this.CeduleFiscaleProvEqualsFedChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("CeduleFiscaleProvEqualsFed"));
			}
		}

		/// <summary>
		/// Stored as given; the constructor starts it empty, but a load can assign whatever string
		/// the saved data holds.
		/// </summary>
		public string MentionText
		{
			get
			{
				return this.mentionText;
			}
			set
			{
				this.mentionText = value;
				this.MentionTextChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("MentionText"));
			}
		}

		public bool MentionPagesDalteRio
		{
			get
			{
				return this.mentionPagesDalteRio;
			}
			set
			{
				this.mentionPagesDalteRio = value;
				this.MentionPagesDalteRioChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("MentionPagesDalteRio"));
			}
		}

		public bool MentionPageTitre
		{
			get
			{
				return this.mentionPageTitre;
			}
			set
			{
				this.mentionPageTitre = value;
				this.MentionPageTitreChanged.Raise(this);
				this.OnPropertyChanged(new PropertyChangedEventArgs("MentionPageTitre"));
			}
		}
		#endregion

		#region Constructeur(s)

		/// <summary>
		/// ImprimerBilan, ImprimerFlux, ImprimerBnr, ImprimerAnnexeChiffreAffaire and
		/// MentionNonAudite start true, MentionText starts empty, and the remaining flags start
		/// false. Mandat.load reuses true as the fallback for a null MentionNonAudite, so the two
		/// defaults must change together.
		/// </summary>
		public OptionsImpression()
		{
			imprimerBilan = true;
			imprimerFlux = true;
			imprimerRD = false;
			imprimerBnr = true;
			imprimerAnnexeChiffreAffaire=true;
			bilanOuverture = false;
			ceduleFiscaleProvEqualsFed = false;
			mentionText = string.Empty;
			mentionPagesDalteRio = false;
			mentionPageTitre = false;
			imprimerAgri = false;
			mentionNonAudite = true;
		}

		#endregion
		
		#region Events

		/// <summary>
		/// One event per setter; each name matches its property except
		/// ImprimerChiffreAffaireChanged, which belongs to ImprimerAnnexeChiffreAffaire.
		/// </summary>
		public event EventHandler ImprimerBilanChanged;
		public event EventHandler ImprimerFluxChanged;
		public event EventHandler BilanOuvertureChanged;
		public event EventHandler ImprimerRDChanged;
		public event EventHandler ImprimerChiffreAffaireChanged;
		public event EventHandler ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
		public event EventHandler CeduleFiscaleProvEqualsFedChanged;
		public event EventHandler ImprimerBnrChanged;
		public event EventHandler ImprimerAgriChanged;
		public event EventHandler MentionTextChanged;
		public event EventHandler MentionPagesDalteRioChanged;
		public event EventHandler MentionPageTitreChanged;
		public event EventHandler MentionNonAuditeChanged;

		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// Skips the call when no handler is attached; otherwise it passes this object as sender so
		/// a listener can tell which options instance changed.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs e) 
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		/// <summary>
		/// Fires after the per-property event in every setter, carrying the property's own name
		/// even where the EventHandler name differs.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#endregion
	}
}
