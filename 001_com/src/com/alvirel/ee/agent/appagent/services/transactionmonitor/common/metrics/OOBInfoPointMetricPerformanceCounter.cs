using s8 = System;
using s6 = System.Collections.Generic;
using AlviRel.Dexter.Extensions;
using AlviRel.Dexter.ScheduledTasks;
using com.alvirel.common.serviceendpoint;
using com.alvirel.ee.agent.commonservices.configuration.properties;
using com.alvirel.ee.agent.crossagent.interfaces.enums;
using com.alvirel.ee.agent.crossagent.interfaces.impl.lookup;
using com.alvirel.ee.agent.crossagentcore.agentconfig.enums;
using com.alvirel.ee.agent.crossagentcore.analyticscore.spi;
using com.alvirel.ee.agent.crossagentcore.cacheservices.spi;
using com.alvirel.ee.agent.crossagentcore.controllerauthentication.spi;
using com.alvirel.ee.agent.crossagentcore.distribution.spi;
using com.alvirel.ee.agent.crossagentcore.distribution.util;
using com.alvirel.ee.agent.crossagentcore.eventdispatch.impl;
using com.alvirel.ee.agent.crossagentcore.http.spi;
using com.alvirel.ee.agent.crossagentcore.iactivityservices.spi;
using com.alvirel.ee.agent.crossagentcore.iagentcapture.spi;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.impl;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.spi;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.spi.controlitem.spi;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.spi.controlitem.util;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.spi.controlitem.util.path;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.spi.metaconfig.serviceessspi;
using com.alvirel.ee.agent.crossagentcore.iagentconfiguration.spi.serviceproperties;
using com.alvirel.ee.agent.crossagentcore.ibusinesstransaction.impl.detection;
using com.alvirel.ee.agent.crossagentcore.ibusinesstransaction.impl.handlers.infopoints.spi;
using com.alvirel.ee.agent.crossagentcore.ibusinesstransaction.impl.handlers.infopoints.spi.data;
using com.alvirel.ee.agent.crossagentcore.ibusinesstransaction.spi;
using com.alvirel.ee.agent.crossagentcore.isummarymgr.spi;
using com.alvirel.ee.agent.crossagentcore.itopology.managers.spi;
using com.alvirel.ee.agent.crossagentcore.itopology.models.impl;
using com.alvirel.ee.agent.crossagentcore.itopology.spi;
using com.alvirel.ee.agent.crossagentcore.itransactionmonitor.impl.infopointspec.impl;
using com.alvirel.ee.agent.crossagentcore.itransactionmonitor.impl.infopointspec.spi;
using com.alvirel.ee.agent.crossagentcore.itransactionmonitor.spi;
using com.alvirel.ee.agent.crossagentcore.jmx.naming.impl;
using com.alvirel.ee.agent.crossagentcore.jmx.spi;
using com.alvirel.ee.agent.crossagentcore.jmx.subscription.spi;
using com.alvirel.ee.agent.crossagentcore.jmx.subscription.spi.util;
using com.alvirel.ee.agent.crossagentcore.jmx.subscription.vo;
using com.alvirel.ee.agent.crossagentcore.log.appenders;
using com.alvirel.ee.agent.crossagentcore.log.appenders.bootstrap;
using com.alvirel.ee.agent.crossagentcore.metricconfiguration.spi;
using com.alvirel.ee.agent.crossagentcore.metricconfiguration.spi.graph;
using com.alvirel.ee.agent.crossagentcore.metricconfiguration.spi.metricprovider;
using com.alvirel.ee.agent.crossagentcore.metricconfiguration.spi.tree;
using com.alvirel.ee.agent.crossagentcore.metricconfiguration.spi.tree.performancecounter;
using com.alvirel.ee.agent.crossagentcore.nativeagent.metrics.perflib.impl;
using com.alvirel.ee.agent.crossagentcore.profilermanager.spi;
using com.alvirel.ee.agent.crossagentcore.profilermanager.spi.invocation;
using com.alvirel.ee.agent.crossagentcore.proto.stubs;
using com.alvirel.ee.agent.crossagentcore.requestlogging.spi;
using com.alvirel.ee.agent.crossagentcore.runtime.spi;
using com.alvirel.ee.agent.crossagentcore.sqlservices.common.spi;
using com.alvirel.ee.agent.crossagentcore.timer.spi;
using com.alvirel.ee.agent.services.infrastructure.impl;
using com.alvirel.ee.agent.services.transactionmonitor.common.backends;
using com.alvirel.ee.agent.services.transactionmonitor.common.tiernode;
using com.alvirel.ee.agent.services.transactionmonitor.impl;
using com.alvirel.ee.agent.commonservices.agentmessage.impl;
using com.alvirel.ee.agent.commonservices.agentmessage.spi;
using com.alvirel.ee.agent.commonservices.dynamicservices.impl.command;
using com.alvirel.ee.agent.commonservices.dynamicservices.impl.ids;
using com.alvirel.ee.agent.commonservices.dynamicservices.impl.util;
using com.alvirel.ee.agent.commonservices.dynamicservices.spi;
using com.alvirel.ee.agent.commonservices.dynamicservices.spi.command;
using com.alvirel.ee.agent.commonservices.dynamicservices.spi.command.parameters;
using com.alvirel.ee.agent.commonservices.events.impl;
using com.alvirel.ee.agent.commonservices.events.spi;
using com.alvirel.ee.agent.commonservices.events.spi.data;
using com.alvirel.ee.agent.commonservices.events.spi.stateprovider;
using com.alvirel.ee.agent.commonservices.events.spi.structures;
using com.alvirel.ee.agent.commonservices.events.updatedata.nodepropertiesstate;
using com.alvirel.ee.agent.commonservices.healthrule.spi;
using com.alvirel.ee.agent.commonservices.healthrule.spi.violation.queue;
using com.alvirel.ee.agent.commonservices.jmx.worker.custom;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.customevents.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.jagent;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.perfcounter;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.perfcounter.impl;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.perfcounter.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metricsender;
using com.alvirel.ee.agent.commonservices.netvizserver.spi;
using com.alvirel.ee.agent.commonservices.remotescript.spi;
using com.alvirel.ee.agent.commonservices.remotescript.spi.databases;
using com.alvirel.ee.agent.commonservices.state.update;
using com.alvirel.ee.agent.commonservices.util;
using com.alvirel.ee.agent.commonservices.util.collect;
using com.alvirel.ee.agent.commonservices.util.concurrent;
using com.alvirel.ee.agent.commonservices.util.configuration;
using com.alvirel.ee.agent.commonservices.util.constant;
using com.alvirel.ee.agent.commonservices.util.eventgenerator;
using com.alvirel.ee.agent.commonservices.util.eventgenerator.impl;
using com.alvirel.ee.agent.commonservices.util.eventgenerator.spi;
using com.alvirel.ee.agent.commonservices.util.json;
using com.alvirel.ee.agent.commonservices.util.protobuf;
using com.alvirel.ee.agent.commonservices.util.regex;
using com.alvirel.ee.security;
using com.alvirel.ee.security.impl;
using com.alvirel.ee.metrics;
using com.alvirel.ee.metrics.api;
using com.alvirel.ee.metrics.impl;
using com.alvirel.ee.util.codehotspots.spi;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.controller.api.constants;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics{

	/// <summary>OOB performance counters for Info Points.</summary>
	public class OOBInfoPointMetricPerformanceCounter : InfoPointPerformanceCounter
	{
	    /// <summary>
	    /// Nullable only to fit the MetricCounterUtil signatures. ToString dereferences it without
	    /// a check, so a null here throws there.
	    /// </summary>
	    private readonly InfoPointPerformanceCounterType? type;

		public OOBInfoPointMetricPerformanceCounter(string id, InfoPointPerformanceCounterType? type) : base(id)
		{
			this.type = type;
		}


		/// <summary>
		/// Builds the identifier once and reuses it on later calls. The name is the string form of
		/// a counter built from the metric root and the type's ID, so the type must be one
		/// MetricCounterUtil maps or the first call throws.
		/// </summary>
		public override AgentRawMetricIdentifier generateMetricIdentifier()
		{
			if (savedMetricId == null)
			{
				com.alvirel.ee.metrics.boot.PerformanceCounter appAgentCtr = new com.alvirel.ee.metrics.boot.PerformanceCounter(generateMetricRoot(), com.alvirel.ee.agent.services.transactionmonitor.impl.InfoPointPerformanceCounterTypeHelper.getID(type));
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Application Counter Generated [{appAgentCtr}]");
				}
				// Caching is done only after a successful build, so a thrown ArgumentException
				// leaves the field null and the next call tries again.
				savedMetricId = MetricCounterUtil.generateMetricIdentifier(appAgentCtr.getStringRepresentation(), type);
			}
			return savedMetricId;
		}

		public override string ToString()
		{
			return "Application Counter [" + global::com.alvirel.ee.util.enums.EnumHelper.getName<InfoPointPerformanceCounterType>((int)type.Value, type) + "]";
		}


		/// <summary>
		/// Combines the base hash with the type using the usual multiply-by-31 step; 17 stands in
		/// for a null type. This keeps equal counters, as defined by Equals, hashing alike.
		/// </summary>
		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			result = 31 * result + (type != null ? com.alvirel.ee.util.enums.EnumHelper.getHashCode((int)type.Value) : 17);
			return result;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Requires the exact runtime type, so a subclass instance is never equal to this
			// class, keeping equality symmetric.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			if (!base.Equals(o))
			{
				return false;
			}

			OOBInfoPointMetricPerformanceCounter that = (OOBInfoPointMetricPerformanceCounter) o;

			// Nullable enum comparison: two null types count as equal, and a null never equals a
			// set value.
			if (type != that.type)
			{
				return false;
			}

			return true;
		}
	}

}
