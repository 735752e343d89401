using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Helper class to create the ADDS.
	/// </summary>
	public class ADDs
	{
		/// <summary>
		/// This method is to be used for collecting Application Diagnostic Data
		/// </summary>
		/// <param name="key">Generally a unique key. If your ADD type is SQL then this is the hash code of the SQL itself</param>
		/// <param name="addName">Name</param>
		/// <param name="addSummary">Summary</param>
		public static ApplicationDiagnosticData createAppDiagnosticData(string key, string addName, string addSummary, System.Nullable<ApplicationDiagnosticDataType> type, EntityDefinition[] entityDefinitions, byte[] details)
		{
			// Builds the base data first, then attaches entities and details, which may be null as
			// passed.
			ApplicationDiagnosticData addData = createAppDiagnosticData(key, addName, addSummary, type);
			addData.setConfigEntities(entityDefinitions);
			addData.setDetails(details);
			return addData;
		}
		
		/// <summary>
		/// This method is to be used for collecting Application Diagnostic Data
		/// </summary>
		public static ApplicationDiagnosticData createAppDiagnosticData(string key, string addName, string addSummary, System.Nullable<ApplicationDiagnosticDataType> type, ADMap<string, string> metaInfo)
		{
			// The metadata map is converted to name-value pairs before it is stored.
			ApplicationDiagnosticData addData = createAppDiagnosticData(key, addName, addSummary, type);
			addData.setMetaInfo(NameValuePair.convertMap(metaInfo));
			return addData;
		}
		
		
		/// <summary>
		/// All other overloads go through this one, so every created ADD has type, name, summary
		/// and key set.
		/// </summary>
		public static ApplicationDiagnosticData createAppDiagnosticData(string key, string addName, string addSummary, System.Nullable<ApplicationDiagnosticDataType> type)
		{
			ApplicationDiagnosticData addData = new ApplicationDiagnosticData();
			addData.setDiagnosticType(type);
			addData.setName(addName);
			addData.setSummary(addSummary);
			addData.setUniqueKey(key);
			return addData;
		}
	}
}
