/*
 * Carries the ImmoFiscale passed with CeduleFiscale's ImmobilisationAdded and
 * ImmobilisationRemoved events.
 */
using System;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
	public class ImmoFiscaleEventArgs : EventArgs
	{
		private readonly ImmoFiscale immo;
		public ImmoFiscale Immobilisation { get { return immo; } }

		public ImmoFiscaleEventArgs(ImmoFiscale immo) { this.immo = immo; }
	}
}
