using System;
using System.Collections.Generic;

using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Fournisseurs;

using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Entreprises
{
   
    /// <summary>
    /// Classe représentant le cabinet d'expert-comptable
    /// </summary>
    public class Cabinet : EntrepriseWrapper, ICabinet
    {
        #region Variables Membres
        private ComptableCollection? _Comptables;
        private FournisseurCollection? _Fournisseurs;
        private InstitutionFinanciereCollection? _InstitutionsFinancieres;
        #endregion

        #region Propriétées
        /// <summary>
        /// Permet d'obtenir les comptables du cabinet
        /// </summary>
        public ComptableCollection Comptables
        {
            // Always non-null once constructed or loaded, despite the nullable field.
            get { return this._Comptables; }
        }

        /// <summary>
        /// Permet d'obtenir la collection de fournisseurs du cabinet
        /// </summary>
        public FournisseurCollection Fournisseurs
        {
            get { return this._Fournisseurs; }
        }

        /// <summary>
        /// Permet d'obtenir la collection des institutions financieres
        /// </summary>
        public InstitutionFinanciereCollection InstitutionsFinancieres
        {
            get { return this._InstitutionsFinancieres; }
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Construit une instance de la collection <see cref="Cabinet"/>
        /// </summary>
        public Cabinet() : base(new Entreprise())
        {
            this._Comptables = [];
            // These handlers keep each accountant's Cabinet back-link in step with membership in
            // the collection.
            this._Comptables.ComptableAdded += new EventHandler<ComptableEventArgs>(_Comptables_ComptableAdded);
            this._Comptables.ComptableRemoved += new EventHandler<ComptableEventArgs>(_Comptables_ComptableRemoved);
            this._Fournisseurs = [];
            this._InstitutionsFinancieres = [];
        }

        void _Comptables_ComptableAdded(object? sender, ComptableEventArgs e)
        {
            e.Comptable.Cabinet = this;
        }

        void _Comptables_ComptableRemoved(object? sender, ComptableEventArgs e)
        {
            // Removing an accountant clears its back-link, so it no longer points to this cabinet.
            e.Comptable.Cabinet = null;
        }
        #endregion

        #region Serialisation
        
        // Methodes de sauvegarde et de restoration de donnees

        /// <summary>
        /// Méthode de sauvegarde de l'objet. Cette méthode n'est appelé que
        /// lorsque une nouvelle unité de stockage est créee pour stocker une 
        /// nouveau contenu. Une sauvegarde vers un objet existant retourne une 
        /// unité de stockage partielle.
        /// </summary>
        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            infos["Entreprise"] = Internal;
            // The lists are copied so the stored data holds plain lists rather than the collection
            // types.
            infos["Comptables"] = new List<IComptable>(this._Comptables);
            infos["Fournisseurs"] = new List<IFournisseur>(this._Fournisseurs);
            infos["InstitutionsFinancieres"] = new List<IInstitutionFinanciere>(this._InstitutionsFinancieres);
        }

        /// <summary>
        /// Méthode de restoration des données. Cette méthode est appelée lors de la création de l'instance.
        /// </summary>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            // Variables réinitialisées
            this._Comptables = new ComptableCollection();
            // The new collection needs the handlers attached again before the Add below, so the
            // loaded accountants get their Cabinet link.
            this._Comptables.ComptableAdded += new EventHandler<ComptableEventArgs>(_Comptables_ComptableAdded);
            this._Comptables.ComptableRemoved += new EventHandler<ComptableEventArgs>(_Comptables_ComptableRemoved);
            this._Fournisseurs = new FournisseurCollection();
            this._InstitutionsFinancieres = new InstitutionFinanciereCollection();
            
            // Variables deserialisees
            Internal = infos.Get<IEntreprise>("Entreprise");
            // Reuses the collection's Add, so a duplicate or null in the stored data makes loading
            // throw.
            this._Comptables.Add(infos.Get<IEnumerable<IComptable>>("Comptables"));
            this._Fournisseurs.Add(infos.Get<IEnumerable<IFournisseur>>("Fournisseurs"));
            this._InstitutionsFinancieres.Add(infos.Get<IEnumerable<IInstitutionFinanciere>>("InstitutionsFinancieres"));
        }
        #endregion
    }
}
