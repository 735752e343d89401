/*
 * Accumulates a total time and a count, starting from zero or from given values, and each call to
 * add adds to both.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {

public class TimeAndCount
{
	private long time_Renamed;
	private int count_Renamed;

	public TimeAndCount(long time, int count)
	{
		this.time_Renamed = time;
		this.count_Renamed = count;
	}
	public TimeAndCount()
	{
		this.time_Renamed = 0L;
		this.count_Renamed = 0;
	}

	/// <summary>
	/// Both amounts are added as given, so negative arguments lower the totals.
	/// </summary>
	public virtual void add(long time, int count)
	{
		this.time_Renamed += time;
		count_Renamed += count;
	}

	public virtual long getTime()
	{
		return time_Renamed;
	}

	public virtual int getCount()
	{
		return count_Renamed;
	}
}

}
