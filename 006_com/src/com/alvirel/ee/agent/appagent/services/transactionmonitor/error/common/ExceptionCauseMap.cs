using com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Coordinator.MachineAgent.Metric;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    /// <summary>
    /// Node in a tree of exception cause chains; each level maps a class name to the node for the
    /// next cause in the chain. A node is a leaf once an end mark is set, and it may still have
    /// children when a longer chain shares its prefix.
    /// </summary>
    public class ExceptionCauseMap
    {
        //
        // If there are no more levels in the chain (that is, when this map is a leaf node in the tree), 
        // "end" is set to true.
        //
        private bool end;

        //
        // For the analysis of wrapped exceptions, this pattern is used to see if a nested exception 
        // in the chain contains a pattern string match in its message (only to be used for leaf nodes).
        //
        private StringMatch matchingPatternInMessage;

        // 
        // Map exception class name to the cause map of its direct cause.
        //          
        private readonly com.alvirel.ee.util.csspecific.collections.nv<string, ExceptionCauseMap> causeNVMap =
                new com.alvirel.ee.util.csspecific.collections.nv<string, ExceptionCauseMap>();

        public virtual bool containsKey(string causeClassName)
        {
            return causeNVMap.d(causeClassName);
        }

        /// <summary>
        /// Replaces any node already stored under the same name, so callers check containsKey first
        /// to keep existing branches.
        /// </summary>
        public virtual void put(string causeClassName, ExceptionCauseMap mapToAdd)
        {
            causeNVMap.t(causeClassName, mapToAdd);
        }

        public virtual ExceptionCauseMap get(string causeClassName)
        {
            return causeNVMap.e(causeClassName);
        }

        public virtual void clear()
        {
            this.causeNVMap.i();
        }

        public virtual int causeMapSize()
        {
            return causeNVMap.Count;
        }

        public virtual void setEnd()
        {
            end = true;
        }

        /// <summary>
        /// Marks this node as the end of a configured chain and stores its pattern. A null pattern
        /// is stored as given, and matchers that read it call into it without checking.
        /// </summary>
        public virtual void setEnd(StringMatch errorMessagePattern)
        {
            end = true;
            this.matchingPatternInMessage = errorMessagePattern;
        }

        public virtual bool isEnd()
        {
            return end;
        }

        public virtual StringMatch getMatchingPatternInMessage()
        {
            return matchingPatternInMessage;
        }

        public virtual void setMatchingPatternInMessage(StringMatch matchingPatternInMessage)
        {
            this.matchingPatternInMessage = matchingPatternInMessage;
        }
    }
}
