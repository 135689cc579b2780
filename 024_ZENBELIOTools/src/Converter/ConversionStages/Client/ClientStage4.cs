/*
 * Converts the old client's account-to-line import mapping into a new import task. Execute creates
 * a task for the import manager's default user. It turns each old pair of account key and old line
 * number into an ItemMapping through GetItem, adds or replaces that item in the task, and ends
 * with BackupMapping. GetItem translates the old line number through the ChiffrierMapping built in
 * the constructor. It then finds that line in the current chiffrier and picks the subline and
 * detail to target.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
	public sealed class ClientStage4 : IClientConversionStage
	{
		public string Stage => "4";

		private readonly ChiffrierMapping _chiffrierMapping;
		private readonly IChiffrierManager _chiffrierManager;
		private readonly ImportManager _importManager;

		public ClientStage4(IChiffrierManager chiffrierManager, ImportManager importManager)
		{
			if (chiffrierManager == null) throw new ArgumentNullException(nameof(chiffrierManager));
			if (importManager == null) throw new ArgumentNullException(nameof(importManager));

			this._chiffrierMapping = new ChiffrierMapping();
			this._chiffrierManager = chiffrierManager;
			this._importManager    = importManager;
		}

		public void Execute(ConvertOptions convertOptions,
			   global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
			   ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
		{
			if (reporter != null)
				reporter.SetStatus("Conversion du mapping d'importation");

			var importTask = this._importManager.Create(new ImportTaskConfig { UserId = this._importManager.DefaultUserId });
			// The old "mapping" list wins over ZENBELIOMapping; when it is non-null, ZENBELIOMapping is
			// never read, even if the list is empty.
			if (clientOld.mapping != null)
			{
				foreach (var map in clientOld.mapping.sigafinance)
				{
					importTask.AddOrReplace(this.GetItem(map, this._chiffrierManager.Chiffrier));
				}
			}
			else if (clientOld.ZENBELIOMapping.Mappings.Count > 0)
			{
				foreach (var noCompteNoLigne in clientOld.ZENBELIOMapping.Mappings)
				{
					importTask.AddOrReplace(this.GetItem(noCompteNoLigne, this._chiffrierManager.Chiffrier));
				}
			}
			// Runs on every call, even when neither source added an item.
			importTask.BackupMapping();
		}

		private ItemMapping GetItem(KeyValuePair<string, int> noCompteNoLigne, IChiffrier chiffrier)
		{
			var item = new ItemMapping(noCompteNoLigne.Key);

			ChiffrierMapping.Mapping mapping = this._chiffrierMapping.GetMapping(noCompteNoLigne.Value);
			// When the mapped line does not exist, the item is returned with only its account key
			// set.
			if (chiffrier.Lignes.TryGetValue(mapping.NoLigne, out ILigne ligne))
			{
				item.NoLigne = ligne.NoLigne;
				ISousLigne subLigne = null;
				IDetail detail = null;
				bool isFallBack = false;
				// An odd old line number, e.g. 7, takes the second subline, or the only one if
				// there is just one; Last throws if the line has no sublines.
				if (noCompteNoLigne.Value % 2 == 1) // Fall back choose previous non-dynamic subligne
				{
					subLigne = ligne.SousLignes.Take(2).Last();
					isFallBack = true;
				}
				else
				{
					// A subline whose own CodeGL equals the account stops the scan at once. A
					// subline with only a matching detail is kept, but the scan goes on, so a
					// later match replaces it; detail ends as the matching detail of the last
					// subline scanned that had one.
					foreach (var sl in ligne.SousLignes)
					{
						if (sl.CodeGL == noCompteNoLigne.Key)
						{
							subLigne = sl;
							break;
						}

						if (sl.Details.Any((subDetail) => subDetail.CodeGL == noCompteNoLigne.Key))
						{
							subLigne = sl;
						}

						foreach (var sldetail in sl.Details)
						{
							if (sldetail.CodeGL == noCompteNoLigne.Key)
							{
								detail = sldetail;
								break;
							}
						}
					}
				}

				item.LigneID = ligne.InstanceID;
				item.SousLigneID = subLigne == null ? (uint?)null : subLigne.InstanceID;
				item.DetailID = detail == null ? (uint?)null : detail.InstanceID;
				// Example: a fallback subline whose full number is "1010-2" gives that number;
				// without fallback or a dynamic line, the line number is used.
				item.Destination = (subLigne != null && (subLigne.Ligne.AllowDynamic || isFallBack)) ? subLigne.NoSousLigneComplet : ligne.NoLigne;
			}

			return item;
		}

		private ItemMapping GetItem(global::Client.Mapping.SigaFinance map, IChiffrier chiffrier) =>
			this.GetItem(new KeyValuePair<string, int>(map.NoLigneSiga, map.NoLigneZenbelio), chiffrier);
	}
}
