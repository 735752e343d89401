/*
 * Registers class classification, either as a ClassFilter rule with a nullable CallType or as a
 * class name with a CallType and display name.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi.filters;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi
{
    public interface ITransactionSnapshotServiceBase
    {
        void registerClassIdentificationRule(ClassFilter classDesc, CallType? callType);

        void addClassMapping(string className, CallType? callType, string displayName);
    }
}
