/*
 * Contract for one chiffrier line: its model, owning section, sous-lignes and log. It covers
 * adding, removing, clearing and creating sous-lignes, preparing the line for deletion, year
 * rollover, and events for added or removed sous-lignes and line changes. It enumerates its
 * sous-lignes and also serves as an IChiffrierItem.
 */
using System;
using System.Collections.Generic;

using Commons;
using Commons.Serialization;
using Commons.Logging;
using Commons.Utils;

using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
namespace ZENBELIO.Data.Chiffrier {
	public interface ILigne : ILigneChiffrier, ILigneChiffrierInfos, IChiffrierItem, IEnumerable<ISousLigne>
	{
        #region Propriétes
        ILigneModel Model { get; }

		Boolean AllowDynamic { get; }
		Boolean TEDFInherit { get; }
		UInt32 InstanceID { get; set; }

		ISection Section { get; }
        SousLignes SousLignes { get; }

		Log Log { get; }
		String LibelleOriginal { get; }
		#endregion

		void Add(ISousLigne item);
		void Remove(ISousLigne item);
		void Clear();
        ISousLigne CreateSousLigne(String libelle);
		void PrepareForDelete();

		event EventHandler<SousLigneEventArgs> SousLigneAdded;
		event EventHandler<SousLigneEventArgs> SousLigneRemoved;
		event EventHandler LigneChanged;

        Boolean IsUpdating { get; }

		void DecalerAnnee(DateTime dateDebut);
    }
}
