/*
 * Declares a small logger: warnings with or without exception, info and parameterised debug.
 */
using System;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
	public interface IAgentBootLogger
    {
        void warn(string msg, Exception t);
        void warn(string msg);
        void info(object o);
        void debugParams(string msg, params object[] objects);
    }
}
