using System.Reflection;
using com.alvirel.ee.util.thread;

namespace AlviRel.Agent.Threading
{
    /// <summary>
    /// Entry point information that holds the root method of the entry.
    /// </summary>
    public class DotNetEntryPointObjectInfo : AEntryPointObjectInfo
    {
        /// <summary>
        /// Null until setRootMethodBase is called.
        /// </summary>
        private MethodBase rootMethodBase;

        public MethodBase getRootMethodBase()
        {
            return rootMethodBase;
        }

        public void setRootMethodBase(MethodBase rootMethodBase)
        {
            this.rootMethodBase = rootMethodBase;
        }
    }
}
