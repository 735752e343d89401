using System;

namespace AlviRel.Agent.SecureApp
{
    /// <summary>
    /// The log the SecureApp parts write to; SecAppLoggerAdapter hands it to the agent's log.
    /// </summary>
    internal interface ISecAppLogger
    {
        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Warn(Exception exception, string message);
    }
}
