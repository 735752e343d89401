/*
 * Adapts the NetViz config channel manager for the performance tool. Its constructor passes both
 * arguments straight to the base, and initConfigChannelListeners attaches three refresh listeners
 * to the given channel, including PerfToolAgentRegistrar.
 */
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.config.listeners;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.perftool.manager {
	public class PerfToolConfigChannelManager : NetVizConfigChannelManager {
    	public PerfToolConfigChannelManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties) : base(netVizService, serviceProperties) {
	    
    	}
    	
    	/// <summary>
    	/// Listeners are added in the order written. The flow-group registrar receives the
    	/// collector's flow group registry rather than the service itself.
    	/// </summary>
    	protected internal virtual void initConfigChannelListeners(NetVizConfigurationChannel netVizConfigChannel){
    	    netVizConfigChannel.addConfigRefreshListeners(new NetVizAgentConfigurator(netVizService));
    	    netVizConfigChannel.addConfigRefreshListeners(new PerfToolAgentRegistrar(netVizService));
        	netVizConfigChannel.addConfigRefreshListeners(new NetVizFlowGroupsRegistrar(netVizService.getFlowGroupRegistry()));
    	}
	}
}
