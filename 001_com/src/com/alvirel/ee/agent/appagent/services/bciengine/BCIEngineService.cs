/*
 * Acts as an agent service under the name "BCIEngine", exposing an instrumentation handle, a
 * transformation rule engine and a lookup of loaded types. The instrumentation is copied from the
 * service context inside setServiceContext, so getInstrumentation returns null until that call has
 * run. The rule engine is created together with the service and is available from construction
 * onward. getClassesByName needs none of that state, because it searches the assemblies loaded in
 * the current application domain at the moment it is called.
 */
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.util.spi;
using AlviRel.Utils.Wrappers;
using AlviRel.Utils;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
	public partial class BCIEngineService : com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService, IAgentService, Service, IServicePropertyListener
	{
		private IAgentServiceContext serviceContext;
		private  Instrumentation instrumentation;
		 private ITransformationRuleEngine transformationRule= new TransformationRuleEngine();

		public ITransformationRuleEngine geTransformationRuleEngine()
		{
			return transformationRule;
		}

		public Instrumentation getInstrumentation()
		{
			return this.instrumentation;
		}

		[JavaNotImplemented]
		public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{

		}

		public string getName()
		{
			return "BCIEngine";
		}

		public void setServiceContext(IServiceContext serviceCtx)
		{
			// If the given context does not implement IAgentServiceContext, the cast throws
			// InvalidCastException before the next line runs, so instrumentation keeps its earlier
			// value.
			this.serviceContext = (IAgentServiceContext)serviceCtx;
			
			this.instrumentation = serviceContext.getInstrumentation();
		}

		[JavaNotImplemented]
		public void configure(IServiceConfig serviceConfig)
		{
		}

		[JavaNotImplemented]
		public void start()
		{
		}

		[JavaNotImplemented]
		public void allServicesStarted()
		{
		}
		[JavaNotImplemented]
		public void stop()
		{
		}
		[JavaNotImplemented]
		public void hotDisable()
		{
		}

		[JavaNotImplemented]
		public void hotEnable()
		{
		}
		[JavaNotImplemented]
		public bool isJSONRulesDisabled()
		{
			return false;
		}

		[JavaNotImplemented]
		public bool isXMLRulesDisabled()
		{
			return false;
		}
		[JavaNotImplemented]
		public bool isRetransformClassesSupported()
		{
			return false;
		}

		/// <summary>
		/// The loaded types of that full name, one per assembly that declares it.
		/// </summary>
		public ADHashSet<System.Type> getClassesByName(string className)
		{
			var classes = new ADHashSet<System.Type>();
			foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				// Passing false makes a missing name give null instead of an exception, so an
				// assembly without the type is skipped; when no assembly has it, the empty set is
				// returned.
				var type = assembly.GetType(className, false);
				if (type != null)
				{
					classes.Add(type);
				}
			}
			return classes;
		}
	}
}
