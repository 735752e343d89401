/*
 * Declares an on/off switch with a query, separate enable and disable calls and an agent-disabled
 * setter, plus logger wiring and warning and error hooks.
 */
using System;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    public interface IBaseMethodInterceptorDelegator
    {
        bool isDisabled();

        void disable();

        void enable();

        void setAgentDisabled(bool value);

        void safeWarn(string msg, Exception t);

        void setUsePrivilegedAction(bool usePrivilegedAction);

        void safeError(Exception t);

        void setLogger(IAgentBootLogger newLogger);
    }
}
