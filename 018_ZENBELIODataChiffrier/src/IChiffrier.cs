/*
 * Contract for a whole chiffrier: it enumerates its meta sections and exposes the sections, lines,
 * journal entries, log and visibility options. Items are queried by kind through
 * ChiffrierItemFlags and can be narrowed further by a predicate. Meta-section edits, update mode,
 * year rollover and change events complete the contract.
 */
using System;
using System.Collections.Generic;

using Commons.Logging;

using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Chiffrier.Regularisations;
namespace ZENBELIO.Data.Chiffrier
{
	public interface IChiffrier : 
        ITypeComptabiliteProvider,
        IEnumerable<IMetaSection> {
            IEnumerable<IMetaSection> MetaSections { get; }
            Ecritures Ecritures { get; }
            ISections Sections { get; }
            ILignes Lignes { get; }
            Log Log { get; }
            ChiffrierVisibilityOptions VisibilityOptions { get; }

            IEnumerable<IChiffrierItem> GetItems(ChiffrierItemFlags flags);
            IEnumerable<IChiffrierItem> GetItems(ChiffrierItemFlags flags, Func<IChiffrierItem, bool> predicate);

            void Add(IMetaSection metaSection, IMetaSection afterMetaSection);
            void Remove(IMetaSection metaSection);

            Boolean IsUpdating { get; }
            IDisposable GetUpdateHandle();

	    void DecalerAnnee(System.DateTime dateDebut);
	    event EventHandler LignesRegenerated;
        event EventHandler ChiffrierChanged;
    }
}
