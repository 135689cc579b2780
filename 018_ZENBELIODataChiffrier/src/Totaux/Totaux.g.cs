namespace ZENBELIO.Data.Chiffrier.Totaux {
    using ZENBELIO.Data.Chiffrier;
    using System.Collections.Generic;
    using System.Linq;
    
    
    public class ComparatifTotal : Courant_ComparatifTotalBase {
        
        private const string _Selection_Bilan = "100001-399999,s840000";
        
        private const string _Selection_Resultat = "400001-999999/s840000";
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Debit = (a, b) => a + b.ComparatifDebit;
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Credit = (a, b) => a + b.ComparatifCredit;
        
        public ComparatifTotal(IChiffrier _Chiffrier) : 
                base(_Chiffrier, "Comparatif") {
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanDebit() {
            return GetLignes(_Selection_Bilan).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanCredit() {
            return GetLignes(_Selection_Bilan).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanDebitDiff() {
            var diff = -1 * (this.GetBilanDebit() - this.GetBilanCredit());
            if (diff > (ZENBELIO.Data.Types.Montant)0f) {
                return diff;
            }
            return ZENBELIO.Data.Types.Montant.Zero;
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanCreditDiff() {
            var diff = -1 * (this.GetBilanCredit() - this.GetBilanDebit());
            if (diff > (ZENBELIO.Data.Types.Montant)0f) {
                return diff;
            }
            return ZENBELIO.Data.Types.Montant.Zero;
        }
        
        protected override ZENBELIO.Data.Types.Montant GetResultatDebit() {
            return GetLignes(_Selection_Resultat).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetResultatCredit() {
            return GetLignes(_Selection_Resultat).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
    }
    
    public class CourantTotal : Courant_ComparatifTotalBase {
        
        private const string _Selection_Bilan = "100001-399999, s840000";
        
        private const string _Selection_Resultat = "400001-999999/s840000";
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Debit = (a, b) => a + b.CourantDebit;
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Credit = (a, b) => a + b.CourantCredit;
        
        public CourantTotal(IChiffrier _Chiffrier) : 
                base(_Chiffrier, "Courant") {
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanDebit() {
            return GetLignes(_Selection_Bilan).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanCredit() {
            return GetLignes(_Selection_Bilan).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanDebitDiff() {
            var diff = -1 * (this.GetBilanDebit() - this.GetBilanCredit());
            if (diff > (ZENBELIO.Data.Types.Montant)0f) {
                return diff;
            }
            return ZENBELIO.Data.Types.Montant.Zero;
        }
        
        protected override ZENBELIO.Data.Types.Montant GetBilanCreditDiff() {
            var diff = -1 * (this.GetBilanCredit() - this.GetBilanDebit());
            if (diff > (ZENBELIO.Data.Types.Montant)0f) {
                return diff;
            }
            return ZENBELIO.Data.Types.Montant.Zero;
        }
        
        protected override ZENBELIO.Data.Types.Montant GetResultatDebit() {
            return GetLignes(_Selection_Resultat).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetResultatCredit() {
            return GetLignes(_Selection_Resultat).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
    }
    
    public abstract class Courant_ComparatifTotalBase : TotalBase {
        
        public ZENBELIO.Data.Types.Montant BilanDebit {
            get {
                return GetBilanDebit();
            }
        }
        
        public ZENBELIO.Data.Types.Montant BilanCredit {
            get {
                return GetBilanCredit();
            }
        }
        
        public ZENBELIO.Data.Types.Montant BilanDebitDiff {
            get {
                return GetBilanDebitDiff();
            }
        }
        
        public ZENBELIO.Data.Types.Montant BilanCreditDiff {
            get {
                return GetBilanCreditDiff();
            }
        }
        
        public ZENBELIO.Data.Types.Montant ResultatDebit {
            get {
                return GetResultatDebit();
            }
        }
        
        public ZENBELIO.Data.Types.Montant ResultatCredit {
            get {
                return GetResultatCredit();
            }
        }
        
        public Courant_ComparatifTotalBase(IChiffrier _Chiffrier, string _Title) : 
                base(_Chiffrier, _Title) {
        }
        
        protected abstract ZENBELIO.Data.Types.Montant GetBilanDebit();
        
        protected abstract ZENBELIO.Data.Types.Montant GetBilanCredit();
        
        protected abstract ZENBELIO.Data.Types.Montant GetBilanDebitDiff();
        
        protected abstract ZENBELIO.Data.Types.Montant GetBilanCreditDiff();
        
        protected abstract ZENBELIO.Data.Types.Montant GetResultatDebit();
        
        protected abstract ZENBELIO.Data.Types.Montant GetResultatCredit();
    }
    
    public class OPTotal : BV_OPTotalBase {
        
        private const string _Selection_Prelevements_Particulier = "305000";
        
        private const string _Selection_Prelevements_Societe = "319000";
        
        private const string _Selection_Prelevements = "305000, 319000";
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Debit = (a, b) => a + b.OperationDebit;
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Credit = (a, b) => a + b.OperationCredit;
        
        public OPTotal(IChiffrier _Chiffrer) : 
                base(_Chiffrer, "Opérations") {
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalSansPrelevementsDebit() {
            return GetLignes().
                    Where(_l => (_l.NoLigne != _Selection_Prelevements_Societe) && (_l.NoLigne != _Selection_Prelevements_Particulier)).
                    Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalSansPrelevementsCredit() {
            return GetLignes().
                    Where(_l => (_l.NoLigne != _Selection_Prelevements_Societe) && (_l.NoLigne != _Selection_Prelevements_Particulier)).
                    Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetPrelevementsDebit() {
            return GetLignes(_Selection_Prelevements).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetPrelevementsCredit() {
            return GetLignes(_Selection_Prelevements).Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalDebit() {
            return GetTotalSansPrelevementsDebit() + GetPrelevementsDebit();
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalCredit() {
            return GetTotalSansPrelevementsCredit() + GetPrelevementsCredit();
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalDebitDiff() {
            var diff = -1 * (this.GetTotalDebit() - this.GetTotalCredit());
            if (diff > (ZENBELIO.Data.Types.Montant)0f) {
                return diff;
            }
            return ZENBELIO.Data.Types.Montant.Zero;
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalCreditDiff() {
            var diff = -1 * (this.GetTotalCredit() - this.GetTotalDebit());
            if (diff > (ZENBELIO.Data.Types.Montant)0f) {
                return diff;
            }
            return ZENBELIO.Data.Types.Montant.Zero;
        }
    }
    
    public class RegulTotal : Bilan_RegulTotalBase {
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Debit = (a, b) => a + b.RegulDebit;
        
        static System.Func<ZENBELIO.Data.Types.Montant, ILigne, ZENBELIO.Data.Types.Montant> _Aggregate_Credit = (a, b) => a + b.RegulCredit;
        
        public RegulTotal(IChiffrier _Chiffrier) : 
                base(_Chiffrier, "Régularisations") {
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalDebit() {
            return GetLignes().Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Debit);
        }
        
        protected override ZENBELIO.Data.Types.Montant GetTotalCredit() {
            return GetLignes().Aggregate(ZENBELIO.Data.Types.Montant.Zero, _Aggregate_Credit);
        }
    }
    
    public abstract class TotalBase {
        
        private string _Title;
        
        private IChiffrier _Chiffrier;
        
        public string Title {
            get {
                return _Title;
            }
        }
        
        public TotalBase(IChiffrier _Chiffrier, string _Title) {
            this._Chiffrier = _Chiffrier;
            this._Title = _Title;
        }
        
        protected IEnumerable<ILigne> GetLignes() {
            if (_Chiffrier == null) {
                return Enumerable.Empty<ILigne>();
            }
            return _Chiffrier.Lignes;
        }
        
        protected IEnumerable<ILigne> GetLignes(string _Selection) {
            if (_Chiffrier == null) {
                return Enumerable.Empty<ILigne>();
            }
            var _ListeLignes = new ListeLignes(_Selection);
            return _ListeLignes.GetMatchingLignes(_Chiffrier);
        }
    }
}
namespace ZENBELIO.Data.Chiffrier.ValueFinder {
    using ZENBELIO.Data.Chiffrier;
    using System.Collections.Generic;
    using System.Linq;
    
    
    internal class FinderEngine<T> {
        
        private readonly System.Collections.Generic.List<IResultProvider<T>> _resultProviders;
        
        private readonly System.Collections.Generic.List<IValueFilter<T>> _valueFilters;
        
        public FinderEngine() {
            this._resultProviders = new System.Collections.Generic.List<IResultProvider<T>>();
            this._valueFilters = new System.Collections.Generic.List<IValueFilter<T>>();
        }
        
        public System.Collections.Generic.IEnumerable<Result<T>> GetResults() {
            return this
                ._resultProviders
                .SelectMany<IResultProvider<T>, Result<T>>(delegate(IResultProvider<T> p) {
                    return p.GetAvailableValues();
                })
                .Where(delegate(Result<T> r) {
                    return this
                        ._valueFilters
                        .Any(delegate(IValueFilter<T> f) {
                            return f.IsMatch(r.Value);
                        });
                });
        }
    }
    
    internal class Result<T> {
        
        private readonly T _value;
        
        private readonly string _source;
        
        public Result(T value, string source) {
            _value = value;
            _source = (source ?? string.Empty);
        }
        
        public T Value {
            get {
                return _value;
            }
        }
        
        public string Source {
            get {
                return _source;
            }
        }
    }
}
namespace ZENBELIO.Data.Chiffrier.Regularisations {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Commons;
    using ZENBELIO.Data.Types;
    
    
    public class RegulAutoSetting {
        
        private string _Tag;
        
        private bool _Enabled;
        
        public string Tag {
            get {
                return _Tag;
            }
        }
        
        public bool Enabled {
            get {
                return _Enabled;
            }
            set {
                _Enabled = value;
                EnabledChanged.Raise(this);
            }
        }
        
        public RegulAutoSetting(string _Tag, bool _Enabled) {
            this._Tag = _Tag;
            this._Enabled = _Enabled;
        }
        
        public event System.EventHandler EnabledChanged;
    }
    
    public class Ecriture : IEcriture {
        
        private EcritureType ecritureType;
        
        private readonly IEcritureNoProvider noEcritureProvider;
        
        private readonly LigneEcritureCollection lignesEcriture;
        
        private int _noEcriturePrint;
        
        public int NoEcriture {
            get {
                return this.noEcritureProvider.GetNoEcriture(this);
            }
        }
        
        public int noEcriturePrint {
            get {
                if ((_noEcriturePrint == 0)) {
                    return NoEcriture;
                }
                else {
                    return _noEcriturePrint;
                }
            }
            set {
                _noEcriturePrint = value;
            }
        }
        
        public virtual string Description {
            get;
            set;
        }
        
        public virtual EcritureType EcritureType {
            get {
                return this.ecritureType;
            }
            set {
                this.ecritureType = value;
                EcritureChanged.Raise(this);
            }
        }
        
        public LigneEcritureCollection LignesEcriture {
            get {
                return this.lignesEcriture;
            }
        }
        
        public ZENBELIO.Data.Types.Montant TotalDebit {
            get {
                return this.lignesEcriture.Aggregate(ZENBELIO.Data.Types.Montant.Zero, delegate(ZENBELIO.Data.Types.Montant m, ILigneEcriture l) {
                    return m + l.Debit;
                });
            }
        }
        
        public ZENBELIO.Data.Types.Montant TotalCredit {
            get {
                return this.lignesEcriture.Aggregate(ZENBELIO.Data.Types.Montant.Zero, delegate(ZENBELIO.Data.Types.Montant m, ILigneEcriture l) {
                    return m + l.Credit;
                });
            }
        }
        
        public bool IsZero {
            get {
                return ((TotalDebit == ZENBELIO.Data.Types.Montant.Zero) 
                            && (TotalCredit == ZENBELIO.Data.Types.Montant.Zero));
            }
        }
        
        public bool IsBalanced {
            get {
                ZENBELIO.Data.Types.Montant _Null = ZENBELIO.Data.Types.Montant.Zero;
                return _Null.Equals(this.TotalDebit - this.TotalCredit);
            }
        }
        
        public virtual bool IsRegulAutomatique {
            get {
                return false;
            }
        }
        
        public bool Conserver { get; set; }
        
        public bool IsReverse { get; set; }
        
        public event System.EventHandler EcritureChanged;
        
        public event System.EventHandler<LigneEcritureEventArgs> LigneEcritureAdded {
            add {
                this.LignesEcriture.LigneEcritureAdded += value;
            }
            remove {
                this.LignesEcriture.LigneEcritureAdded -= value;
            }
        }
        
        public event System.EventHandler<LigneEcritureEventArgs> LigneEcritureRemoved {
            add {
                this.LignesEcriture.LigneEcritureRemoved += value;
            }
            remove {
                this.LignesEcriture.LigneEcritureRemoved -= value;
            }
        }
        
        public event System.EventHandler LigneEcritureChanged {
            add {
                this.LignesEcriture.LigneEcritureChanged += value;
            }
            remove {
                this.LignesEcriture.LigneEcritureChanged -= value;
            }
        }
        
        public Ecriture(IEcritureNoProvider noEcritureProvider) {
            if ((noEcritureProvider == null)) {
                throw new System.ArgumentNullException("noEcritureProvider");
            }
            this.noEcritureProvider = noEcritureProvider;
            this.lignesEcriture = new LigneEcritureCollection();
            this.lignesEcriture.LigneEcritureChanged += this.LignesEcritureLigneEcritureChanged;
        }
        
        protected Ecriture(IEcritureNoProvider noEcritureProvider, LigneEcritureCollection lignesEcriture) {
            if ((noEcritureProvider == null)) {
                throw new System.ArgumentNullException("noEcritureProvider");
            }
            this.noEcritureProvider = noEcritureProvider;
            this.lignesEcriture = lignesEcriture;
            this.lignesEcriture.LigneEcritureChanged += this.LignesEcritureLigneEcritureChanged;
        }
        
        private void LignesEcritureLigneEcritureChanged(object sender, System.EventArgs e) {
            this.EcritureChanged.Raise(this);
        }
        
        public ILigneEcriture Create(IRegularisable regularisable) {
            return this.lignesEcriture.Create(this, regularisable);
        }
        
        public ILigneEcriture Create(IRegularisable regularisable, double debit, double credit) {
            ILigneEcriture ligneEcriture = this.lignesEcriture.Create(this, regularisable);
            ligneEcriture.Debit = ((ZENBELIO.Data.Types.Montant)(debit));
            ligneEcriture.Credit = ((ZENBELIO.Data.Types.Montant)(credit));
            return ligneEcriture;
        }
        
        public void Remove(IRegularisable regularisable) {
            this.lignesEcriture.Remove(regularisable);
        }
        
        public Ecriture EcritureRenversee() {
            Ecriture currentEcriture = this;
            ZENBELIO.Data.Types.Montant dRev;
            ZENBELIO.Data.Types.Montant cRev;
            dRev = ZENBELIO.Data.Types.Montant.Zero;
            cRev = ZENBELIO.Data.Types.Montant.Zero;
            foreach (LigneEcriture ligEc in currentEcriture.lignesEcriture)
            {
                dRev = ligEc.Credit;
                cRev = ligEc.Debit;
                ligEc.Debit = dRev;
                ligEc.Credit = cRev;
            }
            return currentEcriture;
        }
    }
    
    public class Ecritures : System.Collections.Generic.IEnumerable<ZENBELIO.Data.Chiffrier.Regularisations.IEcriture>, System.Collections.IEnumerable, IEcritureNoProvider {
        
        private readonly System.Collections.Generic.List<IEcriture> items;
        
        private readonly IChiffrier chiffrier;
        
        public IChiffrier Chiffrier {
            get {
                return this.chiffrier;
            }
        }
        
        public ZENBELIO.Data.Types.Montant TotalDebit {
            get {
                return this.items.Aggregate(ZENBELIO.Data.Types.Montant.Zero, delegate(ZENBELIO.Data.Types.Montant a, IEcriture b) {
                    return a + b.TotalDebit;
                });
            }
        }
        
        public ZENBELIO.Data.Types.Montant TotalCredit {
            get {
                return this.items.Aggregate(ZENBELIO.Data.Types.Montant.Zero, delegate(ZENBELIO.Data.Types.Montant a, IEcriture b) {
                    return a + b.TotalCredit;
                });
            }
        }
        
        public int GetNoEcriture(IEcriture ecriture) {
            lock (this) {
                return items.IndexOf(ecriture) + 1;
            }
        }
        
        public System.Collections.Generic.IEnumerator<ZENBELIO.Data.Chiffrier.Regularisations.IEcriture> GetEnumerator() {
            lock (this) {
                return items.GetEnumerator();
            }
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            lock (this) {
                return ((System.Collections.IEnumerable)(items)).GetEnumerator();
            }
        }
        
        public event System.EventHandler EcrituresChanged;
        
        public event System.EventHandler<EcritureEventArgs> EcritureAdded;
        
        public event System.EventHandler<EcritureEventArgs> EcritureRemoved;
        
        public event System.EventHandler<EcritureEventArgs> EcritureRemoving;
        
        public Ecritures(IChiffrier chiffrier) {
            if ((chiffrier == null)) {
                throw new System.ArgumentNullException("chiffrier");
            }
            this.chiffrier = chiffrier;
            items = new System.Collections.Generic.List<IEcriture>();
        }
        
        public IEcriture Create() {
            Ecriture ecriture;
            lock (this) {
                ecriture = new Ecriture(this);
                ecriture.EcritureChanged += new System.EventHandler(this.EcritureEcritureChanged);
                items.Add(ecriture);
            }
            this.EcritureAdded.Raise(this, new EcritureEventArgs(ecriture));
            return ecriture;
        }
        
        public void Insert(int index, IEcriture ecriture) {
            if ((ecriture == null)) {
                throw new System.ArgumentNullException("ecriture");
            }
            if (items.Contains(ecriture)) {
                throw new System.ArgumentException("L\'écriture est déjà contenue dans la liste des écritures");
            }
            lock (this) {
                ecriture.EcritureChanged += new System.EventHandler(this.EcritureEcritureChanged);
                items.Insert(index, ecriture);
            }
            this.EcritureAdded.Raise(this, new EcritureEventArgs(ecriture));
        }
        
        public void Remove(IEcriture ecriture) {
            if ((ecriture == null)) {
                throw new System.ArgumentNullException("ecriture");
            }
            this.EcritureRemoving.Raise(this, new EcritureEventArgs(ecriture));
            lock (this) {
                // duplique les lignes d'écriture pour pouvoir les supprimer pendant le parcours
                List<ILigneEcriture> ecritureToRemove = new List<ILigneEcriture>(ecriture.LignesEcriture); 

                foreach (ILigneEcriture ligneEcritureIL in ecritureToRemove)
                {
                    ligneEcritureIL.Delete();
                }

                items.Remove(ecriture);
            }
            this.EcritureRemoved.Raise(this, new EcritureEventArgs(ecriture));
        }
        
        private void EcritureEcritureChanged(object sender, System.EventArgs e) {
            this.EcrituresChanged.Raise(this);
        }
    }
    
    public class EcritureEventArgs : System.EventArgs {
        
        public IEcriture Ecriture { get; private set; }
        
        public EcritureEventArgs(IEcriture ecriture) {
            this.Ecriture = ecriture;
        }
    }
    
    public class LigneEcriture : ILigneEcriture {

        private readonly IEcriture ecriture;
        private IRegularisable regularisable;
        private Montant? inputDebit;
        private Montant? inputCredit;
        private Ecritures ecritures;

        public IEcriture Ecriture
        {
            get { return ecriture; }
        }

        public IRegularisable Regularisable
        {
            get { return regularisable; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                regularisable.LignesEcriture.Remove(this);
                regularisable = value;
                regularisable.LignesEcriture.Add(this);
            }
        }

        private IRegularisable iRegularisable;

        public Montant? InputDebit
        {
            get { return inputDebit; }
            set
            {
                inputDebit = value;
                OnLigneEcritureChanged();
            }
        }

        public Montant? InputCredit
        {
            get { return inputCredit; }
            set
            {
                inputCredit = value; ;
                OnLigneEcritureChanged();
            }
        }

        public Montant Debit
        {
            get { return inputDebit ?? Montant.Zero; }
            set
            {
                InputDebit = value;
            }
        }

        public Montant Credit
        {
            get { return inputCredit ?? Montant.Zero; }
            set
            {
                InputCredit = value;
            }
        }

        public bool IsEmpty
        {
            get { return Debit == Montant.Zero && Credit == Montant.Zero; }
        }

        public bool IsLigneEcritureAuto { get;  }

        public void Delete()
        {
            ecriture.LignesEcriture.Remove(this);
            regularisable.LignesEcriture.Remove(this);
        }

        public event EventHandler LigneEcritureChanged;

        protected virtual void OnLigneEcritureChanged()
        {
            Console.WriteLine($"LigneEcriture[{(regularisable != null ? regularisable.NoSousLigneComplet : "!!No IRegularisable set!!")}] has changed!");
            LigneEcritureChanged.Raise(this);
        }

        public LigneEcriture(IEcriture ecriture, IRegularisable regularisable)
        {
            this.regularisable = regularisable;
            this.ecriture = ecriture;
            this.regularisable.LignesEcriture.Add(this);
        }
    }
    
    public class LigneEcritureEventArgs : System.EventArgs {
        
        public ILigneEcriture LigneEcriture { get; private set; }
        
        public LigneEcritureEventArgs(ILigneEcriture ligneEcriture) {
            this.LigneEcriture = ligneEcriture;
        }
    }
}
