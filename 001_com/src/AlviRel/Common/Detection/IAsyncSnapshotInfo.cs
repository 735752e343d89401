using System.Collections.Generic;
using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.snapshot;

namespace AlviRel.Common.Detection
{
    internal interface IAsyncSnapshotInfo
    {
        void AddProperties(IDictionary<SnapshotProperty, string> properties);
    }
}
