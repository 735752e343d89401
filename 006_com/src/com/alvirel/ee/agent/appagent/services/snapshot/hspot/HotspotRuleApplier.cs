/*
 * Provides entry points for adding class-name hotspot rules, setting rule-applied flags, disabling
 * instrumentation for a class and enabling a business transaction by id. Every method here returns
 * without reading its arguments or keeping any state between calls.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.hspot;
using System.Collections;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.snapshot.hspot
{
	public class HotspotRuleApplier
	{
        
	    public void addClassNameStartsWithRule(string className, IList<string> methodNames, 
	        bool exit, IList<string> isTrivial) {
	    }

        public void addClassNameEqualsRule(string className, IList<string> methodNames, bool exit, IList<string> isTrivialList, IList<string> methodSignatureIdList) {

        }

		public bool hasConfigRulesApplied()
		{
          
           // Returns false on every call, because no flag passed to setConfigRulesApplied or
           // setRulesAppliedFromFile is stored.
           return false;
		}

        public void setConfigRulesApplied(bool b) {

        }

		public void setRulesAppliedFromFile(bool b)
		{
		}
        
        public void disableInstrumentation(System.String className, System.String methodNameList) {
        }

        public void enableBt(long btId) {

        }

        /// <summary>
        /// Pairs an entity definition with an agent type; agentType is nullable, so having no agent
        /// type is a valid state.
        /// </summary>
        internal sealed class EntityInfo {
            internal com.alvirel.ee.controller.api.dto.EntityDefinition entity;
            internal System.Nullable<com.alvirel.ee.controller.api.constants.AgentType> agentType;
            internal EntityInfo() { }
        }
	}
}
