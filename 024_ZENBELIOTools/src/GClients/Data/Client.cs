/*
 * Holds one row of the clients table as typed properties. Each property is backed by a private
 * field whose setter calls OnPropertyChanged, so DataObject can mark the record dirty.
 * DataObject.Load fills the properties by reflection: it matches dictionary keys to property
 * names, skips DBNull values and suspends dirty tracking. DataObject.Save copies every public
 * property into a dictionary. ClientDao pairs each column with one of these property names.
 * GestionClientProvider reads NoFadq, Nim and Nas, and writes NoFadq and Nim back.
 */
namespace ZENBELIO.Tools.GClients.Data
{
    /// <summary>
    /// Represents a data record from table <c>clients</c>.
    /// </summary>
    public class Client : DataObject
    {
        /// <summary>
        /// Folder number used as the lookup key: ClientDao.Load selects the row whose nodossier
        /// equals this text, and GestionClientProvider supplies it from the open file's IDDossier.
        /// </summary>
        private string noDossier;
        /// <summary>
        /// Foreign keys are nullable ints so a NULL column keeps them null: DataObject.Load skips
        /// DBNull values, leaving the default of a freshly built Client.
        /// </summary>
        private int? entiteJuridiqueId;
        private int? natureActiviteId;
        /// <summary>
        /// Fields are listed in a different order from the properties and from the mappings in
        /// ClientDao; DataObject.Load and Save match by property name, so the order has no effect.
        /// </summary>
        private string nomProprio;
        private string prenomProprio;
        private string nomEntreprise;
        private string ville;
        private string province;
        private string codePostal;
        private string adresse;
        /// <summary>
        /// Kept as text, not as a date, so nothing in this class parses or formats it.
        /// </summary>
        private string dateFinCourant;
        private int? typeComptabiliteId;
        /// <summary>
        /// Nullable dates let a NULL column read back as null rather than DateTime.MinValue.
        /// </summary>
        private System.DateTime? dateOuvertureDossier;
        private string telephone;
        private string telephoneEntreprise;
        private string telecopieur;
        private string cellulaire;
        /// <summary>
        /// GestionClientProvider reads this for a Particulier_En_Affaires file only: it trims the
        /// value and, when it is not blank, copies it to the first owner; no code here writes a
        /// file value back into it.
        /// </summary>
        private string nas;
        private string memo;
        private string noProdLaitier;
        /// <summary>
        /// Nim and noFadq are the two fields GestionClientProvider writes, for Agricole files only:
        /// a nonblank stored value overwrites the file's, and an empty one is filled from the file
        /// before ClientDao.Save.
        /// </summary>
        private string nim;
        private string noFadq;
        /// <summary>
        /// The only non-nullable bool here: when the column is NULL, DataObject.Load skips it and
        /// the field keeps false.
        /// </summary>
        private bool clientFinanceFadq;
        private System.DateTime? dateAnnuler;
        /// <summary>
        /// Nullable so a NULL column stays distinguishable from an explicit false.
        /// </summary>
        private bool? annule;
        private System.DateTime? dateNaissance;
        private string responsable;
        private string courriel;
        private string motDePasse;
        /// <summary>
        /// The two owner ids, like the other ids above, stay null until Load assigns a non-DBNull
        /// value.
        /// </summary>
        private int? utilisateurId;
        private int? comptableId;
        private string usernameFadq;
        private string passwordFadq;
        private bool? consentementTedf;
        private bool? consentementAgriStabilite;
        /// <summary>
        /// Backs LettreAffirmation, which ClientDao maps to the LettreMandat column, the only pair
        /// whose property and column names differ by more than casing.
        /// </summary>
        private bool? lettreAffirmation;
        private bool? lettreInfoDiff;
        private bool? lettreMission;
        private string clicSequr;
        private string clicSequrExpress;



        #region Public properties

        /// <summary>
        /// Column <c>nodossier</c>.
        /// </summary>
        public string NoDossier
        {
            // Getters hand back the stored field unchanged; no value is trimmed, converted or
            // defaulted on read.
            get { return noDossier; }
            set
            {
                // The field is assigned before OnPropertyChanged, so an override of that virtual
                // method already sees the new value.
                noDossier = value;
                // Marks the record dirty unless DataObject.Load is filling it. The setter does not
                // compare old and new values, so assigning the same value again still sets
                // IsDirty.
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>entitejuridiqueID</c>.
        /// </summary>
        public int? EntiteJuridiqueId
        {
            get { return entiteJuridiqueId; }
            set
            {
                entiteJuridiqueId = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>natureactiviteID</c>.
        /// </summary>
        public int? NatureActiviteId
        {
            get { return natureActiviteId; }
            set
            {
                natureActiviteId = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>PrenomProprio</c>.
        /// </summary>
        public string PrenomProprio
        {
            get { return prenomProprio; }
            set
            {
                // Every setter follows the same store-then-notify pattern; a new property needs
                // both steps for dirty tracking to see it.
                prenomProprio = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>NomProprio</c>.
        /// </summary>
        public string NomProprio
        {
            get { return nomProprio; }
            set
            {
                nomProprio = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>NomEntreprise</c>.
        /// </summary>
        public string NomEntreprise
        {
            get { return nomEntreprise; }
            set
            {
                nomEntreprise = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Ville</c>.
        /// </summary>
        public string Ville
        {
            get { return ville; }
            set
            {
                ville = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Province</c>.
        /// </summary>
        public string Province
        {
            get { return province; }
            set
            {
                province = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>CodePostal</c>.
        /// </summary>
        public string CodePostal
        {
            get { return codePostal; }
            set
            {
                codePostal = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Adresse</c>.
        /// </summary>
        public string Adresse
        {
            get { return adresse; }
            set
            {
                adresse = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>DateFinCourant</c>.
        /// </summary>
        public string DateFinCourant
        {
            get { return dateFinCourant; }
            set
            {
                // DateFinCourant stays a string end to end; no setter checks that it holds a date.
                dateFinCourant = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>typecomptabiliteID</c>.
        /// </summary>
        public int? TypeComptabiliteId
        {
            get { return typeComptabiliteId; }
            set
            {
                typeComptabiliteId = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>DateOuvertureDossier</c>.
        /// </summary>
        public System.DateTime? DateOuvertureDossier
        {
            get { return dateOuvertureDossier; }
            set
            {
                // During DataObject.Load this setter receives the dictionary value through
                // reflection; it must be a DateTime, or PropertyInfo.SetValue throws.
                dateOuvertureDossier = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Telephone</c>.
        /// </summary>
        public string Telephone
        {
            get { return telephone; }
            set
            {
                telephone = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>TelephoneEntreprise</c>.
        /// </summary>
        public string TelephoneEntreprise
        {
            get { return telephoneEntreprise; }
            set
            {
                telephoneEntreprise = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Telecopieur</c>.
        /// </summary>
        public string Telecopieur
        {
            get { return telecopieur; }
            set
            {
                telecopieur = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Cellulaire</c>.
        /// </summary>
        public string Cellulaire
        {
            get { return cellulaire; }
            set
            {
                cellulaire = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>NAS</c>.
        /// </summary>
        public string Nas
        {
            get { return nas; }
            set
            {
                // Assigning Nas marks the record dirty, yet GestionClientProvider saves the
                // clients row only on its Agricole path.
                nas = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Memo</c>.
        /// </summary>
        public string Memo
        {
            get { return memo; }
            set
            {
                memo = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>NoProdLaitier</c>.
        /// </summary>
        public string NoProdLaitier
        {
            get { return noProdLaitier; }
            set
            {
                noProdLaitier = value;
                // NoProdLaitier, like most string columns here, is read and written only through
                // DataObject; no sync in GestionClientProvider touches it.
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>NIM</c>.
        /// </summary>
        public string Nim
        {
            get { return nim; }
            set
            {
                nim = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>ClientFinanceFADQ</c>.
        /// </summary>
        public bool ClientFinanceFadq
        {
            get { return clientFinanceFadq; }
            set
            {
                // Load never passes null here, because DBNull values are skipped before SetValue
                // is reached.
                clientFinanceFadq = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>NoFADQ</c>.
        /// </summary>
        public string NoFadq
        {
            get { return noFadq; }
            set
            {
                // GestionClientProvider assigns NoFadq only when the stored value is null or empty
                // and the file has one.
                noFadq = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>DateAnnuler</c>.
        /// </summary>
        public System.DateTime? DateAnnuler
        {
            get { return dateAnnuler; }
            set
            {
                dateAnnuler = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Annule</c>.
        /// </summary>
        public bool? Annule
        {
            get { return annule; }
            set
            {
                // Annule and DateAnnuler are set independently; neither setter touches the other
                // field.
                annule = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>DateNaissance</c>.
        /// </summary>
        public System.DateTime? DateNaissance
        {
            get { return dateNaissance; }
            set
            {
                dateNaissance = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Responsable</c>.
        /// </summary>
        public string Responsable
        {
            get { return responsable; }
            set
            {
                responsable = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>Courriel</c>.
        /// </summary>
        public string Courriel
        {
            get { return courriel; }
            set
            {
                courriel = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>MotDePasse</c>.
        /// </summary>
        public string MotDePasse
        {
            get { return motDePasse; }
            set
            {
                motDePasse = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>UtilisateurID</c>.
        /// </summary>
        public int? UtilisateurId
        {
            get { return utilisateurId; }
            set
            {
                // Id properties accept any int or null; nothing here checks that the referenced
                // row exists.
                utilisateurId = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>comptableID</c>.
        /// </summary>
        public int? ComptableId
        {
            get { return comptableId; }
            set
            {
                comptableId = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>UsernameFADQ</c>.
        /// </summary>
        public string UsernameFadq
        {
            get { return usernameFadq; }
            set
            {
                usernameFadq = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>PasswordFADQ</c>.
        /// </summary>
        public string PasswordFadq
        {
            get { return passwordFadq; }
            set
            {
                passwordFadq = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>ConsentementTEDF</c>.
        /// </summary>
        public bool? ConsentementTedf
        {
            get { return consentementTedf; }
            set
            {
                consentementTedf = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>ConsentementAgriStabilite</c>.
        /// </summary>
        public bool? ConsentementAgriStabilite
        {
            get { return consentementAgriStabilite; }
            set
            {
                consentementAgriStabilite = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>LettreMandat</c>.
        /// </summary>
        public bool? LettreAffirmation
        {
            get { return lettreAffirmation; }
            set
            {
                // Setting LettreAffirmation changes what is saved to LettreMandat, through the
                // mapping in ClientDao.
                lettreAffirmation = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>LettreInfoDiff</c>.
        /// </summary>
        public bool? LettreInfoDiff
        {
            get { return lettreInfoDiff; }
            set
            {
                lettreInfoDiff = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>ClicSequr</c>.
        /// </summary>
        public string ClicSequr
        {
            get { return clicSequr; }
            set
            {
                clicSequr = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>LettreMission</c>.
        /// </summary>
        public bool? LettreMission
        {
            get { return lettreMission; }
            set
            {
                lettreMission = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Column <c>ClicSequrExpress</c>.
        /// </summary>
        public string ClicSequrExpress
        {
            get { return clicSequrExpress; }
            set
            {
                // DataObject.Save takes every public property, so besides these it also copies the
                // inherited Id, IsNew and IsDirty.
                clicSequrExpress = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
