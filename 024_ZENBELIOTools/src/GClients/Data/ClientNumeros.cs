/*
 * Holds one clientnumeros row: the federal and provincial registration numbers of a client. The
 * row is keyed by the Id inherited from DataObject, which ClientNumerosDao fills from the ClientID
 * column. Each setter stores its field and then calls OnPropertyChanged, so any assignment outside
 * DataObject.Load marks the record dirty. GestionClientProvider builds one from the open file when
 * none exists. Otherwise it fills the empty numbers from the file, copies the nonempty ones into
 * the file, and then saves the record.
 */
namespace ZENBELIO.Tools.GClients.Data
{
    /// <summary>
    /// Represents a data record from table <c>clientnumeros</c>.
    /// </summary>
    public class ClientNumeros : DataObject
    {
        /// <summary>
        /// GestionClientProvider sets this to true on every sync, for new and existing rows alike.
        /// </summary>
        private bool? inDBOnly;
        private string fedNoEntreprise;
        private string fedNoTps;
        private string fedNoCompteEmpl;
        private string fedNoIdent;
        /// <summary>
        /// For an existing row, a nonempty value is copied into the file's provincial
        /// NoIdentSociete, and the part before the first "IC", when present, into its NoEntreprise.
        /// </summary>
        private string provIdentCO17;
        private string provNoTvq;
        private string provNoCsst;
        private string provNoEmpl;
        private string provNeq;
        /// <summary>
        /// Reset to false by GestionClientProvider on every sync.
        /// </summary>
        private bool? annule;
        /// <summary>
        /// A date kept as text: it is written with ToShortDateString and read back with
        /// DateTime.TryParse, both in the current culture, so a value that does not parse is
        /// replaced from the file's dates.
        /// </summary>
        private string dateImmatriculation;

        #region Public properties

        /// <summary>
        /// Column <c>InDBOnly</c>.
        /// </summary>		
        public bool? InDBOnly
        {
            get { return inDBOnly; }
            set
            {
                inDBOnly = value;
                // As in Client, the setter does not compare values, so assigning the same value
                // again still sets IsDirty.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>FedNoEntreprise</c>.
        /// </summary>		
        public string FedNoEntreprise
        {
            // This number and the others below follow the same database-wins sync: an empty value
            // here is filled from the file, and a nonempty one overwrites the file.
            get { return fedNoEntreprise; }
            set
            {
                fedNoEntreprise = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>FedNoTPS</c>.
        /// </summary>		
        public string FedNoTps
        {
            get { return fedNoTps; }
            set
            {
                fedNoTps = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>FedNoCompteEmpl</c>.
        /// </summary>		
        public string FedNoCompteEmpl
        {
            get { return fedNoCompteEmpl; }
            set
            {
                fedNoCompteEmpl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>FedNoIdent</c>.
        /// </summary>		
        public string FedNoIdent
        {
            get { return fedNoIdent; }
            set
            {
                fedNoIdent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>ProvIdentCO17</c>.
        /// </summary>		
        public string ProvIdentCO17
        {
            get { return provIdentCO17; }
            set
            {
                provIdentCO17 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>ProvNoTVQ</c>.
        /// </summary>		
        public string ProvNoTvq
        {
            get { return provNoTvq; }
            set
            {
                provNoTvq = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>ProvNoEmpl</c>.
        /// </summary>		
        public string ProvNoEmpl
        {
            get { return provNoEmpl; }
            set
            {
                provNoEmpl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>ProvNEQ</c>.
        /// </summary>		
        public string ProvNeq
        {
            get { return provNeq; }
            set
            {
                provNeq = value;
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
                annule = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>DateImmatriculation</c>.
        /// </summary>		
        public string DateImmatriculation
        {
            get { return dateImmatriculation; }
            set
            {
                dateImmatriculation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Column <c>ProvNoCSST</c>.
        /// </summary>		
        public string ProvNoCsst
        {
            get { return provNoCsst; }
            set
            {
                provNoCsst = value;
                OnPropertyChanged();
            }
        }
        #endregion
    }
}
