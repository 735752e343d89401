/*
 * Provides EventSender objects to dagger from one configuration channel provider. Each Get
 * resolves the channel and builds a new sender around it; create is a static shortcut to the
 * constructor.
 */
using dagger.@internal;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public sealed class EventSender_Factory : Factory<EventSender>, AlviRel.Common.IServiceProvider<EventSender>
    {
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configChannelProvider;

        public EventSender_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configChannelProvider)
        {
            this.configChannelProvider = configChannelProvider;
        }

        public EventSender Get()
        {
            // Every call builds a separate sender, and each sender keeps its own missing-response
            // warning counter.
            return new EventSender(configChannelProvider.Get());
        }

        public static Factory<EventSender> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configChannelProvider)
        {
            return new EventSender_Factory(configChannelProvider);
        }
    }
}
