/*
 * Provides EventHandler objects to dagger from two providers, one for the
 * EventGenerationServiceFactory and one for the EventSender. Each Get resolves both providers and
 * builds a new handler, whose constructor then registers that sender as the service's subscriber.
 * create is a static shortcut to the constructor.
 */
using dagger.@internal;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public sealed class EventHandler_Factory : Factory<EventHandler>, AlviRel.Common.IServiceProvider<EventHandler>
    {
        private readonly AlviRel.Common.IServiceProvider<EventGenerationServiceFactory> eventFactoryProvider;
        private readonly AlviRel.Common.IServiceProvider<EventSender> eventSenderProvider;

        public EventHandler_Factory(AlviRel.Common.IServiceProvider<EventGenerationServiceFactory> eventFactoryProvider, AlviRel.Common.IServiceProvider<EventSender> eventSenderProvider)
        {
            this.eventFactoryProvider = eventFactoryProvider;
            this.eventSenderProvider = eventSenderProvider;
        }

        public EventHandler Get()
        {
            // Both providers are resolved on every call, so each handler gets whatever factory and
            // sender the providers return at that moment.
            return new EventHandler(eventFactoryProvider.Get(), eventSenderProvider.Get());
        }

        public static Factory<EventHandler> create(AlviRel.Common.IServiceProvider<EventGenerationServiceFactory> eventFactoryProvider, AlviRel.Common.IServiceProvider<EventSender> eventSenderProvider)
        {
            return new EventHandler_Factory(eventFactoryProvider, eventSenderProvider);
        }
    }
}
