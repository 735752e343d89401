/*
 * Builds async snapshot information from an IAsyncResult.
 */
using System;
using AlviRel.Common.Utilities;

namespace AlviRel.Common.Detection
{
    internal interface IAsyncSnapshotCollector
    {
        IAsyncSnapshotInfo Collect(IAsyncResult asyncResult);
    }
}
