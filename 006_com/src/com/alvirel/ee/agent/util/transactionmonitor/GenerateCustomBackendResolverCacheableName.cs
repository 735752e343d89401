using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.transactionmonitor
{
	public class GenerateCustomBackendResolverCacheableName
	{

		/// <summary>
		/// Generates unique name for a CustomBackend definition given its properties and/or exit point. 
		/// 
		/// When the exit call does not use the definition name for identifying properties,
		/// the ExitPointDefinition name is the first element of the result.
		/// 
		/// The rest of the elements are the property values of the call, separated by commas.
		/// </summary>
		public static string generateCacheableName(ns<string, string> props, ICustomCurrentExitCall currentExitCall)
		{
			var serverUrl = new System.Text.StringBuilder();

		
          if (currentExitCall != null)
          {
			// The definition name leads the key only when the call does not already use it for
			// identifying properties; otherwise the key is built from property values alone.
			if (!currentExitCall.isUsingDefinitionNameForIdentifyingProperties())
			{
					if (currentExitCall.getExitPointDefinition() != null)
					{
						if(currentExitCall.getExitPointDefinition().getName() != null)
						{

							serverUrl.Append(currentExitCall.getExitPointDefinition().getName());

							if (props != null)
							{
								if (props.n > 0)
								{
									// The colon is added only when properties follow, so a call
									// with no properties yields just the name, e.g. "Def" rather
									// than "Def:".
									serverUrl.Append(":");
								}
							}
						}
					}
			}
          }
 
			
			if (props != null)
			{
				int count = 0;
                
                foreach (string key in props.d)
                {

                    serverUrl.Append(props.e(key));
					// Commas go between values only, never after the last: values "h" and "80"
					// give "h,80", and with a name, "Def:h,80".
					if (++count < props.n)
					{
						serverUrl.Append(",");
					}
				}
			}
			// With a null call and null properties the result is an empty string.
			return serverUrl.ToString();
		}

		public GenerateCustomBackendResolverCacheableName()
		{
		}
	}
}
