/*
 * Mutable holder for three runtime flags: whether the agent is in premain, whether it runs on an
 * IBM binary, and whether it runs on a Sun JVM. The first two start false.
 */
using com.alvirel.ee.agent.systemagent;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.agent.appagent.kernel
{
	public sealed class JavaAgentProperties
	{
		/// <summary>
		/// Pairs a registration channel with a logger. It is internal, so only this assembly can
		/// create one.
		/// </summary>
		internal sealed class RegistrationContext
		{
			internal RegistrationChannel channel;

			internal Logger logger;

			internal RegistrationContext()
			{
			}
		}

		private bool inPremain = false;

		private bool ibmBinary = false;

		/// <summary>
		/// The Sun JVM flag lives in a holder object. Both isSunJVM and setSunJVM go through the
		/// holder's value field.
		/// </summary>
		private ServiceEndpointDefinitionsWrapper.BoolHolder sunJvmHolder = new ServiceEndpointDefinitionsWrapper.BoolHolder();

		public bool isInPremain()
		{
			return this.inPremain;
		}

		public void setInPremain(bool inPremain)
		{
			this.inPremain = inPremain;
		}

		public bool isIBMBinary()
		{
			return this.ibmBinary;
		}

		public void setIbmBinary(bool ibmBinary)
		{
			this.ibmBinary = ibmBinary;
		}

		public bool isSunJVM()
		{
			return this.sunJvmHolder.value;
		}

		public void setSunJVM(bool sunJVM)
		{
			this.sunJvmHolder.value = sunJVM;
		}

		public JavaAgentProperties()
		{
		}
	}
}
