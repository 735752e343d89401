/*
 * Collects, as string constants, the metric paths for CLR heap, garbage collection, lock and
 * thread, CPU and class loading figures. Each path is a chain of segments split by "|" and rooted
 * at "CLR".
 */
namespace com.alvirel.ee.controller.api.constants
{	
	/// <summary> 
	/// List of must have CLR metrics to be shown in the Overview screens. For a Windows .NET environment.
	/// </summary>
	internal class CLRMetrics
	{
		/// <summary>
		/// Root segment that every other path in this class starts with.
		/// </summary>
		public const string CLR = "CLR";
		public const string MEMORY_CURRENT = "CLR|Memory:Heap|Current Usage (bytes)";
		public const string MEMORY_COMMITED = "CLR|Memory:Heap|Committed (bytes)";
		public const string MEMORY_GEN_0_HEAP_SIZE = "CLR|Memory:Heap|Gen 0 Usage (bytes)";
		public const string MEMORY_GEN_1_HEAP_SIZE = "CLR|Memory:Heap|Gen 1 Usage (bytes)";
		public const string MEMORY_GEN_2_HEAP_SIZE = "CLR|Memory:Heap|Gen 2 Usage (bytes)";
		public const string MEMORY_LARGE_OBJECT_CURRENT = "CLR|Memory:Large Object Heap|Current Usage (bytes)";
		public const string GC_NUM_INDUCED = "CLR|Garbage Collection|Number of Induced GCs";
		public const string GC_TIME_SPENT = "CLR|Garbage Collection|GC Time Spent (%)";
		public const string LOCKS_AND_THREADS_SINK_BLOCKS_IN_USE = "CLR|Locks and Threads|Sink Blocks In Use";
		public const string LOCKS_AND_THREADS_CURRENT_PHYSICAL_THREADS = "CLR|Locks and Threads|Current Physical Threads";
		public const string LOCKS_AND_THREADS_CURRENT_LOGICAL_THREADS = "CLR|Locks and Threads|Current Logical Threads";
		public const string LOCKS_AND_THREADS_CONTENTION_RATE_PER_SEC = "CLR|Locks and Threads|Contention Rate Per Sec";
		/// <summary>
		/// The only path with two segments: the value sits directly under the root, with no
		/// category segment between them.
		/// </summary>
		public const string PROCESS_CPU_TIME = "CLR|Process CPU Burnt (%)";
		public const string CLASSES_CURRENT_LOADED = "CLR|Classes|Current Loaded Class Count";
		public const string CLASSES_TOTAL_LOADED = "CLR|Classes|Total Classes Loaded";
	}
}
