/*
 * Process-wide singleton that gives integer ids to exit type names on a first-come basis from an
 * atomic counter and maps those ids back to names. Both maps are bounded by the number of
 * TransactionExitPointType values.
 */
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitTypeNameMapping
    {
        private readonly AgentAtomicIntegerImpl exitTypeNameCounter = new AgentAtomicIntegerImpl();

        private readonly ADConcurrentHashMap<string, ADInteger> nameToId = new BoundedConcurrentHashMap<string, ADInteger>(EnumHelper.getValuesCount(typeof(TransactionExitPointType)), "TransactionMonitoringService", "ExitTypeNameMapping-nameToId-limit");

        private readonly ADConcurrentHashMap<ADInteger, string> idToName = new BoundedConcurrentHashMap<ADInteger, string>(EnumHelper.getValuesCount(typeof(TransactionExitPointType)), "TransactionMonitoringService", "ExitTypeNameMapping-idToName-limit");

        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ExitTypeNameMapping");

        private static readonly ExitTypeNameMapping instance = new ExitTypeNameMapping();

        public static ExitTypeNameMapping getInstance()
        {
            return instance;
        }

        /// <summary>
        /// A known name returns its id at once. Otherwise the next counter value is reserved and
        /// offered through putIfAbsent; the thread whose offer is stored also records the reverse
        /// mapping.
        /// </summary>
        public virtual int getIdForName(string name)
        {
            ADInteger id = nameToId.get(name);
            if (id != null)
            {
                return id.get();
            }

            id = new ADInteger(exitTypeNameCounter.getAndIncrement());
            ADInteger existingId = nameToId.putIfAbsent(name, id);
            if (existingId == null)
            {
                logger.Info($"Adding to Exit Type Mapping {id}, {name}");
                idToName.put(id, name);
                return id.get();
            }

            // Another thread stored this name first, so the counter is stepped back to undo this
            // call's reservation and the stored id is returned.
            exitTypeNameCounter.decrementAndGet();
            return existingId.get();
        }

        /// <summary>
        /// Returns null for an id that has not been assigned.
        /// </summary>
        public virtual string getNameForId(int id)
        {
            return idToName.get(new ADInteger(id));
        }
    }
}
