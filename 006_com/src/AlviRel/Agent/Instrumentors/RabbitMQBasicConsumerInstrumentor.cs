/*
 * Hooks HandleBasicDeliver on every class that implements RabbitMQ's IBasicConsumer or
 * IAsyncBasicConsumer, and excludes QueueingBasicConsumer. One shared transformation carries all
 * eight method matches to a single entry interceptor. For each interface there are four
 * signatures: the body as Byte[] or as ReadOnlyMemory`1<Byte>, each in a plain form and in a form
 * prefixed with the interface name. The prefixed form is how an explicit interface implementation
 * is named. The sync interface returns Void and the async one returns Task, which is the only
 * difference between the two groups.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RabbitMQBasicConsumerInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Key that every HandleBasicDeliver match in this class reports to.
        /// </summary>
        public const string InterceptorName = "RabbitMQ BasicConsumer Entry";

        public RabbitMQBasicConsumerInstrumentor()
        {
            // The ignore rule and both interface rules are added to this one instance, which is
            // created first.
            Instrumentation = CreateDefaultInstrumentationInstance(false);
            // Shared by all eight matches, so every consumer shape, sync or async, with either
            // body type and implemented explicitly or not, arrives at the same interceptor.
            var methodTransformation = new MethodTransformation(InterceptorName);
            
            // For QueueingBasicConsumer we don't want the HandleBasicDeliver interceptor since we expect
            // these classes to be a specialization at the HandleBasicDeliver level of detail.
            Instrumentation.AddClassToIgnore("RabbitMQ.Client.QueueingBasicConsumer", StringMatchType.Equals);
            
            // For classes that implment IBasicConsumer
            Instrumentation.AddClassToInstrument(
                "RabbitMQ.Client.IBasicConsumer",
                ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch("System.Void HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.Byte[])", methodTransformation),
                new MethodMatch("System.Void RabbitMQ.Client.IBasicConsumer.HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.Byte[])", methodTransformation),
                new MethodMatch("System.Void HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.ReadOnlyMemory`1<System.Byte>)", methodTransformation),
                new MethodMatch("System.Void RabbitMQ.Client.IBasicConsumer.HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.ReadOnlyMemory`1<System.Byte>)", methodTransformation));
                
            // For classes that implment IAsyncBasicConsumer
            Instrumentation.AddClassToInstrument(
                "RabbitMQ.Client.IAsyncBasicConsumer",
                ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch("System.Threading.Tasks.Task HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.Byte[])", methodTransformation),
                new MethodMatch("System.Threading.Tasks.Task RabbitMQ.Client.IAsyncBasicConsumer.HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.Byte[])", methodTransformation),
                new MethodMatch("System.Threading.Tasks.Task HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.ReadOnlyMemory`1<System.Byte>)", methodTransformation),
                new MethodMatch("System.Threading.Tasks.Task RabbitMQ.Client.IAsyncBasicConsumer.HandleBasicDeliver(System.String,System.UInt64,System.Boolean,System.String,System.String,RabbitMQ.Client.IBasicProperties,System.ReadOnlyMemory`1<System.Byte>)", methodTransformation)
                );
        }
    }
}
