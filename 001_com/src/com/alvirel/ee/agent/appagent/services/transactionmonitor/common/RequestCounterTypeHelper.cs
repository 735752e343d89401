using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {

    // SIM-79469: This class is accessed concurrently and needs to stay static.
    // It was refactored from a static nested class to a separate class file
    // it is possible that this concurrency was never accounted for due to race
    // conditions - but adding locks adds new (performance) problems..
    // so we are cautiously keeping relatively the same code, and just restructuring
    public class RequestCounterTypeHelper {

        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.Counters");


        /// <summary>
        /// Volatile so that readers see the fully built map after initCounters swaps the reference;
        /// the map itself is never modified after publishing.
        /// </summary>
        private static volatile ADMap<RequestCounter.Type, TypeHelper> types = new ADHashMap<RequestCounter.Type, TypeHelper>();

        static RequestCounterTypeHelper() {
            initCounters();
        }

        /// <summary>
        /// Builds the limits for every counter type and swaps them in at once.
        /// </summary>
        public static void initCounters() {
            ADMap<RequestCounter.Type, TypeHelper> typesTemp = new ADHashMap<RequestCounter.Type, TypeHelper>();
            // The minute limit is kept as the settings object and read on each getMax, while the
            // per-id limit is copied as an int now.
            typesTemp.put(RequestCounter.Type.SLOW, new TypeHelper(RequestCounterFactory.getMaxForSlow(),
                RequestCounterFactory.getMaxPerIdForSlow()));
            typesTemp.put(RequestCounter.Type.STALL, new TypeHelper(RequestCounterFactory.getMaxForStall(),
              RequestCounterFactory.getMaxPerIdForStall()));
            typesTemp.put(RequestCounter.Type.ABANDONED, new TypeHelper(RequestCounterFactory.getMaxForStall(),
                    RequestCounterFactory.getMaxPerIdForStall()));
            // Unlike the slow and hotspot per-id values, the diagnostic per-id limit comes
            // straight from its own setting.
            typesTemp.put(RequestCounter.Type.DIAGNOSTIC, new TypeHelper(RequestCounterFactory.getMaxForDiagnostic(),
                RequestCounterFactory.getMaxPerIdForDiagnostic().get()));
            typesTemp.put(RequestCounter.Type.ERROR, new TypeHelper(RequestCounterFactory.getMaxForError(),
                RequestCounterFactory.getMaxPerIdForError()));
            typesTemp.put(RequestCounter.Type.THROWABLE, new TypeHelper(RequestCounterFactory.getMaxForThrowable(),
                RequestCounterFactory.getMaxPerIdForThrowable()));
            if (logger.IsDebugEnabled) {
                logger.Debug($"Resetting snapshot counters{typesTemp}");
            }

            // Built in a local map and published by one reference write, so readers never see a
            // partly filled map.
            types = typesTemp;
        }

        private RequestCounterTypeHelper() { }

        internal class TypeHelper {
            private IAgentAtomicInteger max; // the max number of snapshot for the type per timeperiod
            private int maxPerID; // the max number of snapshot per timeperiod for each id for the given type

            internal TypeHelper(IAgentAtomicInteger max, int maxPerID) {
                this.max = max;
                this.maxPerID = maxPerID;
            }


            internal virtual int getMax() {
                return max.get();
            }

            internal virtual int getMaxForID() {
                return maxPerID;
            }

            public override string ToString() {
                return "Counts {max=" + max +
                ", maxPerID=" + maxPerID + "}";
            }
        }

        internal static int getMax(RequestCounter.Type? type) {
            // Casting a null type throws; every enum value has an entry, so the lookup always
            // finds one.
            return types.get((RequestCounter.Type)type).getMax();
        }

        internal static int getMaxForID(RequestCounter.Type? type) {
            return types.get((RequestCounter.Type)type).getMaxForID();
        }
    }
}
