/*
 * Base for generic exit point delegates: each subclass names a current-exit-call type, and the
 * constructor builds the matching backend resolver by reflection from that type's name with
 * BackendResolver appended. configureInternal initializes each backend discovery config from the
 * configuration and passes the list to that resolver. When the resolver cannot be built, a warning
 * is logged and the resolver stays null.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.util.reflect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic
{
	using DoNotObfuscate = DoNotObfuscate;
	using ReflectionUtilityCommon = ReflectionUtilityCommon;

	public abstract class AGenericExitPointDelegate : AExitPointDelegate, DoNotObfuscate
	{
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.AGenericExitPointDelegate");

		public abstract System.Type getGenericExitCall();
		public abstract string getGenericExitPointType();

		private readonly AGenericExitTypeBackendResolver backendResolver;
		public AGenericExitPointDelegate() : base()
		{
				// getGenericExitCall is abstract and called from the base constructor, so a
				// subclass override runs before that subclass's constructor body and must not rely
				// on state set there.
				backendResolver = createBackendResolver(getGenericExitCall());
		}

		protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialize)
		{
				List<AgentBackendDiscoveryConfig> backendDiscoveryConfigsList = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
				foreach (AgentBackendDiscoveryConfig backendDiscoveryConfig in configuration.getBackendDiscoveryConfig())
				{
					backendDiscoveryConfig.init();
					backendDiscoveryConfigsList.Add(backendDiscoveryConfig);
				}
				getBackendResolver().setDiscoveryConfig(backendDiscoveryConfigsList, true);
		}

		public AGenericExitTypeBackendResolver getBackendResolver()
		{
			return backendResolver;
		}

		private AGenericExitTypeBackendResolver createBackendResolver(System.Type clazz)
		{
			try
			{
				// IsSubclassOf is false for AGenericTypeCurrentExitCall itself, so the type must
				// strictly derive from it. A failed check is caught below and yields a null
				// resolver.
				if (!(clazz.IsSubclassOf(typeof(AGenericTypeCurrentExitCall))))
				{
					throw new System.InvalidOperationException(ReflectionUtilityCommon.getName(clazz) + " is not a subclass of AGenericTypeCurrentExitCall");
				}

				// The resolver type name is the call type's name from
				// ReflectionUtilityCommon.getName with BackendResolver appended. If Type.GetType
				// cannot resolve it, the helper call fails and the catch turns this into a warning
				// and null.
				AGenericExitTypeBackendResolver theBR = AGenericExitPointDelegateHelper.getExitTypeBackendBackendResolver(System.Type.GetType(ReflectionUtilityCommon.getName(clazz) + "BackendResolver"), this);

				return theBR;
			}
			catch (Exception e)
			{
                logger.Warn(e, "Could not instantiate Generic Exit Type BackendResolver");
			}
			return null;
		}
	}
}
