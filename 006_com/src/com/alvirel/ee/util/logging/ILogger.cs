/*
 * A logging contract with six levels, trace to fatal, each taking a message alone or with an
 * exception. Checks for debug, info and trace let callers skip building messages that would not be
 * logged.
 */
using System;

namespace com.alvirel.ee.util.logging
{
	public interface ILogger
	{
		void debug(string msg);
		
		void debug(string msg, Exception t);
		
		void error(string msg);
		
		void error(string msg, Exception t);
		
		void fatal(string msg);
		
		void fatal(string msg, Exception t);
		
		void info(string msg);
		
		void info(string msg, Exception t);

		void trace(string msg);
		
		void trace(string msg, Exception t);
		
		void warn(string msg);
		
		void warn(string msg, Exception t);
		
		bool isDebugEnabled();

		bool isInfoEnabled();

		bool isTraceEnabled();
	}
}
