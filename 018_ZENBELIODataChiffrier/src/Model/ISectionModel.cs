/*
 * Template of a section: a title plus its ILigneModel children; cloneable.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public interface ISectionModel : IModelItem, IEnumerable<ILigneModel>, ICloneable
    {
        string Titre { get; set; }
    }
}
