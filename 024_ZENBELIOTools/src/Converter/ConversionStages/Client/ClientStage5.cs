/*
 * Copies manually entered text of the old letters into the new letters. Reflection lists every
 * Document field of LettreTypes, and each is looked up as an old letter number. A mapping holds
 * one group per non-ignored paragraph, in order, and each group holds entries that are lists of
 * old row numbers. For a normal paragraph, the first entry drives the checkbox of an activable
 * paragraph and the next entries fill its parts one by one. For a manual paragraph, each entry
 * fills the first part of a paragraph and then moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using Lettres = ZENBELIO.Core.Lettres;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
	public class ClientStage5 : IClientConversionStage
	{
		public string Stage => "5";

		private const int ColumnID = 0;

		private readonly LettreMapping _mapping;
		private readonly ILettresManager _lettresManager;

		public ClientStage5(ILettresManager lettresManager)
		{
			if (lettresManager == null) throw new ArgumentNullException(nameof(lettresManager));

			this._mapping         = new LettreMapping();
			this._lettresManager  = lettresManager;
		}

		public void Execute(ConvertOptions convertOptions,
			   global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
			   ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
		{
			if (reporter != null)
				reporter.SetStatus("Conversion des lettres");

			foreach (Document lettreType in GetLettres())
			{
				int noLettre = this._mapping.GetEtatId(lettreType);
				// -1 means the letter type has no old counterpart, so it is left unchanged.
				if (noLettre != -1)
				{
					Lettre lettre = this._lettresManager.GetLettre(lettreType);

					List<List<List<int>>> mapping = this._mapping.GetMapping(noLettre);
					if (mapping != null)
					{
						var mapIt = mapping.GetEnumerator();
						// Enumerates a snapshot, so the letter's paragraph list can change without
						// disturbing this loop.
						foreach (Paragraphe paragraphe in new List<Paragraphe>(lettre.Paragraphes))
						{
							// Ignored paragraphs consume no group; once the groups run out, the
							// remaining paragraphs stay untouched.
							if (!this._mapping.IsIgnored(lettreType, paragraphe) && mapIt.MoveNext())
							{
								var cellIt = mapIt.Current.GetEnumerator();
								if (!paragraphe.IsManual)
								{
									if (paragraphe.IsActivable)
									{
										// An activable paragraph with an empty group is skipped
										// entirely, parts included.
										if (!cellIt.MoveNext()) continue;

										// Only the first row of the first entry sets the checkbox,
										// and only when the old letter holds that cell.
										if (EtatOldHelper.Contains(clientOld, noLettre, cellIt.Current.First()))
											paragraphe.IsActivated = EtatOldHelper.GetCheckBoxState(clientOld, noLettre, cellIt.Current.First());
									}

									foreach (ParagraphePart part in paragraphe.Parts)
									{
										if (cellIt.MoveNext())
										{
											var rows = cellIt.Current;
											// Example: rows [4, 5] with row 5 manual give value4,
											// a newline, then value5, with null values as empty
											// text; with no manual row the part is left as is.
											if (rows.Any((r) => EtatOldHelper.IsCellManuel(clientOld, noLettre, r, ColumnID)))
											{
												part.Text = string.Join(Environment.NewLine,
													rows.Select((r) => EtatOldHelper.GetCellValue(clientOld, noLettre, r, ColumnID) ?? string.Empty).Cast<string>().ToArray());
											}
										}
									}
								}
								else
								{
									Paragraphe currentParagraphe = paragraphe;
									while (cellIt.MoveNext())
									{
										// Each row group writes into the first part of the current
										// paragraph; a manual group then moves on to the next
										// paragraph.
										ParagraphePart part = currentParagraphe.FirstPart();
										var rows = cellIt.Current;
										if (rows.Any((r) => EtatOldHelper.IsCellManuel(clientOld, noLettre, r, ColumnID)))
										{
											part.Text = string.Join(Environment.NewLine,
												rows.Select((r) => EtatOldHelper.GetCellValue(clientOld, noLettre, r, ColumnID) ?? string.Empty).Cast<string>().ToArray());

											// The outer loop still visits the paragraphs reached
											// here, and each of them consumes its own mapping
											// group.
											currentParagraphe = lettre.NextParagraphe(currentParagraphe);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads each public static field whose type is Document or a subtype, with GetValue(null)
		/// because the fields are static.
		/// </summary>
		private static IEnumerable<Document> GetLettres() =>
			typeof(Core.Lettres.LettreTypes).GetFields(BindingFlags.Static | BindingFlags.Public)
				.Where((f) => typeof(Document).IsAssignableFrom(f.FieldType))
				.Select(f => f.GetValue(null)).Cast<Document>();
	}
}
