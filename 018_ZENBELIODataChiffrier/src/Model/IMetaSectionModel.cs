/*
 * Template of a meta-section: a title plus its ISectionModel children; cloneable.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public interface  IMetaSectionModel : IModelItem, IEnumerable<ISectionModel>, ICloneable
    {
        string Titre { get; set; }
    }
}
