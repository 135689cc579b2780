using System;

using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Fiscal
{
    /// <summary>
    /// Classe représentant une catégorie d'amortissement
    /// </summary>
    public class CategorieAmortissement
    {
        /// <summary>
        /// Required and never empty; IdNum parses it, so an id that is neither a listed code nor a
        /// number makes IdNum throw.
        /// </summary>
        private readonly string id;
        private readonly string nom;
        private readonly TauxAmortissement taux;
        private readonly bool pna;
        private readonly bool allowDemieAnnuite;
        private TauxAmortissement? tauxManuel;

        /// <summary>
        /// Permet d'obtenir le numéro associé à cette catégorie
        /// </summary>
        public double IdNum
        {
            // Turns a category code into a sortable number, for example "1 (6%)" gives 1.1 and
            // "BIA" gives 1000.
            get
            {
                switch (id)
                {
                    case "1 (4%)":
                        return 1;
                    case "1 (6%)":
                        return 1.1;
                    case "1 (8%)":
                        return 1.2;
                    case "1 (10%)":
                        return 1.3;
                    case "empty":
                        return 0;
                    case "BIA":
                        return 1000;
                    case "DLT":
                        return 1100;
                    default:
                        // These spellings with separators are mapped by hand; "14,1,1" and
                        // "14,1,0" both give 14.1.
                        if (id == "10.1")
                            return 10.1;
                        else if (id == "10,1")
                            return 10.1;
                        else if (id == "14,1,1")
                            return 14.1;
                        else if (id == "14,1,0")
                            return 14.1;

                        // Uses the current culture, so a code such as "10.5" can parse differently
                        // depending on the decimal separator.
                        return double.Parse(id);
                }
            }
        }

        /// <summary>
        /// Permet d'obtenir l'identificateur de l'objet
        /// </summary>
        public string Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Permet d'obtenir le nom de l'objet
        /// </summary>
        public string Nom
        {
            get { return this.nom; }
        }

        /// <summary>
        /// Détermine si il s'agit d'un montant d'acquisition après la fin de l'année financière (PNA) ou non
        /// </summary>
        public bool PNA
        {
            get { return this.pna; }
        }

        /// <summary>
        /// Permet d'obtenir la valeur indiquant si l'option de la moitié exceptionnelle de l'annuité est activée
        /// </summary>
        public bool AllowDemieAnnuite
        {
            get { return this.allowDemieAnnuite; }
        }

        /// <summary>
        /// Permet d'obtenir le taux réel pour cette instance
        /// </summary>
        public TauxAmortissement Taux
        {
            // A manual rate, when set, takes precedence over the default rate until DeleteTaux
            // clears it.
            get { return tauxManuel ?? this.taux; }
            set { tauxManuel = value; }
        }

        /// <summary>
        /// Permet d'obtenir le taux réel pour la première année si il s'agit de montants PNAs
        /// </summary>
        public TauxAmortissement TauxPNA
        {
            get { return TauxAmortissement.Zero; }
        }

        /// <summary>
        /// Construit une nouvelle instance de <see cref="CategorieAmortissement"/> avec les paramètres spécifiés
        /// </summary>
        /// <param name="id">L'identificateur de la catégorie (obligatoire)</param>
        /// <param name="nom">Le nom de la catégorie (optionnel)</param>
        /// <param name="taux">Le taux d'amortissement associé par défaut avec la catégorie</param>
        /// <param name="pna">Détermine l'acquisition des montants après la fin de l'année financière (montants PNA) -utilise le taux par défaut divisé par 2-</param>
        public CategorieAmortissement(string id, string? nom, TauxAmortissement taux, bool pna, bool allowDemieAnnuite)
        {
            // The id is assigned before the test; the exception passes its message as the
            // parameter name.
            if (string.IsNullOrEmpty(this.id = id))
                throw new ArgumentNullException("Id ne peut pas être vide.");

            // A null name becomes an empty string, so ToString never returns null.
            this.nom = nom ?? string.Empty;
            this.taux = taux;
            this.pna = pna;
            this.allowDemieAnnuite = allowDemieAnnuite;
        }

        /// <summary>
        /// Permet d'obtenir la description de cet objet
        /// </summary>
        /// <returns>Le nom de cet objet (<see cref="Nom"/>)</returns>
        public override string ToString()
        {
            return this.Nom;
        }

        #region Helper

        /// <summary>
        /// Remets à NULL le taux manuel défini par l'usager
        /// </summary>
        public void DeleteTaux()
        {
            tauxManuel = null;
        }

        /// <summary>
        /// Permet d'obtenir la valeur indiquant si cet objet contient un taux entré manuellement
        /// </summary>
        public bool IsTauxManuel
        {
            get { return this.tauxManuel.HasValue; }
        }
        #endregion

        #region Event

        /// <summary>
        /// Modèle catégorie vide.
        /// </summary>
        public static readonly CategorieAmortissement Empty =
            new("empty", string.Empty, TauxAmortissement.Zero, false, false);

        #endregion
    }
}
