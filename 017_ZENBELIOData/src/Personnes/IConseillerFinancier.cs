/*
 * A person tied to a get-only underlying Personne and IInstitutionFinanciere, with a settable
 * UtiliserContactInstitutionFinanciere flag. No change events are declared.
 */
using System;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Data.Personnes
{
    public interface IConseillerFinancier : ICloneable,
                                             IPersonne
    {
        IPersonne Personne { get; }
        IInstitutionFinanciere InstitutionFinanciere { get; }
        bool UtiliserContactInstitutionFinanciere { get; set; }
    }
}
