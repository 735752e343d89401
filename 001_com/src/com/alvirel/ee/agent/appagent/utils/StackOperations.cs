using System;
using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.utils
{
    /// <summary>
    /// Java's printStackTrace for the places that report a failure where no logger works.
    /// </summary>
    public static class StackOperations
    {
        public static void printStackTrace(Exception t)
        {
            AgentOutput.WriteLine(t?.ToString());
        }
    }
}
