namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
	///<summary>
	///Priorities for the built in InterceptorPriorities class
	///</summary>
	public class InterceptorPriorities
	{
		/// <summary>
		/// This priority will always be the last interceptor run for all methods.
		/// </summary>
		public const int LAST_DITCH_CLEANUP_INTERCEPTOR_PRIORITY = int.MaxValue;
		/// <summary>
		/// Several values are shared (10000, 9901, 6001, 5000). The relative order of interceptors
		/// with equal priority is not fixed by these numbers, so give a new interceptor a distinct
		/// value when its order matters.
		/// </summary>
		public const int CUSTOM_CORRELATION_INCOMING_INTERCEPTOR_PRIORITY = 10000;
		public const int ACTIVITY_CONSUMER_INTERCEPTOR_PRIORITY = 10000;
		public const int WEB_METHODS_SERVER_CORRELATION_INTERCEPTOR_PRIORITY = 9901;
		public const int ASYNC_TRANSACTION_END_DEMARACATOR_INTERCEPTOR_PRIORITY = 9901;
		public const int DEFAULT_ENTRY_POINT_INTERCEPTOR_PRIORITY = 9900;
		public const int MESSAGE_LISTENER_ENTRY_POINT_INTERCEPTOR_PRIORITY = 9800;
		public const int THREAD_RUN_INTERCEPTOR_PRIORITY = 9700;
		public const int DEFAULT_HOTSPOT_INTERCEPTOR_PRIORITY = 8000;
		public const int CUSTOM_XML_EXIT_INTERCEPTOR_PRIORITY = 6003;
		public const int CUSTOM_EXIT_POINT_INTERCEPTOR_PRIORITY = 6002;
		public const int CUSTOM_OOTB_EXIT_POINT_INTERCEPTOR_PRIORITY = 6001;
		public const int CUSTOM_CORRELATION_OUTGOING_INTERCEPTOR_PRIORITY = 6001;
		//exit point interceptor priorities
		public const int DEFAULT_FAST_EXIT_POINT_INTERCEPTOR_PRIORITY = 6000;
		//method interceptor priorities
		public const int THREAD_FORK_INTERCEPTOR_PRIORITY = 5000;
		/// <summary>
		/// Same value as THREAD_FORK_INTERCEPTOR_PRIORITY, so these two do not order against each
		/// other.
		/// </summary>
		public const int DEFAULT_FAST_METHOD_INTERCEPTOR_PRIORITY = 5000;
		public const int DEFAULT_SLOW_INTERCEPTOR_PRIORITY = 4000;
		public const int DEFAULT_SLOW_EXIT_POINT_INTERCEPTOR_PRIORITY = 3000;
	}
}
