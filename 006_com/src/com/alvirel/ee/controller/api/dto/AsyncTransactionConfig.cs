using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.controller.api.dto
{


	/// <summary>
	/// Information about an Async Transaction configuration in App Server Agent.
	/// </summary>
	
	public class AsyncTransactionConfig : AAppConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		  /// <summary>
		  /// If the value is set to CLASS_METHOD_DEMARCATION then the method definition is used; if it is set to
		  /// LAST_THREAD_ON_TIER then the application component id is used.
		  /// </summary>
		private AsyncTransactionConfigType? configType;

		private POJOMethodDefinition methodDefinition; 
		
		/// <summary>
		/// Used when "ConfigType" is "LAST_THREAD_ON_TIER".
		/// </summary>
		private long applicationComponentId;

		public virtual AsyncTransactionConfigType? getConfigType()
		{
			return configType;
		}

		public virtual void setConfigType(AsyncTransactionConfigType? configType)
		{
			this.configType = configType;
		}

		public virtual POJOMethodDefinition getMethodDefinition()
		{
			return methodDefinition;
		}

		public virtual void setMethodDefinition(POJOMethodDefinition methodDefinition)
		{
			this.methodDefinition = methodDefinition;
		}

		public virtual long getApplicationComponentId()
		{
			return applicationComponentId;
		}

		public virtual void setApplicationComponentId(long applicationComponentId)
		{
			this.applicationComponentId = applicationComponentId;
		}
		
		/// <summary>
		/// Only the field that belongs to the config type is copied. For CLASS_METHOD_DEMARCATION
		/// the component id stays 0 in the copy, and for LAST_THREAD_ON_TIER the method definition
		/// stays null.
		/// </summary>
		public virtual AsyncTransactionConfig deepCopy()
		{
			AsyncTransactionConfig copy = new AsyncTransactionConfig ();
			copy.setId (getId ());
			copy.setName (getName ());
			copy.setApplicationId (getApplicationId ());

			AsyncTransactionConfigType? configTypeVal = getConfigType ();
			copy.setConfigType (configTypeVal);
			if (configTypeVal != null) {
				switch (configTypeVal) {
				case AsyncTransactionConfigType.CLASS_METHOD_DEMARCATION:
					POJOMethodDefinition methodDef = getMethodDefinition ();
					if (methodDef != null) {
						// The method definition is copied rather than shared, so edits to the copy
						// do not reach this object.
						copy.setMethodDefinition((POJOMethodDefinition)methodDef.copy ());
					}
					break;
				case AsyncTransactionConfigType.LAST_THREAD_ON_TIER:
					copy.setApplicationComponentId (getApplicationComponentId ());
					break;
				default:
					break;
				}
			}
			return copy;
		}

	}

}
