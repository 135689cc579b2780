/*
 * A view control whose RegionName is a plain object, holding both a US-state provider and a
 * Canadian-province provider plus an AdresseType, with a RegionChanged event.
 */
using System;
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    public interface IRegionControl : IControl
    {
        object RegionName { get; set; }
        
        EtatsEtatsUnisProvider EtatsEtatsUnisProvider { get; set; }
        ProvincesCanadienneProvider ProvincesCanadienneProvider { get; set; }
        
        AdresseType AdresseType { get; set; }
        
        event EventHandler RegionChanged;
    }
}
