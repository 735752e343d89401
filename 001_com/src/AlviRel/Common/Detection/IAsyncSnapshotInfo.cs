/*
 * Async snapshot data that adds its entries to a snapshot property dictionary.
 */
using System.Collections.Generic;
using AlviRel.Common.Utilities;

namespace AlviRel.Common.Detection
{
    internal interface IAsyncSnapshotInfo
    {
        void AddProperties(IDictionary<SnapshotProperty, string> properties);
    }
}
