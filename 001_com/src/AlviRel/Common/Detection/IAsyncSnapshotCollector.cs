using System;
using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.snapshot;

namespace AlviRel.Common.Detection
{
    internal interface IAsyncSnapshotCollector
    {
        IAsyncSnapshotInfo Collect(IAsyncResult asyncResult);
    }
}
