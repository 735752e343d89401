namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	/// <summary>
	/// This class stores the transactions XML in a static variable.
	/// </summary>
	public class InMemoryTransactionsXMLStore
	{
		/// <summary>
		/// Static, so every instance and caller shares one value; it starts as an empty string
		/// rather than null.
		/// </summary>
		private static string transactionsXML = "";
		
		public InMemoryTransactionsXMLStore()
		{
        }

        public static string getTransactionXML()
        {
            return transactionsXML;
        }

		/// <summary>
		/// Replaces the shared value for the whole process, and a null argument is stored as is.
		/// </summary>
		public static void setTransactionXML(string transactionXML)
        {
            transactionsXML = transactionXML;
        }
	}
}
