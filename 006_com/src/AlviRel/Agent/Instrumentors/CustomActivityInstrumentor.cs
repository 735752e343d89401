/*
 * Builds instrumentation from the custom activity definitions passed in. Each definition becomes
 * one class match, with the producer or consumer interceptor chosen by its IsProducerDefinition
 * flag and a transformation id taken from the definition. All matches are built first; the
 * Instrumentation instance is created afterwards and the matches are appended to it together.
 */
using AlviRel.Agent.Conf;
using AlviRel.Agent.Interceptors;
using System.Collections.Generic;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class CustomActivityInstrumentor : AInstrumentor
    {
        // these are interceptors used on the classmatches
        public const string ConsumerInterceptorName = "CustomActivityConsumerInterceptor";
        public const string ProducerInterceptorName = "CustomActivityProducerInterceptor";

        List<ClassMatch> _customActivityMatches = new List<ClassMatch>();

        public CustomActivityInstrumentor(IEnumerable<CustomActivityDefinition> customActivityDefinitions)
        {
            // A null sequence throws here, while an empty one adds no custom matches.
            foreach (var customActivityDefinition in customActivityDefinitions)
            {
                // A definition with IsProducerDefinition set uses the producer interceptor; every
                // other definition uses the consumer one.
                var interceptorName = customActivityDefinition.IsProducerDefinition ?
                    ProducerInterceptorName :
                    ConsumerInterceptorName;

                var poMethodTransformation = new MethodTransformation(interceptorName, customActivityDefinition.TransformationId);

                _customActivityMatches.Add(PojoToClassMatch(customActivityDefinition.PojoMethodDefinition, poMethodTransformation));
            }

            Instrumentation = CreateDefaultInstrumentationInstance(true);
            Instrumentation.ClassMatches.AddRange(_customActivityMatches);
        }
    }
}
