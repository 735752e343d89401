/*
 * Copies a map of dropped transactions into a new nv map, one key at a time.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public class BTOverflowCounterHelper
    {
        /// <summary>
        /// Walks the key sequence from gx while qt is true, taking each key from qv, looking its
        /// value up in the source map and storing the pair in the new map.
        /// </summary>
        public static ns<string, DroppedTransaction> toRegularMap(nq<string, DroppedTransaction> map)
        {
            ns<string, DroppedTransaction> retVal = new nv<string, DroppedTransaction>();
            ni<string> keys = map.gx();
            while (keys.qt()) {
                string key = keys.qv();
                // Because the cast uses as, a value of any other type is stored as null rather
                // than throwing.
                DroppedTransaction d = map.e(key) as DroppedTransaction;
                retVal.t(key, d);
            }
            return retVal;
        }
        /// <summary>
        /// count starts at zero through field default initialisation.
        /// </summary>
        internal sealed class Counter
        {
            internal int count;
            internal Counter() { }
        }
    }
}
