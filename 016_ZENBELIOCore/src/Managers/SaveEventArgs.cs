/*
 * Event data whose Response a handler sets; it starts as SaveOption.No.
 */
using System;

namespace ZENBELIO.Core.Managers
{
    public class SaveEventArgs : EventArgs
    {
        public SaveOption Response { get; set; }

        public SaveEventArgs()
        {
            Response = SaveOption.No;
        }
    }
}
