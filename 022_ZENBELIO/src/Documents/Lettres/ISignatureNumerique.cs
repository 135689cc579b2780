/*
 * Exposes a signature Image together with an ImageChanged event that listeners can subscribe to.
 */
using System;
using System.Drawing;

namespace ZENBELIO.Documents.Lettres
{
    public interface ISignatureNumerique
    {
        Image Image { get; }

        event EventHandler ImageChanged;
    }
}
