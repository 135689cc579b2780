/*
 * Holds an optional quantity, price and value for one stock part, and raises SubDetailChanged
 * whenever any of them is set. The GetAuto methods fill a missing figure from the other two,
 * falling back to zero.
 */
using System;
using Commons;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class StockSubDetail
	{
		private float? quantite;
		public float? Quantite
		{
			get { return this.quantite; }
			set
			{
				this.quantite = value;
				// Setting the same value again still raises the event.
				this.SubDetailChanged.Raise(this);
			}
		}
		private Montant? valeur;
		private Montant? prix;
		public Montant? Prix
		{
			get { return this.prix; }
			set
			{
				this.prix = value;
				this.SubDetailChanged.Raise(this);
			}
		}
		public Montant? Valeur
		{
			get { return this.valeur; }
			set
			{
				this.valeur = value;
				this.SubDetailChanged.Raise(this);
			}
		}

		public StockSubDetail()
		{
			
		}

		/// <summary>
		/// Example: no quantity, a value of 1000 and a price of 30 give 33.33, rounded to 33. A
		/// price of zero or below returns 0.
		/// </summary>
		public float GetAutoQuantite()
		{
			if(this.quantite != null)
			{
				return this.quantite.Value;
			}
			if (this.prix != null && this.valeur != null)
			{
				if (this.prix > 0)
				{
					Montant quantite2 = this.valeur.Value/this.prix.Value;
					return (float) Math.Round(quantite2.Value, 0);
				}
			}
			return 0;
		}

		public Montant GetAutoPrix()
		{
			if (this.prix != null)
			{
				return this.prix.Value;
			}
			// Quantity must be above zero. Example: a value of 1000 over a quantity of 40 gives a
			// price of 25.
			if (this.quantite != null && this.valeur != null && this.quantite.Value > 0)
			{
				return this.valeur.Value/this.quantite.Value;
			}
			return 0;
		}

		public Montant GetAutoValeur()
		{
			if (this.valeur != null)
			{
				return this.valeur.Value;
			}
			// Example: a quantity of 40 at a price of 25 gives 1000. A derived price is not used
			// here, so a missing price or quantity gives zero.
			if(this.prix != null && this.quantite != null)
			{
				return this.quantite.Value*this.prix.Value;
			}
			return Montant.Zero;
		}
		public event EventHandler SubDetailChanged;

	}
}
