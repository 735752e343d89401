/*
 * Logger contract with a name, a debug-enabled check, and debug, warn and error methods, some
 * taking an exception; callParent takes a message, an exception and an explicit level.
 */
using System;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.util.log4j
{
	public interface IAgentLogger
	{
        void callParent(System.Object message, Exception t, Level level);
        string getName();
        bool isDebugEnabled();
        void debug(System.Object message);
        void debug(System.Object message, Exception t);
        void warn(System.Object message, Exception t);
        void error(System.Object message, Exception t);
	}
}
