/*
 * A view control holding a TauxAmortissement value, with a TauxAmortissementChanged event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface ITauxAmortissementControl : IControl
    {
        TauxAmortissement TauxAmortissement { get; set; }
        event EventHandler TauxAmortissementChanged;
    }
}
