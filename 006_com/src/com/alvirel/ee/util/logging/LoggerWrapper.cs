/*
 * Forwards each Java-style level call to the wrapped logger. Enabled checks exist only for debug,
 * info and trace, and each reads the wrapped logger's flag.
 */
using System;
using AlviRel.Log;
namespace com.alvirel.ee.util.logging
{
	/// <summary>
	/// Adapts lower-case Java-style logging calls to AlviRel.Log.ILogger.
	/// </summary>
	internal class LoggerWrapper : Logger
	{
		private readonly AlviRel.Log.ILogger _logger;

		/// <summary>
		/// The logger is stored as given; a null logger is not rejected here and fails on the first
		/// logging call.
		/// </summary>
		public LoggerWrapper(AlviRel.Log.ILogger logger)
		{
			_logger = logger;
		}

		public void debug(string msg)
		{
			_logger.Debug(msg);
		}

		public void debug(string msg, Exception t)
		{
			// Arguments swap order: the message comes first here and the exception first in the
			// wrapped call. The same holds for every two-argument method below.
			_logger.Debug(t, msg);
		}

		public void error(string msg)
		{
			_logger.Error(msg);
		}

		public void error(string msg, Exception t)
		{
			_logger.Error(t, msg);
		}

		public void fatal(string msg)
		{
			_logger.Fatal(msg);
		}

		public void fatal(string msg, Exception t)
		{
			_logger.Fatal(t, msg);
		}

		public void info(string msg)
		{
			_logger.Info(msg);
		}

		public void info(string msg, Exception t)
		{
			_logger.Info(t, msg);
		}

		public bool isDebugEnabled()
		{
			return _logger.IsDebugEnabled;
		}

		public bool isInfoEnabled()
		{
			return _logger.IsInfoEnabled;
		}

		public bool isTraceEnabled()
		{
			return _logger.IsTraceEnabled;
		}

		public void trace(string msg)
		{
			_logger.Trace(msg);
		}

		public void trace(string msg, Exception t)
		{
			_logger.Trace(t, msg);
		}

		public void warn(string msg)
		{
			_logger.Warn(msg);
		}

		public void warn(string msg, Exception t)
		{
			_logger.Warn(t, msg);
		}
	}
}
