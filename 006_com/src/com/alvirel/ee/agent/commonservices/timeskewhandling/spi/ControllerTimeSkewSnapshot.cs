/*
 * Holds a controller time skew reading and shifts agent timestamps by it; equality and hashing
 * cover all three fields, and adjustForSkew adds the skew when the agent lags and subtracts it
 * otherwise.
 */
namespace com.alvirel.ee.agent.commonservices.timeskewhandling.spi
{


	/// <summary>
	/// Value object with agent-side computed controller time skew quantities
	/// </summary>
	/// <seealso cref= TimeInformationService#getControllerTimeSkewSnapshot() </seealso>
	public class ControllerTimeSkewSnapshot
	{

		public bool isTimeSkewed;
		public long skew;
		public bool isAgentLagging;

        public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			ControllerTimeSkewSnapshot that = (ControllerTimeSkewSnapshot) o;

			if (isTimeSkewed != that.isTimeSkewed)
			{
				return false;
			}
			if (skew != that.skew)
			{
				return false;
			}
			return isAgentLagging == that.isAgentLagging;
		}

        public override int GetHashCode()
		{
			int result = (isTimeSkewed ? 1 : 0);
			// XORs the high 32 bits of skew into the low half so the high bits also affect the int
			// hash.
			result = 31 * result + (int)(skew ^ ((long)((ulong)skew >> 32)));
			result = 31 * result + (isAgentLagging ? 1 : 0);
			return result;
		}

		public virtual long adjustForSkew(long time)
		{
			long result = time;
			// Without skew the time is returned unchanged; skew 500 with a lagging agent turns
			// 1000 into 1500.
			if (isTimeSkewed)
			{
				if (isAgentLagging)
				{
					result = time + skew;
				}
				else
				{
					result = time - skew;
				}

			}
			return result;
		}
	}

}
