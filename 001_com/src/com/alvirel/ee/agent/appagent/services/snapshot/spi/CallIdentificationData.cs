/*
 * Pairs a call type with an identification name, and records whether that name was later replaced
 * by a class name through setDefaultName.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{

	public class CallIdentificationData
	{
		private readonly Nullable<com.alvirel.ee.util.dtobootimpl.CallTypeBoot> callType;
		private string identificationName;
		private bool defaultName;

		public CallIdentificationData(Nullable<com.alvirel.ee.util.dtobootimpl.CallTypeBoot> callType, string identificationName)
		{
			this.callType = callType;
			this.identificationName = identificationName;
		}

		public virtual Nullable<com.alvirel.ee.util.dtobootimpl.CallTypeBoot> getCallType()
		{
			return callType;
		}

		public virtual string getIdentificationName()
		{
			return identificationName;
		}

		public override string ToString()
		{
			// When callType has no value, Nullable's ToString gives an empty string, so the text
			// reads "Call Type [] Identification Name[...]".
			return "Call Type [" + callType.ToString() + "] Identification Name[" + identificationName + "]";
		}

		public virtual void setDefaultName(string className)
		{
			identificationName = className;
			defaultName = true;
		}

		public virtual bool isDefaultName()
		{
			return defaultName;
		}
	}
}
