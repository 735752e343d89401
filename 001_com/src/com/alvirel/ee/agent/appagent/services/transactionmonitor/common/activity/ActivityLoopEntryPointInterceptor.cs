namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	using FastInterceptorClassRegistry = com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry;
	using RootNode = com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode;
	using APOJOEntryPointInterceptor = pojo.config.APOJOEntryPointInterceptor;

    /// <summary>
	/// Activity Loop is loop pointer that facilitates custom entry points.
	/// So one example to facilitate custom entry point in a EJB bean whose loop description
	/// is "com.abc.foo.bar.EJB1#startListener" can be defined as
	/// loop:name=EJB,entry-point=true,loop-pointers[0].display-name=EJB Bean,loop-pointers[0].type=cbaction,
	/// loop-pointers[0].loop-description="com.abc.foo.bar.proxy.EJB[1]#startListener"
	/// </summary>
	public class ActivityLoopEntryPointInterceptor : APOJOEntryPointInterceptor
	{
		private const string NAME = "com.alvirel.ActivityLoopEntryInterceptor";
		private const string DESC = "activity.consumer.LoopEntry";

		/// <summary>
		/// Holds no state of its own; entry-point behaviour comes from APOJOEntryPointInterceptor,
		/// and this class only supplies its id, name, description and root node.
		/// </summary>
		public ActivityLoopEntryPointInterceptor() : base()
		{
		}

		public override int getInterceptorId()
		{
			return FastInterceptorClassRegistry.getActivityLoopEntryInterceptorId();
		}

		public override string getName()
		{
			return NAME;
		}

		public override string getDescription()
		{
			return DESC;
		}

		/// <summary>
		/// Transactions begun at a loop entry point always use the shared ROOT_NODE as their root
		/// node definition.
		/// </summary>
		protected internal override RootNode getRootNodeDefinition()
		{
			return RootNode.ROOT_NODE;
		}
	}

}
