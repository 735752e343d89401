/*
 * Carries the state of a single custom exit call. The definition, the transformation id and the
 * exit point type string are fixed at construction. The backend name and the flag for name-based
 * identification are set later by CustomBackendResolver. The exit name and the analytics exit-call
 * type are taken from the backend name and the exit point type.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
    public class CustomCurrentExitCall : CurrentExitCall, ICustomCurrentExitCall
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomCurrentExitCall");
        private CustomExitPointDefinition exitPointDefinition;
        private int transformationId;
        /// <summary>
        /// Null until the resolver's identifyBackendHost sets it, so getExitName returns null
        /// before then.
        /// </summary>
        private string backendName;
        private string exitPointType;
        /// <summary>
        /// Set to true by the resolver when the definition name was stored as the NAME identifying
        /// property.
        /// </summary>
        private bool usingDefinitionNameForIdentifyingProperties;

        public CustomCurrentExitCall(AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, CustomExitPointDefinition exitPointDefinition, string exitPointType, int transformationId) : base(aFastTransactionExitPointInterceptor)
        {
            this.exitPointDefinition = exitPointDefinition;
            this.transformationId = transformationId;
            this.exitPointType = exitPointType;
        }

        public virtual CustomExitPointDefinition getExitPointDefinition()
        {
            return exitPointDefinition;
        }

        public override string getExitName()
        {
            return getBackendName();
        }

        public virtual int getTransformationId()
        {
            return transformationId;
        }

        public virtual void setBackendName(string name)
        {
            backendName = name;
        }

        public virtual string getBackendName()
        {
            return backendName;
        }

        public virtual string getExitPointType()
        {
            return exitPointType;
        }

        public override bool isHighVolume()
        {
            // Definitions whose type string equals the name of the CACHE enum constant are always
            // treated as high volume; all others defer to the base class.
            if (exitPointDefinition != null && exitPointDefinition.getType().Equals(EnumHelper.getNameForEnumConstant(TransactionExitPointType.CACHE)))
            {
                return true;
            }
            return base.isHighVolume();
        }

        public override string ToString()
        {
            // The definition is shown as name.type.
            return "CustomCurrentExitCall{" +
                    "exitPointDefinition=" + exitPointDefinition.getName() + "." + exitPointDefinition.getType() +
                    ", transformationId=" + Convert.ToString(transformationId) +
                    ", backendName='" + backendName + '\'' +
                    ", exitPointType='" + exitPointType + '\'' +
                    '}';
        }

        public override string getExitPointIDInString()
        {
            // The exit point id string comes from the definition.
            return exitPointDefinition.getExitPointIdInString();
        }

        public override string getAnalyticsExitCallType()
        {
            return getExitPointType();
        }

        public virtual void setUsingDefinitionNameForIdentifyingProperties(bool usingDefinitionNameForIdentifyingProperties)
        {
            this.usingDefinitionNameForIdentifyingProperties = usingDefinitionNameForIdentifyingProperties;
        }

        public virtual bool isUsingDefinitionNameForIdentifyingProperties()
        {
            return usingDefinitionNameForIdentifyingProperties;
        }
    }
}
