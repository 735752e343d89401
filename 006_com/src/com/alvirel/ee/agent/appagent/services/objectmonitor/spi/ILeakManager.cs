using System.Linq;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
        /// <summary>
        /// LeakManager service will keep track of all log objectCache.  This will help us to properly clean up older log entries not useful.
        /// This service also provides timer task ( every configurable minutes), which closes old empty log entries, cleans up the objectGraph, etc.
        /// </summary>
        public interface ILeakManager
        {
                /// <summary>
                /// register addId of leaking objectID towards getting GCRoots.
                /// </summary>
                /// <param name="addId"> ADDID of object as assigned by the agent </param>
                bool registerLeakingObject(long addId);

                /// <summary>
                /// remove objectId addId from leakcandidatestore if this object in store, it has garbage collected which means it is no longer leaking
                /// </summary>
                /// <param name="addId"> ADDID of object as assigned by the agent </param>
                bool removeIfLeakObject(long addId);
        }
}
