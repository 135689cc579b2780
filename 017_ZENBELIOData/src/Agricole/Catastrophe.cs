/*
 * Groups two blocks of disaster information, one on production and one on revenues and expenses,
 * behind an Enabled switch. Each block holds a flags set of causes plus two free-text fields. Both
 * blocks are created with their owner and exposed read-only, so callers edit them in place.
 */
using System;

namespace ZENBELIO.Data.Agricole
{
	public class Catastrophe
	{
		private Production _Production = new Production();
		private RevenusDepenses _RevenusDepenses = new RevenusDepenses();

		public bool Enabled { set; get; }

		public Production Production { get {return _Production;} }

		public RevenusDepenses RevenusDepenses { get {return _RevenusDepenses;} }
	}

	public class Production
	{
		
		/// <summary>
		/// Each member is a distinct bit, so causes combine with |. For example, Climat | Maladie =
		/// 1 | 4 = 5, and Aucune (0) means no cause.
		/// </summary>
		[Flags]
		public enum Cause
		{
			Aucune = 0x000000000,
			Climat = 0x000000001,
			Incendie = 0x000000002,
			Maladie = 0x000000004,
			Mortalité = 0x000000008
		}

		public Production()
		{
			// The chained assignment sets both strings to empty, so neither is null on a new
			// instance.
			Productions =
			Explications = string.Empty;
		}

		public Cause Causes { get; set; }

		public string Productions { get; set; }

		public string Explications { get; set; }

	}

	public class RevenusDepenses
	{
		/// <summary>
		/// The bits combine the same way: Prix | Couts = 1 | 4 = 5.
		/// </summary>
		[Flags]
		public enum Cause
		{
			Aucune = 0x000000000,
			Prix = 0x000000001,
			Rendements = 0x000000002,
			Couts = 0x000000004,
		}

		public RevenusDepenses()
		{
			Productions =
			Explications = string.Empty;
		}

		public Cause Causes { get; set; }

		public string Productions { get; set; }

		public string Explications { get; set; }
	}
}
