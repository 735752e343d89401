using System;

namespace AlviRel.Agent.Log
{
    /// <summary>
    /// The agent's name for the shared lazy logger, so code inside AlviRel.Agent that writes
    /// Log.LazyLogger gets the logger of AlviRel.Log.
    /// </summary>
    public class LazyLogger : AlviRel.Log.LazyLogger
    {
        public LazyLogger(string name) : base(name)
        {
        }

        public LazyLogger(Type type) : base(type)
        {
        }
    }
}
