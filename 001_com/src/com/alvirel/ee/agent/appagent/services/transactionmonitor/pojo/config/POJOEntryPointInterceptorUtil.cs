/*
 * Static helper the POJO entry-point interceptor calls to add a snapshot display name, given the
 * BT context, a logger and the current request context.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config
{
    public class POJOEntryPointInterceptorUtil
    {
        internal static void addJavaPojoDisplayNameForSnapshot(IBTContext btContext, ILogger logger, ICurrentRequestContext crc)
        {
        }
    }
}
