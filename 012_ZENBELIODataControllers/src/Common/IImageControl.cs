/*
 * A view control holding a System.Drawing Image, with an ImageChanged event.
 */
using System;
using System.Drawing;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface IImageControl : IControl
    {
        Image Image { get; set; }
        event EventHandler ImageChanged;
    }
}
