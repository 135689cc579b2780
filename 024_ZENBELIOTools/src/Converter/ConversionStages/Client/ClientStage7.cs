/*
 * Copies the manually entered cell values of the old financial statements and notes into the new
 * ones. Reflection gathers the Document fields of EtatTypes and NoteTypes. Each type with a
 * mapping and an existing Etat gets an old statement number chosen for the current business
 * client. Every editable cell that maps to an old cell then takes its value: checkboxes always
 * copy, and other cells copy only when the old cell was entered by hand, with a conversion chosen
 * by value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ZENBELIO.Core;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
	public sealed class ClientStage7 : IClientConversionStage
	{
		public string Stage => "7";

		private readonly IEtatsManager _etatsManager;
		private readonly IEntrepriseClientManager _entrepriseClientManager;
		private readonly IChiffrierManager _chiffrierManager;

		public ClientStage7(IEtatsManager etatsManager, IEntrepriseClientManager entrepriseClientManager, IChiffrierManager chiffrierManager)
		{
			if (etatsManager == null) throw new ArgumentNullException(nameof(etatsManager));
			if (entrepriseClientManager == null) throw new ArgumentNullException(nameof(entrepriseClientManager));
			if (chiffrierManager == null) throw new ArgumentNullException(nameof(chiffrierManager));

			this._etatsManager = etatsManager;
			this._chiffrierManager = chiffrierManager;
			this._entrepriseClientManager = entrepriseClientManager;
		}

		public void Execute(ConvertOptions convertOptions,
			   global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
			   ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
		{
			if (reporter != null)
				reporter.SetStatus("Conversion des valeurs manuelles des états financiers");

			foreach (Document etatType in GetEtats())
			{
				if (!etatMapping.Contains(etatType))
					continue;

				Etat etat = this._etatsManager.GetEtat(etatType);
				if (etat == null)
					continue;

				// The old number depends on the business client, so the same type can map to
				// different old statements.
				int noEtatOld = etatMapping.getEtatId(etatType, this._entrepriseClientManager.EntrepriseClient);

				foreach (var rowNew in etat.Rows)
				{
					foreach (Cell cellNew in rowNew.Cells.Where(c => c.IsEditable))
					{
						// Both mapping calls take the chiffrier and client managers, so whether a
						// cell maps can depend on current data.
						if (!etatMapping.Contains(noEtatOld, rowNew.Id, cellNew.Id, this._chiffrierManager, this._entrepriseClientManager))
							continue;

						EtatMapping.OldCellID cellOld = etatMapping.getMapping(noEtatOld, rowNew.Id, cellNew.Id, this._chiffrierManager, this._entrepriseClientManager);

						if (cellNew.Id == "CheckBox")
						{
							// Checkbox cells are copied even when the old cell was not entered by
							// hand.
							cellNew.Value = EtatOldHelper.GetCheckBoxState(clientOld, noEtatOld, cellOld.NoLigne);
						}
						else if (EtatOldHelper.IsCellManuel(clientOld, noEtatOld, cellOld.NoLigne, cellOld.NoEtat))
						{
							object value = EtatOldHelper.GetCellValue(clientOld, noEtatOld, cellOld.NoLigne, cellOld.NoEtat);
							// Null old values leave the new cell unchanged.
							if (value == null)
								continue;

							if (cellNew.ValueType == typeof(Montant))
							{
								// The cast to double throws if the stored value is not a boxed
								// double; amounts are rounded after conversion.
								cellNew.Value = new Montant((double) value).Round();
							}
							else if (cellNew.ValueType == typeof(Pourcentage))
							{
								// Only positive percentages are copied; zero or negative values
								// keep the cell's current value.
								if (value != null && (double)value > 0)
								{
									cellNew.Value = new Pourcentage((double)value);
								}
							}
							else if (cellOld._Converter != null)
							{
								cellNew.Value = cellOld._Converter(cellNew, value);
							}
							else
							{
								// The current value decides: a string cell gets the trimmed text,
								// any other cell, including one whose value is null, gets the raw
								// value.
								if (cellNew.Value is string)
								{
									cellNew.Value = value.ToString().Trim();
								}
								else
								{
									cellNew.Value = value;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Union keeps each field once, and reflection reads its static value.
		/// </summary>
		private static IEnumerable<Document> GetEtats() =>
			typeof(EtatTypes).GetFields(BindingFlags.Static | BindingFlags.Public)
			.Union(typeof(NoteTypes).GetFields(BindingFlags.Static | BindingFlags.Public))
			.Where((f) => typeof(Document).IsAssignableFrom(f.FieldType))
			.Select((f) => f.GetValue(null)).Cast<Document>();
	}
}
