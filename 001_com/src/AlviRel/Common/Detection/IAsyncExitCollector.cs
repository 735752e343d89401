using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.snapshot;

namespace AlviRel.Common.Detection
{
    internal interface IAsyncExitCollector
    {
        IAsyncExitInfo Collect(IMethodContext methodContext);
    }
}
