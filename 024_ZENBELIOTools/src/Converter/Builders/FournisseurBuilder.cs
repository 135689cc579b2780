/*
 * Maps an old supplier record to a firm supplier and reuses an existing one when an identifier
 * matches. Without a TVQ number the record is an individual: it is matched by NAS, or created with
 * a checked NAS and a split name. With a TVQ number it is a company: it is matched by TVQ, or
 * created with the name as its business name. Only newly created suppliers get address fields,
 * with the country fixed and the province converted.
 */
using System;
using System.Linq;

using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Types;
using ZENBELIO.Tools.Converter.Converters;

namespace ZENBELIO.Tools.Converter.Builders
{
    public static class FournisseurBuilder
    {
        #region Fields

        private static readonly string[] _SPLIT_CHARS = new string[] { ", ", " " };

        #endregion

        #region Methods

        public static IFournisseur GetFournisseur(Data.Entreprises.ICabinet cabinet, Cabinet.Fournisseur fournisseurOld)
        {
            IFournisseur f = null;

            // A record with no name, TVQ or NAS produces no supplier.
            if (string.IsNullOrEmpty(fournisseurOld.Nom) && string.IsNullOrEmpty(fournisseurOld.TVQ) && string.IsNullOrEmpty(fournisseurOld.NAS))
            {
                return null;
            }

            if (string.IsNullOrEmpty(fournisseurOld.TVQ))
            {
                // An empty NAS skips the lookup, so each such record creates a new individual.
                if (!string.IsNullOrEmpty(fournisseurOld.NAS) && cabinet.Fournisseurs.Particuliers.Any(fp => fp.NAS == fournisseurOld.NAS))
                {
                    return cabinet.Fournisseurs.Particuliers.First(fp => fp.NAS == fournisseurOld.NAS);
                }

                PersonneFournisseur p = cabinet.Fournisseurs.CreatePersonne();

                // A NAS that fails validation is stored as empty instead of rejecting the record.
                p.NAS = NAS.Validate(fournisseurOld.NAS) ? fournisseurOld.NAS : string.Empty;
                PersonneClientBuilder.FillName(p, fournisseurOld.Nom);

                f = p;
            }
            else
            {
                if (cabinet.Fournisseurs.Entreprises.Any(fe => fe.TVQ == fournisseurOld.TVQ))
                {
                    return cabinet.Fournisseurs.Entreprises.First(fe => fe.TVQ == fournisseurOld.TVQ);
                }

                EntrepriseFournisseur e = cabinet.Fournisseurs.CreateEntreprise();
                e.TVQ = fournisseurOld.TVQ;
                e.RaisonSociale = fournisseurOld.Nom;

                f = e;
            }

            f.InformationContact.Adresse.Pays = "Canada";
            f.InformationContact.Adresse.AdresseLigne1 = fournisseurOld.Adresse;
            f.InformationContact.Adresse.Ville = fournisseurOld.Ville;
            f.InformationContact.Adresse.Region = ProvinceConverter.ToProvince(fournisseurOld.Province).ToString();

            // Starting from an empty code means a code that fails validation leaves the address
            // with an empty postal code.
            CodePostalCanadien codePostal = (CodePostalCanadien)string.Empty;

            try
            {
                // The implicit conversion from string validates and throws ValidationException on
                // a bad code; a null CodePostal is treated as empty.
                codePostal = (fournisseurOld.CodePostal ?? string.Empty).Trim();
            }
            catch (ValidationException)
            {

            }

            f.InformationContact.Adresse.CodePostal = codePostal;

            return f;
        }

        #endregion
    }
}
