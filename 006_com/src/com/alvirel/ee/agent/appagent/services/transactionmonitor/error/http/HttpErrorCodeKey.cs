namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	using System.Collections.Generic;
	using com.alvirel.ee.agent.resolver;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.spi;

	/// <summary>
	/// Class  that holds the key for HTTP error QA.
	/// 
	/// where key   = error code + 
	///                        all the relevant urls ,
	///        value = Count 
	/// 
	/// A second constructor is added which excludes the URL mapping.
	/// </summary>
	public class HttpErrorCodeKey
	{
		/// <summary>
		/// Equality and hashing use only this code, so keys for the same status with different URL
		/// maps or interval data collapse into one entry.
		/// </summary>
		private int errorCode;
		private AgentHash<string, Count> urlVsCount;
		private readonly CloudInstanceIPAddressResolver.IntervalData intervalData = 
			new CloudInstanceIPAddressResolver.IntervalData();

		public HttpErrorCodeKey(int errorCode) : this(errorCode, null, 0)
		{
		}

		/// <summary>
		/// urlVsCount may be null, as the single-argument constructor passes; clearURLs and
		/// getValue tolerate that.
		/// </summary>
		public HttpErrorCodeKey(int errorCode, AgentHash<string, Count> urlVsCount, long intervalStartTimestamp)
		{
			this.errorCode = errorCode;
			this.urlVsCount = urlVsCount;
			intervalData.IntervalStartTimestamp = intervalStartTimestamp;
		}

		/// <returns> the errorCode </returns>
		public virtual int getErrorCode()
		{
			return errorCode;
		}

		public virtual long getAddid()
		{
			return intervalData.Addid;
		}

		public virtual void setAddid(long addid)
		{
			this.intervalData.Addid = addid;
		}

		/// <summary>
		/// <seealso cref="object.GetHashCode()"/>
		/// </summary>
		public override int GetHashCode()
		{
			// The status code itself is the hash, consistent with Equals comparing only errorCode.
			return errorCode;
		}

		/// <summary>
		/// <seealso cref="object.Equals(object)"/>
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (null == o || !(o is HttpErrorCodeKey))
			{
				return false;
			}

			HttpErrorCodeKey key = (HttpErrorCodeKey) o;

			if (errorCode != key.errorCode)
			{
				return false;
			}

			return true;
		}

		/// <returns> the urlVsCount </returns>
		public virtual AgentHash<string, Count> getValue()
		{
			return urlVsCount;
		}

		/// <summary>
		/// Empties the URL counts in place rather than replacing the map, so holders of getValue
		/// keep seeing the same instance, then starts a new interval.
		/// </summary>
		public virtual void clearURLs(long newStartTimestamp)
		{
			if (urlVsCount != null)
			{
				urlVsCount.clear();
			}
			this.intervalData.IntervalStartTimestamp = newStartTimestamp;
		}

		public virtual long getIntervalStartTimestamp()
		{
			return intervalData.IntervalStartTimestamp;
		}

		public virtual void setIntervalStartTimestamp(long intervalStartTimestamp)
		{
			this.intervalData.IntervalStartTimestamp = intervalStartTimestamp;
		}

		internal sealed class NamedMapping
		{
			internal string name;
			internal Dictionary<string, string> values;

			internal NamedMapping()
			{
			}
		}
	}
}
