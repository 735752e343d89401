/*
 * Hooks the dequeue methods of RabbitMQ's SharedQueue, in both its generic and non-generic forms,
 * under one entry interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RabbitMQSharedQueueInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Key for every Dequeue and DequeueNoWait match below.
        /// </summary>
        public const string InterceptorName = "RabbitMQ SharedQueue Entry";
        public RabbitMQSharedQueueInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);
            // One transformation is shared by all six method matches.
            var conf = new MethodTransformation(InterceptorName);

            // SharedQueue`1 is the generic type's metadata name. T1 in its signatures stands for
            // that type parameter.
            var genericsMatch = new ClassMatch("RabbitMQ.Util.SharedQueue`1", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
            genericsMatch.MethodMatches.Add(new MethodMatch("T1 Dequeue()", conf));
            // The & marks a by-reference parameter. This is the timed Dequeue that returns Boolean
            // and hands the item back through its second argument.
            genericsMatch.MethodMatches.Add(new MethodMatch("System.Boolean Dequeue(System.Int32,T1&)", conf));
            genericsMatch.MethodMatches.Add(new MethodMatch("T1 DequeueNoWait(T1)", conf));
            Instrumentation.ClassMatches.Add(genericsMatch);

            // The non-generic class has the same three methods with System.Object in place of T1,
            // so each generic signature has a counterpart here.
            var noGenericsMatch = new ClassMatch("RabbitMQ.Util.SharedQueue", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
            noGenericsMatch.MethodMatches.Add(new MethodMatch("System.Object Dequeue()", conf));
            noGenericsMatch.MethodMatches.Add(new MethodMatch("System.Boolean Dequeue(System.Int32,System.Object&)", conf));
            noGenericsMatch.MethodMatches.Add(new MethodMatch("System.Object DequeueNoWait(System.Object)", conf));
            Instrumentation.ClassMatches.Add(noGenericsMatch);
        }
    }
}
