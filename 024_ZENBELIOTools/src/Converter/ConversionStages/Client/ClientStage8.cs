/*
 * Rebuilds the order of the complementary notes from the old client's note order. The old order
 * numbers are walked in reverse, and each matching note is moved to the front. As a result, the
 * first old note ends first; for example, old order [a, b, c] is visited as c, b, a and ends as a,
 * b, c.
 */
using System;
using System.Linq;

using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using Notes = ZENBELIO.Core.Documents.Etats.NoteTypes;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
	public sealed class ClientStage8 : IClientConversionStage
	{
		public string Stage => "8";

		private readonly IDocumentsOrderManager _notesOrderManager;
		private readonly IEntrepriseClientManager _entrepriseClientManager;

		public ClientStage8(IDocumentsOrderManager notesOrderManager, IEntrepriseClientManager entrepriseClientManager)
		{
			if (notesOrderManager == null) throw new ArgumentNullException(nameof(notesOrderManager));
			if (entrepriseClientManager == null) throw new ArgumentNullException(nameof(entrepriseClientManager));

			this._notesOrderManager = notesOrderManager;
			this._entrepriseClientManager = entrepriseClientManager;
		}

		public void Execute(ConvertOptions convertOptions,
			   global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
			   ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
		{
			if (reporter != null)
				reporter.SetStatus("Conversion de l'ordre des notes complémentaires");

			foreach (int noOrdre in clientOld.chiffrier.flux.OrdreNotes.Reverse())
			{
				DocumentEtat noteOld = this._notesOrderManager.OrderedNotes.FirstOrDefault((d) => d.Document == etatMapping.getEtat(noOrdre, this._entrepriseClientManager.EntrepriseClient));
				// Skips old order numbers for which the lookup found no note, leaving both
				// Document and Etat null.
				if (noteOld.Document == null && noteOld.Etat == null)
					continue;

				// For old number 3, the accounting framework change note moves first, and then
				// noteOld is moved in front of it, so the two stay adjacent.
				if (noOrdre == 3) // 3 Changements au référentiel comptable
				{
					DocumentEtat note_CRC = this._notesOrderManager.OrderedNotes.FirstOrDefault((d) => d.Document == Notes.NC_Impact_Changement_Referentiel_Comptable);
					this._notesOrderManager.OrderedNotes.MoveFirst(note_CRC);
				}

				this._notesOrderManager.OrderedNotes.MoveFirst(noteOld);
			}
		}
	}
}
