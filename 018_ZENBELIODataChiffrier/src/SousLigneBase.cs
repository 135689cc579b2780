using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using Commons.Logging;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Sous-ligne d'une ligne dans un chiffrier.
    /// </summary>
    [Serializable]
    public abstract class SousLigneBase : ISousLigne, ISousLigneBVDefaultValue, ISousLigneComparatifDefaultValue, ISousLigneInfos, ILigneChiffrierInfos, IChiffrierItem, ILigneChiffrier, IEnumerable<IDetail>
    {
        public static SequenceIDGenerator SequenceIDGenerator { get; set; }

        private readonly IEntiteJuridiqueProvider entiteJuridiqueProvider;
        protected readonly ITypeComptabiliteProvider TypeComptabiliteProvider;
        protected TypeComptabilite TypeComptabilite => TypeComptabiliteProvider.TypeComptabilite;

        private readonly ILigne _ligneChiffrier;
        private readonly SousLigneModel _model;
        private readonly Log _Log;

        private readonly NoDetails _noDetails;

        public CategorieAmortissement DefaultCategorieAmortissement => _ligneChiffrier.DefaultCategorieAmortissement;

        private bool mustConvertDetailsYear = true;

        #region Construction

        protected SousLigneBase
          (
          ITypeComptabiliteProvider typeComptabiliteProvider,
          ILigne ligneChiffrier,
          SousLigneModel model,
          IEntiteJuridiqueProvider entiteJuridiqueProvider
          )
        {
            this.entiteJuridiqueProvider = entiteJuridiqueProvider;
            /*  
             * vérifie le type de comptabilité fourni
             */
            this.TypeComptabiliteProvider = 
                typeComptabiliteProvider
                ?? throw new ArgumentNullException(nameof(typeComptabiliteProvider));

            /*
             * vérifie la ligne fournie
             */
            this._ligneChiffrier =
                ligneChiffrier
                ?? throw new ArgumentNullException(nameof(ligneChiffrier));

            /*
             * crée le log à partir du log de la ligne
             */
            _Log = ligneChiffrier.Log.CreateChildLog();

            /*
             * si le modèle n'est pas null,
             * réinitialise le libellé / no IGRF / no TEDF
             */
            if (model != null)
            {
                _model = model;
                // Label and tax-form codes start unset, so they resolve through the model-based
                // formulas until a manual value is set.
                this._libelle = this._noIGRF = this._noTEDF = null;
            }

            // Details returns this placeholder unless a subclass overrides it.
            _noDetails = new NoDetails(this);
        }

        #endregion Construction

        #region Propriétés

        private uint? _instanceID;

        public uint InstanceID
        {
            // The ID is drawn from the shared static generator on first read and then kept.
            // SequenceIDGenerator must therefore be assigned before any InstanceID or
            // NoLigneUnique read. A value given through the setter is never replaced.
            get => _instanceID ?? (_instanceID = SequenceIDGenerator.Next()).Value;
            set => _instanceID = value;
        }

        public ILigne Ligne => _ligneChiffrier;

        public ISousLigneModel Model => _model;

        /// <summary>
        /// Obtient le log
        /// </summary>
        public Log Log => _Log;

        /// <summary>
        /// Indique si une sous-ligne est basée sur un modèle
        /// </summary>
        public virtual bool HasModel => _model != null;

        #region Numéros

        /// <summary>
        /// Obtient le numéro de sous-ligne.
        /// </summary>
        public string NoSousLigne => FormulaNoSousLigne();

        /// <summary>
        /// Obtient le numéro de sous-ligne.
        /// </summary>
        public string NoLigneUnique => InstanceID.ToString();

        #endregion Numéros

        #region Details

        public virtual IDetails Details => _noDetails;

        public virtual bool IsUserSousLigne() { return false; }

        #endregion Details

        #endregion Propriétés

        public virtual void PrepareForDelete()
        {
            // Copies the details first because each Remove alters the collection being enumerated.
            var children = new List<IDetail>(this.Details);
            foreach (var child in children)
                child.Remove();
        }

        #region Evenement

        public event EventHandler SousLigneChanged;

        /// <summary>
        /// Doit on convertir les années de the details pendant une CreateCopie ?
        /// </summary>
        public bool MustConvertDetailsYear
        {
            get { return mustConvertDetailsYear; }
            protected set { mustConvertDetailsYear = value; }
        }

        #endregion Évènement

        #region Balance de vérification

        /// <summary>
        /// Obtient le solde de la fonctionnalité de comptabilité de bilan,
        /// débit en monnaie locale.
        /// </summary>
        public Montant BilanDebit => FormulaBilanDebit();

        /// <summary>
        /// Obtient le solde de la fonctionnalité de comptabilité de bilan,
        /// crédit en monnaie locale.
        /// </summary>
        public Montant BilanCredit => FormulaBilanCredit();

        private Montant? _balanceVerificationDebit;

        /// <summary>
        /// Obtient ou défini le montant de balance de vérification manuel de cette sous-ligne pour le côté débit.
        /// </summary>
        public Montant BalanceVerificationDebit
        {
            // In Balance_Verification mode the order is the manual value, then the default when
            // UseBVDebitDefault holds, then the computed value. In Operation mode the computed
            // value is always returned and any stored manual value is ignored. Computed example in
            // Operation: comparatif debit 100 with operation debit 25 gives 125. In Balance_Verification
            // BilanDebit is zero, so only the operation amount remains.
            get
            {
                if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Balance_Verification)
                {
                    if (_balanceVerificationDebit != null)
                    {
                        return _balanceVerificationDebit.Value;
                    }
                    if (UseBVDebitDefault)
                    {
                        if (_bvDebitDefault == null)
                        {
                            return Montant.Zero;
                        }
                        else
                        {
                            return _bvDebitDefault.Value;
                        }
                    }
                }

                // comptabilité simplifiée: calculé
                return (BilanDebit + OperationDebit).RemoveAccountantRound();
            }
            set
            {
                // The value is stored in either mode. IsBalanceVerificationDebitManual therefore
                // reports true even in Operation mode, where the getter ignores the value.
                _balanceVerificationDebit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _balanceVerificationCredit;

        /// <summary>
        /// Obtient ou défini le montant de balance de vérification manuel de cette sous-ligne pour le côté crédit.
        /// </summary>
        public Montant BalanceVerificationCredit
        {
            // Same precedence as BalanceVerificationDebit, on the credit side.
            get
            {
                if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Balance_Verification)
                {
                    if (_balanceVerificationCredit != null)
                    {
                        return _balanceVerificationCredit.Value;
                    }
                    if (UseBVCreditDefault)
                    {
                        if (_bvCreditDefault == null)
                        {
                            return Montant.Zero;
                        }
                        else
                        {
                            return _bvCreditDefault.Value;
                        }
                    }
                }

                // comptabilité simplifiée: calculé
                return (BilanCredit + OperationCredit).RemoveAccountantRound();
            }
            set
            {
                _balanceVerificationCredit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        /// <summary>
        /// Obtient le montant d'opération de régularisation du côté débit de cette sous-ligne.
        /// </summary>
        public Montant OperationDebit
        {
            // A manual operation amount is honoured only in Operation mode. In Balance_Verification mode the
            // formula is always used, whatever was set, and the base formula returns zero.
            get
            {
                // si c'est une comptabilité normalise, retourne la formule.
                if ((TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation) &&
                    (_operationDebit != null))
                {
                    return _operationDebit.Value;
                }

                return FormulaOperationDebit().RemoveAccountantRound();
            }
            set
            {
                _operationDebit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _operationDebit;

        /// <summary>
        /// Obtient le montant d'opération de régularisation du côté crédit de cette sous-ligne.
        /// </summary>
        public Montant OperationCredit
        {
            // Same rule as OperationDebit, on the credit side.
            get
            {
                // si c'est une comptabilité normalise, retourne la formule.
                if ((TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation) &&
                    (_operationCredit != null))
                {
                    return _operationCredit.Value;
                }

                return FormulaOperationCredit().RemoveAccountantRound();
            }
            set
            {
                _operationCredit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _operationCredit;

        /// <summary>
        /// Obtient le montant de régularisation du côté débit de cette sous-ligne.
        /// </summary>
        public Montant RegulDebit => FormulaRegularisationsDebit().RemoveAccountantRound();

        /// <summary>
        /// Obtient le montant de régularisation du côté crédit de cette sous-ligne.
        /// </summary>
        public Montant RegulCredit => FormulaRegularisationsCredit().RemoveAccountantRound();

        /// <summary>
        /// Obtient le montant courant de cette sous-ligne, du côté débit.
        /// </summary>
        public Montant CourantDebit
        {
            get
            {
                Montant c;
                // Nets debit against credit and keeps only a positive remainder, so at most one of
                // CourantDebit and CourantCredit is non-zero. Example: debit 150 and credit 100
                // give CourantDebit 50 and CourantCredit 0.
                return (c = (FormulaCourantDebit() - FormulaCourantCredit()).RemoveAccountantRound()) > Montant.Zero ? c : Montant.Zero;
            }
        }

        /// <summary>
        /// Obtient le montant courant de cette sous-ligne, du côté crédit.
        /// </summary>
        public Montant CourantCredit
        {
            get
            {
                Montant c;
                // Mirror of CourantDebit: debit 100 and credit 150 give 50 here and 0 on the debit
                // side.
                return (c = (FormulaCourantCredit() - FormulaCourantDebit()).RemoveAccountantRound()) > Montant.Zero ? c : Montant.Zero;
            }
        }

        /// <summary>
        /// Obtient le montant net courant de cette sous-ligne.
        /// La différence entre le montant courant débit et crédit en fonction de la propriété PosteInverse.
        /// </summary>
        public Montant Courant => PosteInverse ? CourantCredit - CourantDebit : CourantDebit - CourantCredit;

        /// <summary>
        /// Obtient le montant net courant inverse de cette sous-ligne.
        /// La différence entre le montant courant débit et crédit en fonction de la propriété PosteInverse.
        /// </summary>
        public Montant CourantInverse => PosteInverse ? CourantDebit - CourantCredit : CourantCredit - CourantDebit;

        #endregion Balance de vérification

        #region Comparatif

        /// <summary>
        /// Obtient le montant de la colonne comparatif débit.
        /// </summary>
        public Montant ComparatifDebit => _comparatifManuelDebit ?? _comparatifInitialDebit ?? FormulaComparatifDebit();

        /// <summary>
        /// Obtient le montant de la colonne comparatif crédit.
        /// </summary>
        public Montant ComparatifCredit => _comparatifManuelCredit ?? _comparatifInitialCredit ?? FormulaComparatifCredit();

        /// <summary>
        /// Obtient ou défini le montant manuel de la comparatif débit
        /// en monnaie locale.
        /// </summary>
        public Montant? ComparatifManuelDebit
        {
            get { return _comparatifManuelDebit; }
            set
            {
                _comparatifManuelDebit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _comparatifManuelDebit;

        /// <summary>
        /// Obtient ou défini le montant manuel de la comparatif crédit
        /// en monnaie locale.
        /// </summary>
        public Montant? ComparatifManuelCredit
        {
            get { return _comparatifManuelCredit; }
            set
            {
                _comparatifManuelCredit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _comparatifManuelCredit;

        /// <summary>
        /// Propriété pour converser les montants du comparatif initial lors de la création du chiffrier
        /// </summary>
        public Montant? ComparatifInitialDebit
        {
            get { return _comparatifInitialDebit; }
            set
            {
                _comparatifInitialDebit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _comparatifInitialDebit;

        public Montant? ComparatifInitialCredit
        {
            get { return _comparatifInitialCredit; }
            set
            {
                _comparatifInitialCredit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant? _comparatifInitialCredit;

        public Montant Comparatif2Debit
        {
            get { return comparatif2Debit; }
            set
            {
                comparatif2Debit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant comparatif2Debit;

        public Montant Comparatif2Credit
        {
            get { return comparatif2Credit; }
            set
            {
                comparatif2Credit = value;
                EventExtensions.Raise(SousLigneChanged, this);
            }
        }

        private Montant comparatif2Credit;

        /// <summary>
        /// Obtient le montant net du comparatif de cette sous-ligne.
        /// La différence entre le montant comparatif débit et crédit en fonction de la propriété PosteInverse.
        /// </summary>
        public Montant Comparatif => PosteInverse ? ComparatifCredit - ComparatifDebit : ComparatifDebit - ComparatifCredit;

        /// <summary>
        /// Obtient le montant net du comparatif inverse de cette sous-ligne.
        /// La différence entre le montant comparatif débit et crédit en fonction de la propriété PosteInverse.
        /// </summary>
        public Montant ComparatifInverse => PosteInverse ? ComparatifDebit - ComparatifCredit : ComparatifCredit - ComparatifDebit;

        /// <summary>
        /// Obtient le montant net du comparatif de cette sous-ligne.
        /// La différence entre le montant comparatif débit et crédit en fonction de la propriété PosteInverse.
        /// </summary>
        public Montant Comparatif2 => PosteInverse ? Comparatif2Credit - Comparatif2Debit : Comparatif2Debit - Comparatif2Credit;

        /// <summary>
        /// Obtient le montant net du comparatif inverse de cette sous-ligne.
        /// La différence entre le montant comparatif débit et crédit en fonction de la propriété PosteInverse.
        /// </summary>
        public Montant Comparatif2Inverse => PosteInverse ? Comparatif2Debit - Comparatif2Credit : Comparatif2Credit - Comparatif2Debit;

        #endregion Comparatif

        #region Methodes

        /// <summary>
        /// Supprime la balance de vérification côté débit courante.
        /// </summary>
        public void DeleteBalanceVerificationDebit()
        {
            _balanceVerificationDebit = null;
            EventExtensions.Raise(SousLigneChanged, this);
        }

        /// <summary>
        /// Supprime la balance de vérification côté crédit courante.
        /// </summary>
        public void DeleteBalanceVerificationCredit()
        {
            _balanceVerificationCredit = null;
            EventExtensions.Raise(SousLigneChanged, this);
        }

        /// <summary>
        /// Supprime les montants d'opération débit.
        /// </summary>
        public void DeleteOperationDebit()
        {
            _operationDebit = null;
            EventExtensions.Raise(SousLigneChanged, this);
        }

        /// <summary>
        /// Supprime les montants d'opération crédit.
        /// </summary>
        public void DeleteOperationCredit()
        {
            _operationCredit = null;
            EventExtensions.Raise(SousLigneChanged, this);
        }

        /// <summary>
        /// Supprime les montants du comparatif débit.
        /// </summary>
        public void DeleteComparatifDebit()
        {
            _comparatifManuelDebit = null;
            EventExtensions.Raise(SousLigneChanged, this);
        }

        /// <summary>
        /// Supprime les montants du comparatif crédit.
        /// </summary>
        public void DeleteComparatifCredit()
        {
            _comparatifManuelCredit = null;
            EventExtensions.Raise(SousLigneChanged, this);
        }

        /// <summary>
        /// Retourne l'état d'une propriété.
        /// </summary>
        public bool IsBalanceVerificationDebitManual()
        {
            return (_balanceVerificationDebit != null);
        }

        public bool IsBalanceVerificationCreditManual()
        {
            return (_balanceVerificationCredit != null);
        }

        public bool IsOperationDebitManual()
        {
            return (_operationDebit != null);
        }

        public bool IsOperationCreditManual()
        {
            return (_operationCredit != null);
        }

        public bool IsComparatifDebitManual()
        {
            return (_comparatifManuelDebit != null);
        }

        public bool IsComparatifCreditManual()
        {
            return (_comparatifManuelCredit != null);
        }

        /// <summary>
        /// Indique si cette sous-ligne est vide, c'est-à-dire, si tous ses montants
        /// sont à 0.
        /// </summary>
        public virtual bool IsEmpty()
        {
            // Uses the effective amounts, so a sub-line with computed or carried-over amounts is
            // not empty even without manual input. The second comparatif column is not checked.
            return
                (Montant.Zero.Equals(BalanceVerificationCredit) &&
                 Montant.Zero.Equals(BalanceVerificationDebit) &&
                 Montant.Zero.Equals(OperationDebit) &&
                 Montant.Zero.Equals(OperationCredit) &&
                 Montant.Zero.Equals(RegulCredit) &&
                 Montant.Zero.Equals(RegulDebit) &&
                 Montant.Zero.Equals(ComparatifCredit) &&
                 Montant.Zero.Equals(ComparatifDebit) &&
                 Montant.Zero.Equals(CourantDebit) &&
                 Montant.Zero.Equals(CourantCredit));
        }

        public bool IsUpdating => _ligneChiffrier.IsUpdating;

        /// <summary>
        /// Rolls the year forward. Last year's comparatif moves to the second comparatif column,
        /// this year's current amount becomes the new initial comparatif, and manual comparatifs
        /// are dropped. The current amounts are read first because in Operation mode they depend on
        /// ComparatifDebit/Credit through BilanDebit/Credit. Reading them after the reassignment
        /// would give a different result.
        /// </summary>
        public void DecalerAnnee(DateTime dateDebut)
        {
            var courantDebit = this.CourantDebit;
            var courantCredit = this.CourantCredit;

            // Must run before the initial comparatif is replaced, so the second column receives
            // the old effective comparatif, manual override included. Example: comparatif debit 60
            // and current debit 80 give Comparatif2Debit 60 and ComparatifInitialDebit 80.
            this.comparatif2Debit = this.ComparatifDebit;
            this.comparatif2Credit = this.ComparatifCredit;
            this._comparatifInitialDebit = courantDebit;
            this._comparatifInitialCredit = courantCredit;
            this._comparatifManuelCredit = null;
            this._comparatifManuelDebit = null;
        }

        /// <summary>
        /// Clears the manual and default current-year amounts and the comparatif default flags. The
        /// comparatif amounts themselves and the comparatif default values are kept. Raises a
        /// single change notification.
        /// </summary>
        public void ResetCourant()
        {
            _balanceVerificationDebit = null;
            _balanceVerificationCredit = null;
            _operationDebit = null;
            _operationCredit = null;

            this._useBVCreditDefault = false;
            this._useBVDebitDefault = false;
            this._bvDebitDefault = null;
            this._bvCreditDefault = null;
            this._useComparatifCreditDefault = false;
            this._useComparatifDebitDefault = false;

            EventExtensions.Raise(SousLigneChanged, this);
        }

        public bool PosteInverse => _ligneChiffrier.PosteInverse;

        string _codeGL;

        public string CodeGL
        {
            // A manual code wins. Otherwise the last non-empty code among the details is used, or
            // an empty string when none has one. Setting null returns to the derived value.
            get => _codeGL
                ?? Details
                    .Select(d => d.CodeGL)
                    .Where(c => !String.IsNullOrEmpty(c))
                    .LastOrDefault()
                    ?? string.Empty;
            set => _codeGL = value;
        }

        #endregion Methodes

        #region ISousLigneInfos Membres

        /// <summary>
        /// Gets the no ligne property
        /// </summary>
        public string NoLigne => _ligneChiffrier.NoLigne;

        /// <summary>
        /// Position in the parent line's sub-line list, or -1 if this sub-line is not in it; the
        /// list is rebuilt on every read. Example for NoSousLigneComplet: line "1000" at index 0
        /// gives "1000-1".
        /// </summary>
        public int Index => _ligneChiffrier.SousLignes.ToList().IndexOf(this);

        /// <summary>
        /// Gets the no sous ligne property
        /// </summary>
        public string NoSousLigneComplet => NoLigne + '-' + (Index + 1);

        #endregion

        #region ILigneChiffrierInfos Membres

        /// <summary>
        /// Gets or sets the libelle property
        /// </summary>
        public virtual string Libelle
        {
            get { return _libelle ?? FormulaLibelle(); }
            set { _libelle = value; }
        }

        /// <summary>
        /// Gets or sets the nolgf property
        /// </summary>
        public virtual string NoIGRF
        {
            get { return _noIGRF ?? FormulaNoIGRF(); }
            set { _noIGRF = value; }
        }

        /// <summary>
        /// Gets or sets the notef property
        /// </summary>
        public virtual string NoTEDF
        {
            get { return _noTEDF ?? FormulaNoTEDF(); }
            set { _noTEDF = value; }
        }

        public virtual string Agri { get { return _Agri ?? string.Empty; } set { _Agri = value; } }

        #endregion

        #region Methodes 


        /// <summary>
        /// Deletes le libellé manuel de la ligne
        /// </summary>
        public void DeleteLibelle()
        {
            _libelle = null;
            // Also clears the parent line's label, which FormulaLibelle falls back on when there
            // is no model.
            _ligneChiffrier.Libelle = null;
        }

        /// <summary>
        /// Deletes le numéro donné par l'Inspecteur des rapports financier
        /// </summary>
        public void DeleteNoIGRF()
        {
            _noIGRF = null;
        }

        /// <summary>
        /// Deletes le numéro du fichier de de système d'information 
        /// à l'intention de Revenu Québec
        /// </summary>
        public void DeleteNoTEDF()
        {
            _noTEDF = null;
        }

        /// <summary>
        /// Efface le code GL.
        /// </summary>
        public void DeleteCodeGL()
        {
            _codeGL = null;
        }

        /// <summary>
        /// Détermine si on utilise un libellé manuel de la sous-ligne
        /// </summary>
        /// <returns></returns>
        public virtual bool IsLibelleManual()
        {
            return (_libelle != null);
        }

        /// <summary>
        /// Détermine si on utilise un libellé manuel du code GL.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsCodeGLManual()
        {
            return (_codeGL != null);
        }

        /// <summary>
        /// Détermine si on utilise un numéro IGRF manuel de la ligne
        /// </summary>
        /// <returns></returns>
        public virtual bool IsNoIGRFManual()
        {
            return (_noIGRF != null);
        }

        /// <summary>
        /// Détermine si on utilise un numéro TEDF manuel de la ligne
        /// </summary>
        /// <returns></returns>
        public virtual bool IsNoTEDFManual()
        {
            return (_noTEDF != null);
        }

        #endregion

        #region Propriétés


        public bool HasLibelle => _libelle != null;

        #endregion

        #region Champs d'instance

        string _noIGRF;
        string _noTEDF;
        string _libelle;
        string _Agri;

        #endregion Champs d'instance

        #region Balance de Référence Defaut
        /// <summary>
        /// backing store of BV debit Default
        /// </summary>
        private Montant? _bvDebitDefault = null;

        public Montant? BVDebitDefault
        {
            get { return _bvDebitDefault; }
            set { _bvDebitDefault = value; EventExtensions.Raise(SousLigneChanged, this); }
        }

        /// <summary>
        /// backing store of BV credit Default
        /// </summary>
        private Montant? _bvCreditDefault = null;

        public Montant? BVCreditDefault
        {
            get { return _bvCreditDefault; }
            set { _bvCreditDefault = value; EventExtensions.Raise(SousLigneChanged, this); }
        }

        private bool _useBVDebitDefault = false;

        public bool UseBVDebitDefault
        {
            // True only while a default value exists. Clearing BVDebitDefault disables the default
            // without resetting the flag.
            get { return _useBVDebitDefault && _bvDebitDefault != null; }
            set { _useBVDebitDefault = value; EventExtensions.Raise(SousLigneChanged, this); }
        }

        private bool _useBVCreditDefault = false;
        public bool UseBVCreditDefault
        {
            get { return _useBVCreditDefault && _bvCreditDefault != null; }
            set { _useBVCreditDefault = value; EventExtensions.Raise(SousLigneChanged, this); }
        }
        #endregion

        #region Comparatif défaut

        /// <summary>
        /// backing store of Comparatif debit Default
        /// </summary>
        private Montant? _comparatifDebitDefault = null;

        /// <summary>
        /// Unlike the trial-balance defaults, these comparatif default setters raise no change
        /// notification.
        /// </summary>
        public Montant? ComparatifDebitDefault
        {
            get { return _comparatifDebitDefault; }
            set { _comparatifDebitDefault = value; }
        }

        /// <summary>
        /// backing store of Comparatif credit Default
        /// </summary>
        private Montant? _comparatifCreditDefault = null;

        public Montant? ComparatifCreditDefault
        {
            get { return _comparatifCreditDefault; }
            set { _comparatifCreditDefault = value; }
        }

        private bool _useComparatifDebitDefault = false;
        public bool UseComparatifDebitDefault
        {
            get { return _useComparatifDebitDefault && _comparatifDebitDefault != null; }
            set { _useComparatifDebitDefault = value; }
        }

        private bool _useComparatifCreditDefault = false;
        public bool UseComparatifCreditDefault
        {
            get { return _useComparatifCreditDefault && _comparatifCreditDefault != null; }
            set { _useComparatifCreditDefault = value; }
        }
        #endregion

        string IChiffrierItem.NoLigne => this.NoLigne;

        string IChiffrierItem.Libelle => this.Libelle;

        /// <summary>
        /// Lines that do not allow dynamic sub-lines show only the line number, except
        /// SousLigneAcImmo, which keeps the numbered suffix.
        /// </summary>
        string IChiffrierItem.NoSousLigneComplet => !Ligne.AllowDynamic && !(this is SousLigneAcImmo) ? this.NoLigne : this.NoSousLigneComplet;

        public override string ToString()
        {
            return "{SousLigne : " + this.Libelle + '}';
        }

        #region Formules

        protected virtual string FormulaNoSousLigne()
        {
            if (_model == null) return string.Empty;
            return _model.ModelID;
        }

        /// <summary>
        /// Retourne la formule du libellé de la sous-ligne
        /// </summary>
        protected virtual string FormulaLibelle()
        {
            // si le modèle n'est pas défini, référence la ligne.
            if (_model == null)
            {
                return _ligneChiffrier.Libelle;
            }
            else
            {
                // le modèle existe, retourne son libellé
                return _model.Libelle;
            }
        }

        /// <summary>
        /// Retourne la formule du no IGRF de la sous-ligne
        /// </summary>
        /// <returns></returns>
        protected virtual string FormulaNoIGRF()
        {
            // si le modèle n'est pas défini
            if (_model == null)
            {
                // référence le numéro IGRF de la ligne
                return _ligneChiffrier.NoIGRF;
            }
            else
            {
                var entiteJuridique = entiteJuridiqueProvider.EntiteJuridique;
                // Societe_Capital_Action and OSBL use the model's IGRF number, as in Ligne; every other entity
                // type gets the model's NoT1.
                if (entiteJuridique == EntiteJuridique.Societe_Capital_Action ||
                    entiteJuridique == EntiteJuridique.OSBL)
                {
                    // le modèle existe, retourne le numéro IGRF du modèle
                    return _model.NoIGRF;
                }
                else
                {
                    return _model.NoT1;
                }
            }
        }

        /// <summary>
        /// Retourne la formule du no TEDF de la sous-ligne
        /// </summary>
        /// <returns></returns>
        protected virtual string FormulaNoTEDF()
        {
            // si le modèle n'est pas défini
            if (_model == null)
            {
                // si TEDF hérite...
                if (_ligneChiffrier.TEDFInherit)
                {
                    // référence le numéro TEDF de la ligne
                    return _ligneChiffrier.NoTEDF;
                }

                // Without a model and without TEDF inheritance from the line, no TEDF number
                // applies.
                return string.Empty;
            }
            else
            {
                // le modèle existe, retourne le numéro TEDF du modèle
                return _model.NoTEDF;
            }
        }

        protected virtual Montant FormulaBilanDebit()
        {
            //Bilan comptabilité de bilan à 0$ l'an prochain
            //retourne comparatifDebit quand on est en comptabilite de bilan
            //et que les lignes ne sont pas a zero

            if (TypeComptabiliteProvider.TypeComptabilite != TypeComptabilite.Operation || _ligneChiffrier.Model.BilanZero)
                return Montant.Zero;

            // Example: in Operation mode, comparatif debit 200 and no operations give a
            // trial-balance debit of 200.
            return ComparatifDebit;
        }

        protected virtual Montant FormulaBilanCredit()
        {
            //Bilan comptabilité de bilan à 0$ l'an prochain
            //retourne comparatifCredit quand on est en comptabilite de bilan
            //et que les lignes ne sont pas a zero

            if (TypeComptabiliteProvider.TypeComptabilite != TypeComptabilite.Operation || _ligneChiffrier.Model.BilanZero)
                return Montant.Zero;

            return ComparatifCredit;
        }

        protected virtual Montant FormulaOperationDebit()
        {
            return Montant.Zero;
        }

        protected virtual Montant FormulaOperationCredit()
        {
            return Montant.Zero;
        }

        protected virtual Montant FormulaRegularisationsDebit()
        {
            return Montant.Zero;
        }

        protected virtual Montant FormulaRegularisationsCredit()
        {
            return Montant.Zero;
        }

        /// <summary>
        /// Example: trial-balance debit 300 plus regularisation debit 20 gives 320, before netting
        /// against the credit side in CourantDebit.
        /// </summary>
        protected virtual Montant FormulaCourantDebit()
        {
            // balance de vérification après les regularisations.
            return (BalanceVerificationDebit + RegulDebit).RemoveAccountantRound();
        }

        protected virtual Montant FormulaCourantCredit()
        {
            // balance de vérification après les regularisations.
            return (BalanceVerificationCredit + RegulCredit).RemoveAccountantRound();
        }

        protected virtual Montant FormulaComparatifDebit()
        {
            // en cours d'année il est toujours à 0.00
            return Montant.Zero;
        }

        protected virtual Montant FormulaComparatifCredit()
        {
            // en cours d'année il est toujours à 0.00
            return Montant.Zero;
        }

        #endregion

        /// <summary>
        /// Stays silent while the parent line is updating; the property setters raise the event
        /// directly instead.
        /// </summary>
        protected void OnSousLigneChanged()
        {
            if (IsUpdating)
            {
                return;
            }

            EventExtensions.Raise(SousLigneChanged, this);
        }

        #region IEnumerable<IDetail>

        public virtual IEnumerator<IDetail> GetEnumerator()
        {
            return this.Details.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
