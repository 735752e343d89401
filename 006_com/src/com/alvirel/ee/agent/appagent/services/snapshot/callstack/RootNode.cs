/*
 * Describes where a captured call stack is rooted, as an entry class, an entry method and an
 * optional RootNodeType, and offers three shared instances: two interceptor roots built from
 * RootNodeHelper names and one plain ROOT node.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	public class RootNode
	{
		private string entryClass;
		private RootNodeType? type;
		private string entryMethod;

		public RootNode
(string entryClass, string entryMethod, RootNodeType? type)
		{
			this.entryClass = entryClass;
			this.entryMethod = entryMethod;
			this.type = type;
		}

		/// <summary>
		/// Both interceptor nodes share the entry method name and the INTERCEPTOR type; they differ
		/// only in the entry class taken from RootNodeHelper.
		/// </summary>
		public static readonly RootNode FAST_INTERCEPTOR_ROOT_NODE = new RootNode(RootNodeHelper.FAST_INTERCEPTOR_ROOT_CALLER_CLASS, RootNodeHelper.INTERCEPTOR_ROOT_CALLER_METHOD, RootNodeType.INTERCEPTOR);
		public static readonly RootNode INTERCEPTOR_ROOT_NODE = new RootNode(RootNodeHelper.INTERCEPTOR_ROOT_CALLER_CLASS, RootNodeHelper.INTERCEPTOR_ROOT_CALLER_METHOD, RootNodeType.INTERCEPTOR);
		public static readonly RootNode ROOT_NODE = new RootNode(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255315, 'U', 5), com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, '×', 2), RootNodeType.ROOT);

		public virtual string getEntryClass()
		{
			return entryClass;
		}

		public virtual string getEntryMethod()
		{
			return entryMethod;
		}

		public virtual RootNodeType? getType()
		{
			return type;
		}

		public override string ToString()
		{
			// Joins class, separator, method, separator and type name; type.Value throws
			// InvalidOperationException when the node was built with a null type.
			return getEntryClass() + AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(3, 1185808164, 13, typeof(com.alvirel.ee.util.sql.BaseTokenizer)) + getEntryMethod() + AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880734941, null) + com.alvirel.ee.util.enums.xt.d<RootNodeType>((int)type.Value, type);
		}
	}

}
