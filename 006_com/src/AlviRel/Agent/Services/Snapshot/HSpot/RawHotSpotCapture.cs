/*
 * Reports index 0 and clears nothing; both members are virtual so subclasses can override them.
 */
namespace AlviRel.Agent.Services.Snapshot.HSpot
{
    public class RawHotSpotCapture
    {

        /// <returns> the current index </returns>
        public virtual int getCurrentIndex()
        {
            return 0;
        }

        internal virtual void clear()
        {
        }
    }

}
