namespace com.alvirel.ee.agent.commonservices.timeskewhandling.spi
{
	/// <summary>
	/// Following adjustWithSkew's rule, an agent time of 1,000 ms with a +250 ms controller skew
	/// adjusts to about 1,250 ms, give or take the epsilon.
	/// </summary>
	public interface IControllerTimeSkewHandler
	{

		/// <summary>
		/// Compute the adjusted time for the time passed in based on the controller time and clock drift. Result is agent time + controller skew with 
		/// an epsilon value of error possible due to timing issues.
		/// </summary>
		/// <returns> adjusted time </returns>
		long adjustWithSkew(long time);

		bool isTimeSkewed();

		ControllerTimeSkewSnapshot getTimeSkewSnapshot();

	}

}
