/*
 * Base class for agricultural diagnostics. It requires a chiffrier manager and an agricole
 * manager, and it exposes helpers that turn a selection string into matching lignes, their
 * sous-lignes or their details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier;

using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Diagnostics.Agricole
{
	public abstract class AgricoleDiagnostic : Diagnostic
	{
		private readonly IChiffrierManager chiffrierManager;
		public IChiffrier Chiffrier
		{
			get { return chiffrierManager.Chiffrier; }
		}

		private readonly IAgricoleManager agricoleManager;
		public IAgricoleManager Agricole
		{
			get { return agricoleManager; }
		}

		protected AgricoleDiagnostic(IChiffrierManager chiffrierManager, IAgricoleManager agricoleManager)
		{
			// Each assignment and null test happens in one expression, so a null argument throws
			// before the object can be used.
			if (null == (this.chiffrierManager = chiffrierManager))
				throw new ArgumentNullException("chiffrierManager");

			if (null == (this.agricoleManager = agricoleManager))
				throw new ArgumentNullException("agricoleManager");
		}

		/// <summary>
		/// Each call builds a new ListeLignes for the selection and matches it against the current
		/// Chiffrier.
		/// </summary>
		protected IEnumerable<ILigne> GetLignes(string selection)
		{
			return new ListeLignes(selection).GetMatchingLignes(Chiffrier);
		}

		protected IEnumerable<ISousLigne> GetSousLignes(string selection)
		{
			// SelectMany is deferred, so sous-lignes and details are only enumerated when the
			// caller iterates them.
			return GetLignes(selection)
				.SelectMany(l => l.SousLignes);
		}

		protected IEnumerable<IDetail> GetDetails(string selection)
		{
			return GetSousLignes(selection)
				.SelectMany(sl => sl.Details);
		}
	}
}
