/*
 * Event data that carries one DetailImmobilisation to event handlers; the constructor stores it,
 * and the read-write property lets a handler read or replace it afterwards.
 */
using System;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Data.Chiffrier.Immobilisation {
    public class ImmoAmortissementEventArgs : EventArgs {
        //Initializes a new instance of the <see cref="ImmoAmortissementEventArgs"/> class.
        //<param name="detailImmobilisation">The detail immobilisation.</param>

        public ImmoAmortissementEventArgs(DetailImmobilisation detailImmobilisation) {
            _detailImmobilisation = detailImmobilisation;
        }

        private DetailImmobilisation _detailImmobilisation;

        public DetailImmobilisation DetailImmobilisation {
            get { return _detailImmobilisation; }
            set { _detailImmobilisation = value; }
        }
    }
}
