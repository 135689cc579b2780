/*
 * Declares update, update-check and latest-version operations, each paired for client and cabinet
 * targets.
 */
using System;

namespace ZENBELIO.Data.Update
{
    public interface IDataUpdateManager
    {
        void UpdateClient(string fileName);
        void UpdateCabinet(string fileName);

        Boolean MustUpdateClient(string fileName);
        Boolean MustUpdateCabinet(string fileName);

        String LatestClientVersion();
        String LatestCabinetVersion();
    }
}
