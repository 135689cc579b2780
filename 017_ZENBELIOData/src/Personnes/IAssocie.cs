/*
 * A partner that is itself a person yet also holds an underlying Personne, plus a NAS and separate
 * percentages for withdrawals and shares. Each of these four setters has its own change event, and
 * nothing here ties the two percentages together.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Personnes
{
    public interface IAssocie : ICloneable,
                                 IPersonne
    {
        IPersonne Personne { get; set; }
        NAS NAS { get; set; }
        Pourcentage PourcentageRetraits { get; set; }
        Pourcentage PourcentageParts { get; set; }

        event EventHandler PersonneChanged;
        event EventHandler NASChanged;
        event EventHandler PourcentageRetraitsChanged;
        event EventHandler PourcentagePartsChanged;
    }
}
