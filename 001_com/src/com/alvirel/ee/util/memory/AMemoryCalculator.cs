using System;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.util.memory
{
	/// <summary>
	/// Object Memory Calculator
	/// 
	/// Base class used to calculate the deep size of the object graph of a root object.
	/// </summary>
	public abstract class AMemoryCalculator : IMemoryCalculator
	{

		protected internal AlviRel.Log.ILogger logger;
		protected internal AlviRel.Utils.Wrappers.Instrumentation instrumentation;

		protected internal bool debug = false;

		/// <summary>
		/// We limit max objects visited to avoid memory crash in case of really large object graph
		/// </summary>
		protected internal int objectLimit = DEFAULT_MAX_OBJECTS;
		/// <summary>
		/// Adding limit to avoid writing large number of entries in the log file.
		/// </summary>
		protected internal int objectsToLog = DEFAULT_MAX_OBJECTS_TO_LOG;

		/// <summary>
		/// We limit max stack depth to avoid memory crash in case of really large object graph.
		/// </summary>
		protected internal int stackDepthLimit = DEFAULT_MAX_STACK_DEPTH;

		protected internal bool enableSummaryLogging = false;
		protected internal bool enableContentLogging = false;

		protected internal IObjectSummaryLogger summaryLogger = null;
		protected internal IObjectContentLogger contentLogger = null;

		protected internal object root;
		protected internal string name;
		protected internal long id;

		public AMemoryCalculator(AlviRel.Utils.Wrappers.Instrumentation instrumentation, AlviRel.Log.ILogger logger)
		{
			this.instrumentation = instrumentation;
			this.logger = logger;
		}

		public virtual long deepSize(object root)
		{
			if (root == null)
			{
				return 0;
			}
			// An id of -1 marks a call made without a caller-supplied id.
			return this.deepSize(root, AgentReflectionUtility.getName(root.GetType()), -1);
		}

		/// <summary>
		/// This flag can be set to enable the summary logging.
		/// </summary>
		public virtual void enableContentSummaryLogging(bool enable)
		{
			this.enableSummaryLogging = enable;
		}

		/// <summary>
		/// This flag can be set to enable the object dump logging.
		/// </summary>
		public virtual void enableObjectDumpLogging(bool enable)
		{
			this.enableContentLogging = enable;
		}

		public virtual void setSummaryLogger(IObjectSummaryLogger summaryLogger)
		{
			this.summaryLogger = summaryLogger;
		}

		public virtual void setContentLogger(IObjectContentLogger contentLogger)
		{
			this.contentLogger = contentLogger;
		}

		public virtual void setMaxStackDepth(int stackDepthLimit)
		{
			this.stackDepthLimit = stackDepthLimit;
		}

		public virtual void setMaxObjectsToVisit(int objectsToLimit)
		{
			this.objectLimit = objectsToLimit;
		}

		public virtual void setMaxObjectsToLOg(int maxObjectsToLog)
		{
			this.objectsToLog = maxObjectsToLog;
		}

		/// <summary>
		/// Stores the root, name and id in fields before measuring, so one instance can run only
		/// one calculation at a time.
		/// </summary>
		public virtual long deepSize(object root, string name, long id)
		{
			this.root = root;
			this.name = name;
			this.id = id;
			// The debug flag is read again on every call, so a log level change takes effect on
			// the next calculation.
			this.debug = logger.IsDebugEnabled;
			try
			{
				if (root != null)
				{
					// Any exception from the calculation is logged and turned into 0, so a result
					// of 0 can mean either a null root or a failure.
					return calculateSize();
				}
				else
				{
					return 0;
				}
			}
			catch (Exception e)
			{
				logger.Error(e, $"Error in computing deep size for {root.GetType()} returning 0");
				return 0;
			}
		}

		/// <summary>
		/// Per-class counts and sizes of the last calculation, set by calculators that keep them;
		/// null otherwise.
		/// </summary>
		protected internal ObjectHistogram objectContentSummary;

		public virtual ObjectHistogram getObjectContentSummary()
		{
			return objectContentSummary;
		}

		/// <summary>
		/// Both the depth and object limits default to 500000; the log limit stays much lower at
		/// 5000 to keep log files small.
		/// </summary>
		public const int DEFAULT_MAX_STACK_DEPTH = 500000;
		public const int DEFAULT_MAX_OBJECTS = 500000;
		public const int DEFAULT_MAX_OBJECTS_TO_LOG = 5000;

		protected internal abstract long calculateSize();
	}

}
