namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
	/// <summary>
	/// Static helpers of TransactionConfigUpdater.
	/// </summary>
	public class TransactionConfigUpdaterHelper
	{
		/// <summary>
		/// Creates the updater's file, and its folder, when they do not exist yet.
		/// </summary>
		public static void createFileIfNeeded(TransactionConfigUpdater updater)
		{
			string directory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(updater.filePath));
			System.IO.Directory.CreateDirectory(directory);
			if (!System.IO.File.Exists(updater.filePath))
			{
				System.IO.File.WriteAllText(updater.filePath, "");
			}
		}
	}
}
