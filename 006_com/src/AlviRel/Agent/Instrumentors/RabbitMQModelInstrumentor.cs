/*
 * Hooks RabbitMQ.Client.Impl.ModelBase and its subclasses. BasicGet, which fetches a single
 * message, goes to an entry interceptor, and the _Private_BasicPublish overloads go to an exit
 * interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RabbitMQModelInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Key for the BasicGet match only.
        /// </summary>
        public const string EntryInterceptorName = "RabbitMQ BasicGet Entry";
        /// <summary>
        /// Key shared by all three _Private_BasicPublish overloads.
        /// </summary>
        public const string ExitInterceptorName = "RabbitMQ Exit Send";
        public RabbitMQModelInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);
            // The publish overloads differ in having one or two Boolean flags and in taking the
            // body as Byte[] or ReadOnlyMemory`1<Byte>. The three overloads cover those variants
            // as listed.
            var matches = new[]
            {
                /****************
                 * Entry Points *
                 ****************/
                // Polling method for a single message from the queue
                new MethodMatch("RabbitMQ.Client.BasicGetResult BasicGet(System.String,System.Boolean)", EntryInterceptorName),
                
                /***************
                 * Exit Points *
                 ***************/
                new MethodMatch("System.Void _Private_BasicPublish(System.String,System.String,System.Boolean,System.Boolean,RabbitMQ.Client.IBasicProperties,System.Byte[])", ExitInterceptorName),
                new MethodMatch("System.Void _Private_BasicPublish(System.String,System.String,System.Boolean,RabbitMQ.Client.IBasicProperties,System.Byte[])", ExitInterceptorName),
                new MethodMatch("System.Void _Private_BasicPublish(System.String,System.String,System.Boolean,RabbitMQ.Client.IBasicProperties,System.ReadOnlyMemory`1<System.Byte>)", ExitInterceptorName),
            };

            // -------------------------------
            // Model Base Instrumentation
            // -------------------------------

            Instrumentation.AddClassToInstrument(
                "RabbitMQ.Client.Impl.ModelBase",
                 matches);
            
            // The same array is registered a second time with IsSubClass, so derived model classes
            // are matched as well as ModelBase itself under the first rule.
            Instrumentation.AddClassToInstrument(
                "RabbitMQ.Client.Impl.ModelBase",
                ClassMatchType.IsSubClass,
                matches);
        }
    }
}
