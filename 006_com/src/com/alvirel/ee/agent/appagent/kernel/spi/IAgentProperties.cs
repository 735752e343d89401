namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// These are independent flags. Nothing here makes them mutually exclusive.
	/// </summary>
	public interface IAgentProperties
	{

		/// <returns> the agent version as a string </returns>
		string getAgentVersion();

		bool isJavaAgent();

		bool isSunJVM();

		bool isDotNet();

		bool isInPreMain();
    }

}
