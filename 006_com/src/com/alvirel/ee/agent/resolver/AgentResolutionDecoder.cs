/*
 * Turns an encoded agent resolution string back into controller info, a unique host id and account
 * info. The constructor does all the work. The string must first pass
 * AgentResolutionEncoder.isValidEncoding; MapEncoder then parses it, and each of the three parts
 * is built separately, with a failure logged and that part left null. isValidAgentResolutionInfo
 * is true only when all three parts were obtained, and the getters return whatever was built,
 * including partial results when it is false.
 */
using AlviRel.Log;
using AlviRel.Utils.Collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.uuid;

namespace com.alvirel.ee.agent.resolver
{

	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;

	internal class AgentResolutionDecoder
	{
		private readonly ControllerInfo controllerInfo;
		private readonly string uniqueHostId;
		private readonly AgentAccountInfo agentAccountInfo;
		private readonly bool validAgentResolutionInfo;

		public AgentResolutionDecoder(string encodedAgentResolutionInfo, ILogger logger)
		{
			ADMap decodedInfoMap = null;
			// A null, empty or unrecognized string skips parsing and logs nothing; only a parse
			// failure after the prefix check is logged.
			if (AgentResolutionEncoder.isValidEncoding(encodedAgentResolutionInfo))
			{
				// see if we can decode the info
				try
				{
					decodedInfoMap = MapEncoder.stringToMap(encodedAgentResolutionInfo);
				}
				catch (System.Exception ex)
				{
					logger.Error(ex, $"The agent resolution info is recognized as valid but was not parseable");
				}
			}
			if (decodedInfoMap != null)
			{
				ControllerInfo interimControllerInfo = null;
				try
				{
					interimControllerInfo = new ControllerInfo(decodedInfoMap.get("controllerHost"), decodedInfoMap.get("controllerPort"), decodedInfoMap.get("controllerSSLEnabled"));
				}
				catch (System.Exception ex)
				{
					logger.Error(ex, $"The agent resolution info did not contain correctly formatted controller info");
				}
				controllerInfo = interimControllerInfo;

				uniqueHostId = decodedInfoMap.get("uniqueHostId");
				if (uniqueHostId == null)
				{
					logger.Error($"The agent resolution info did not contain a correctly formatted unique host identifier");
				}

				AgentAccountInfo interimAccountInfo = null;
				try
				{
					// The two-argument AgentAccountInfo constructor throws NullReferenceException
					// when either entry is missing, so a missing name or key is caught here and
					// logged.
					interimAccountInfo = new AgentAccountInfo(decodedInfoMap.get("accountName"), decodedInfoMap.get("accountAccessKey"));
				}
				catch (System.Exception ex)
				{
					logger.Error(ex, $"The agent resolution info did not contain correctly formatted agent account info");
				}

				agentAccountInfo = interimAccountInfo;

				validAgentResolutionInfo = controllerInfo != null && uniqueHostId != null && agentAccountInfo != null;
			}
			else
			{
				this.controllerInfo = null;
				this.uniqueHostId = null;
				this.agentAccountInfo = null;
				validAgentResolutionInfo = false;
			}
		}

		public virtual bool isValidAgentResolutionInfo()
		{
			return validAgentResolutionInfo;
		}

		public virtual ControllerInfo getControllerHostInfo()
		{
			return controllerInfo;
		}

		public virtual string getUniqueHostIdentifier()
		{
			return uniqueHostId;
		}

		public virtual AgentAccountInfo getAgentAccountInfo()
		{
			return agentAccountInfo;
		}
	}

}
