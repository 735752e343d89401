using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.memory
{
	/// <summary>
	/// Interface for calculating memory leaks
	/// </summary>
	public interface IMemoryCalculator
	{
		/// <summary>
		/// Deep size (memory usage) of all objects referenced by this root object
		/// </summary>
		long deepSize(System.Object root);
		
		/// <summary>
		/// If enabled, a histogram of classes and memory usage to be logged
		/// </summary>
		void enableContentSummaryLogging(System.Boolean enable);
		
		/// <summary>
		/// If enabled, all objects visited to be written to a file as well
		/// </summary>
		void enableObjectDumpLogging(System.Boolean enable);
		
		/// <summary>
		/// Loggers used when summary or object dump logging is on.
		/// </summary>
		void setSummaryLogger(IObjectSummaryLogger summaryLogger);
		void setContentLogger(IObjectContentLogger contentLogger);
		
		/// <summary>
		/// Limits on depth, objects visited and objects logged for one measurement.
		/// </summary>
		void setMaxStackDepth(System.Int32 stackDepthLimit);
		void setMaxObjectsToVisit(System.Int32 objectsToLimit);
		void setMaxObjectsToLOg(System.Int32 maxObjectsToLog);
		
		/// <summary>
		/// Measures deep size with a name and id used to label the logged output.
		/// </summary>
		long deepSize(System.Object root, System.String name, System.Int64 id);
		
		/// <summary>
		/// Class histogram collected when summary logging is on.
		/// </summary>
		ObjectHistogram getObjectContentSummary();
	}
}
