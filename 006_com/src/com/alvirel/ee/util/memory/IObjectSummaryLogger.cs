namespace com.alvirel.ee.util.memory
{
	public interface IObjectSummaryLogger
	{
		/// <param name="objectContentSummary"> histogram of the object found along with the total number of bytes taken up by that class of objects </param>
		void logObjectSummary(ObjectHistogram objectContentSummary);
	}
}
