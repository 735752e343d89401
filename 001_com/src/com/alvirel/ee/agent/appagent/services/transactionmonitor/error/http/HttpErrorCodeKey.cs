/*
 * Key for per-HTTP-error-code counts. Equality and hash use only errorCode, so keys that differ in
 * their URL map, addid or timestamp compare equal, and a hash map keyed by this type keeps one
 * entry per code. The URL-to-count map is held by reference and changed in place.
 */
using System.Text;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{

	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;

	public class HttpErrorCodeKey
	{
		private int errorCode;
		private long addid;
		private long intervalStartTimestamp;
		private ADConcurrentHashMap<string, IAgentAtomicInteger> urlVsCount;

		/// <summary>
		/// This constructor leaves the map null and the timestamp 0, so getValue returns null.
		/// </summary>
		public HttpErrorCodeKey(int errorCode) : this(errorCode, null, 0)
		{
		}

		public HttpErrorCodeKey(int errorCode, ADConcurrentHashMap<string, IAgentAtomicInteger> urlVsCount, long intervalStartTimestamp)
		{
			this.errorCode = errorCode;
			this.urlVsCount = urlVsCount;
			this.intervalStartTimestamp = intervalStartTimestamp;
		}

		public virtual int getErrorCode()
		{
			return errorCode;
		}

		public virtual long getAddid()
		{
			return addid;
		}

		public virtual void setAddid(long addid)
		{
			this.addid = addid;
		}

		public override int GetHashCode()
		{
			// Matches Equals: only the code counts. For example, every key for 404 hashes to 404.
			return errorCode;
		}

		public  override bool Equals(object o)
		{
			bool eq = this == o;
			if (!eq && o != null && o is HttpErrorCodeKey)
			{
				eq = errorCode == ((HttpErrorCodeKey) o).errorCode;
			}
			return eq;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("HttpErrorCodeKey{");
			sb.Append("errorCode=").Append(errorCode);
			sb.Append(", addid=").Append(addid);
			sb.Append(", intervalStartTimestamp=").Append(intervalStartTimestamp);
			sb.Append(", urlVsCount=").Append(urlVsCount);
			sb.Append('}');
			return sb.ToString();
		}

		public virtual ADConcurrentHashMap<string, IAgentAtomicInteger> getValue()
		{
			return urlVsCount;
		}

		/// <param name="newStartTimestamp"> </param>
		public virtual void clearURLs(long newStartTimestamp)
		{
			// A null map is allowed; in that case only the timestamp moves to the new interval.
			if (urlVsCount != null)
			{
				// The map is emptied in place, so every holder of the same map sees the counts
				// vanish.
				urlVsCount.clear();
			}
			intervalStartTimestamp = newStartTimestamp;
		}

		/// <returns> the intervalStartTimestamp </returns>
		public virtual long getIntervalStartTimestamp()
		{
			return intervalStartTimestamp;
		}

		public virtual void setIntervalStartTimestamp(long intervalStartTimestamp)
		{
			this.intervalStartTimestamp = intervalStartTimestamp;
		}

	}

}
