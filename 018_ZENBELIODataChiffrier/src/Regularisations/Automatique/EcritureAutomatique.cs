/*
 * Base for automatic adjustment entries. Each one is typed Ajustement, is flagged as automatic,
 * and owns a LigneEcritureAutomatiqueCollection that it hands to the Ecriture base. The
 * constructor checks its four dependencies and runs the abstract Build once. It runs Build again
 * each time the client raises NatureActivitesChanged. Register subscribes to lignes and their
 * sous-lignes and tracks them in BindedLignes and BindedSousLignes, and Clear detaches them all
 * and empties both lists. The change handlers only write a message to the console unless a derived
 * class overrides them.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique
{
    public abstract class EcritureAutomatique : Ecriture, IEcritureAutomatique
    {
        private readonly IRegulAutoProvider regulAutoProvider;
        /// <summary>
        /// Lignes currently subscribed through Register; Unregister and Clear take them out again.
        /// </summary>
        protected List<ILigne> BindedLignes;
        /// <summary>
        /// Sous-lignes subscribed through Register, either directly or through their parent ligne.
        /// </summary>
        protected List<ISousLigne> BindedSousLignes; 
        private readonly IChiffrier chiffrier;
        private readonly IEntrepriseClient entrepriseClient;

        public abstract string DefaultDescription { get; }

        public sealed override bool IsRegulAutomatique
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the stored description when it is neither null nor empty, otherwise
        /// DefaultDescription, so setting null or an empty string brings the default back.
        /// </summary>
        public sealed override string Description
        {
            get
            {
                if (!String.IsNullOrEmpty(base.Description))
                    return base.Description;

                return DefaultDescription;
            }
            set { base.Description = value; }
        }

        public abstract EcritureAutomatiqueType EcritureAutomatiqueType { get;  }

        /// <summary>
        /// The setter discards its value, so the type stays Ajustement whatever is assigned.
        /// </summary>
        public sealed override EcritureType EcritureType { get { return EcritureType.Ajustement; } set {} }

        protected IRegulAutoProvider RegulAutoProvider
        {
            get { return this.regulAutoProvider; }
        }

        /// <summary>
        /// True when the lines' debit and credit totals are both zero, which includes having no
        /// lines at all; lines whose own entry is Non_Conformite do not count toward those totals.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { return LignesEcriture.IsEmpty; }
        }

        protected EcritureAutomatique( IEntrepriseClient entrepriseClient, IChiffrier chiffrier, IEcritureNoProvider ecritureNoProvider, IRegulAutoProvider regulAutoProvider)
            : base(ecritureNoProvider, new LigneEcritureAutomatiqueCollection())
        {
            if(entrepriseClient  == null)
                throw new ArgumentNullException("entrepriseClient");

            if (chiffrier == null)
                throw new ArgumentNullException("chiffrier");

            if (regulAutoProvider == null)
                throw new ArgumentNullException("regulAutoProvider");

            if (ecritureNoProvider == null)
                throw new ArgumentNullException("ecritureNoProvider");

            this.chiffrier = chiffrier;
            this.entrepriseClient = entrepriseClient;

            this.BindedLignes = new List<ILigne>();
            this.BindedSousLignes = new List<ISousLigne>();
            this.regulAutoProvider = regulAutoProvider;

            // Build runs before any derived constructor body, so fields assigned in a derived
            // constructor still hold their default values during this first call.
            this.Build(entrepriseClient, chiffrier);
            // Each later rebuild reuses the client and chiffrier captured by this lambda.
            this.entrepriseClient.NatureActivitesChanged += (s, e) => this.Build(entrepriseClient, chiffrier);
        }

        public abstract void Build(IEntrepriseClient entrepriseClient, IChiffrier chiffrier);

        /// <summary>
        /// Detaches every tracked ligne and sous-ligne and empties both lists; on an entry with
        /// nothing registered it does nothing.
        /// </summary>
        public  void Clear()
        {
            // Iterates over a copy because Unregister removes items from BindedLignes, which would
            // otherwise break the enumeration.
            foreach (var ligne in new List<ILigne>(this.BindedLignes))
            {
                this.Unregister(ligne);
            }

            // Sous-lignes of the lignes unregistered above are already detached; this pass reaches
            // those registered on their own, and removing a handler that is not attached has no
            // effect.
            foreach (var sousLigne in new List<ISousLigne>(this.BindedSousLignes))
            {
                this.Unregister(sousLigne);
            }

            this.BindedLignes.Clear();
            this.BindedSousLignes.Clear();
        }
    
        protected void Register(IEnumerable<ILigne> lignes)
        {
            foreach (var ligne in lignes)
            {
                this.Register(ligne);
            }
        }

        /// <summary>
        /// Subscribes to the ligne's add and remove events, then registers each sous-ligne it holds
        /// at this moment; registering the same ligne twice attaches each handler twice and lists
        /// it twice.
        /// </summary>
        protected void Register(ILigne ligne)
        {
            ligne.SousLigneAdded += OnSousLigneAdded;
            ligne.SousLigneRemoved += OnSousLigneRemoved;
            this.BindedLignes.Add(ligne);

            foreach (ISousLigne item in ligne.SousLignes)
            {
                this.Register(item);
            }
        }

        /// <summary>
        /// Hooks the three detail collection events and the change event of a single sous-ligne.
        /// </summary>
        protected void Register(ISousLigne sousLigne)
        {
            sousLigne.Details.DetailAdded += OnDetailAdded;
            sousLigne.Details.DetailRemoved += OnDetailRemoved;
            sousLigne.Details.DetailInserted += OnDetailInserted;
            sousLigne.SousLigneChanged += OnSousLigneChanged;
            this.BindedSousLignes.Add(sousLigne);
        }

        /// <summary>
        /// Mirrors Register, but unregisters the sous-lignes the ligne holds now, which may differ
        /// from those it held when it was registered.
        /// </summary>
        protected void Unregister(ILigne ligne)
        {
            ligne.SousLigneAdded -= OnSousLigneAdded;
            ligne.SousLigneRemoved -= OnSousLigneRemoved;
            this.BindedLignes.Remove(ligne);

            foreach (ISousLigne item in ligne.SousLignes)
            {
                this.Unregister(item);
            }
        }

        protected void Unregister(ISousLigne sousLigne)
        {
            sousLigne.Details.DetailAdded -= OnDetailAdded;
            sousLigne.Details.DetailRemoved -= OnDetailRemoved;
            sousLigne.Details.DetailInserted -= OnDetailInserted;
            sousLigne.SousLigneChanged -= OnSousLigneChanged;
            this.BindedSousLignes.Remove(sousLigne);
        }

        /// <summary>
        /// Only writes to the console; being virtual, a derived entry can override it to react to a
        /// new sous-ligne.
        /// </summary>
        protected virtual void OnSousLigneAdded(object sender, SousLigneEventArgs e)
        {
            if (sender is ISousLigne)
                Console.WriteLine(((ISousLigne) sender).NoSousLigneComplet + " has been added!");
            else
                Console.WriteLine("SousLigne has been added!");
        }

        protected virtual void OnSousLigneRemoved(object sender, SousLigneEventArgs e)
        {
            if (sender is ISousLigne)
                Console.WriteLine(((ISousLigne)sender).NoSousLigneComplet + " has been removed!");
            else
                Console.WriteLine("SousLigne has been removed!");
        }

        protected virtual void OnDetailAdded(object sender, DetailEventArgs e)
        {
            if (e.Detail != null)
                Console.WriteLine(e.Detail.NoSousLigneComplet + "[" + e.Detail.Description + "] has been added!");
            else
                Console.WriteLine("Detail added!");
        }

        /// <summary>
        /// Prints the same message as OnDetailAdded, so insertions and appends look alike in the
        /// output.
        /// </summary>
        protected virtual void OnDetailInserted(object sender, DetailEventArgs e)
        {
            if (e.Detail != null)
                Console.WriteLine(e.Detail.NoSousLigneComplet + "[" + e.Detail.Description + "] has been added!");
            else
                Console.WriteLine("Detail added!");
        }

        /// <summary>
        /// Falls back to a generic message when the event carries no detail.
        /// </summary>
        protected virtual void OnDetailRemoved(object sender, DetailEventArgs e)
        {
            if (e.Detail != null)
                Console.WriteLine(e.Detail.NoSousLigneComplet +"["+ e.Detail.Description + "] has been removed!");
            else
                Console.WriteLine("Detail removed!");
        }

        protected virtual void OnSousLigneChanged(object sender, EventArgs e)
        {
            if (sender is ISousLigne)
                Console.WriteLine(((ISousLigne)sender).NoSousLigneComplet + " has changed!");
            else
                Console.WriteLine("SousLigne has changed!");
        }
    }
}
