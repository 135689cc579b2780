/*
 * Declares a titled, enumerable group of ISection built from an IMetaSectionModel. It offers Add,
 * which places a section after a given one, plus Remove, PrepareForDelete and a MetaSectionChanged
 * event.
 */
using System;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Model;

namespace ZENBELIO.Data.Chiffrier
{
    public interface IMetaSection : System.Collections.Generic.IEnumerable<ISection>
    {
        string Titre { get; set; }
        ISections Sections { get; }

        IMetaSectionModel Model { get; }
        Log Log { get; }

        void Add(ISection section, ISection afterSection);
        void Remove(ISection section);
        void PrepareForDelete();
        bool IsEmpty();
        bool IsUpdating { get; }

        event EventHandler MetaSectionChanged;
    }
}
