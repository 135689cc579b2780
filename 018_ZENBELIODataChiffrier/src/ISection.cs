/*
 * Declares a numbered, titled section that holds ILigne items, is built from an ISectionModel and
 * belongs to an IMetaSection. Its title has the same manual-check and delete pair as line fields.
 * Lines can be appended, added after another line, removed or cleared.
 */
using System;
using System.Collections.Generic;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Model;

namespace ZENBELIO.Data.Chiffrier
{
    public interface ISection : IChiffrierItem, IEnumerable<ILigne>
    {
        ISectionModel Model { get; }
        IMetaSection MetaSection { get; }
        Log Log { get; }

        string NoSection { get; }
        string Titre { get; set; }

        void DeleteTitre();
        bool IsTitreManual();

        /// <summary>
        /// Indicates if the section contains lines or not
        /// </summary>
        /// <returns>true if there isn't any lines</returns>
        bool IsEmpty();

        void Add(ILigne item);
        void Add(ILigne item, ILigne afterLigne);
        void Remove(ILigne item);
        void Clear();
        void PrepareForDelete();

        ILignes Lignes { get; }

        bool IsUpdating { get; }
        event EventHandler SectionChanged;
    }
}
