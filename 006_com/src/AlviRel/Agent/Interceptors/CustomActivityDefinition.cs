/*
 * Pairs a transformation id with the POJOMethodDefinition parsed from a custom activity rule. Both
 * are set once by the constructor, while IsProducerDefinition starts false and is the only
 * property with a public setter.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System;

namespace AlviRel.Agent.Interceptors
{
    internal class CustomActivityDefinition
    {
        public int TransformationId { get; private set; }

        public POJOMethodDefinition PojoMethodDefinition { get; private set; }

        public Boolean IsProducerDefinition
        {
            get;
            set;
        }

        public CustomActivityDefinition(int transformationId, POJOMethodDefinition pojoMethodDefinition)
        {
            this.TransformationId = transformationId;
            this.PojoMethodDefinition = pojoMethodDefinition;
            this.IsProducerDefinition = false;
        }
    }
}
