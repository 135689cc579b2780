/*
 * A person who wraps a get-only underlying Personne and belongs to a settable concrete Cabinet. It
 * also holds a professional grouping, a permit number, a signature file path, a read-only
 * NomSignature and a UtiliserContactCabinet flag. Every settable member except Personne has a
 * matching change event.
 */
using System;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Personnes
{
    public interface IComptable : ICloneable,
                                   IPersonne
    {
        IPersonne Personne { get; }
        Cabinet Cabinet { get; set; }
        string RegroupementProfessionnel { get; set; }
        string NoPermis { get; set; }
        string SignatureFilePath { get; set; }
        string NomSignature { get; }
        bool UtiliserContactCabinet { get; set; }

        event EventHandler CabinetChanged;
        event EventHandler RegroupementProfessionnelChanged;
        event EventHandler NoPermisChanged;
        event EventHandler UtiliserContactCabinetChanged;
        event EventHandler SignatureFilePathChanged;
    }
}
