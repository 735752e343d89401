/*
 * Builds the resolution info for a node: controller host and port, a freshly generated random
 * unique host id, and account credentials. encodeAgentResolutionInfo encodes these into one string
 * with MapEncoder. AgentResolutionDecoder reads that string back, and uses isValidEncoding to
 * recognize it before parsing.
 */
using System;
using AlviRel.Utils.Collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.uuid;

namespace com.alvirel.ee.agent.resolver
{

	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;

	/// <summary>
	/// Configuration object used to resolve a node to an alvirel controller/app/account
	/// </summary>
	internal class AgentResolutionEncoder
	{
		private readonly ControllerInfo controllerInfo;
		private readonly string uniqueHostId;
		private readonly AgentAccountInfo agentAccountInfo;

		public AgentResolutionEncoder(string controllerHost, int controllerPort, string accountName, string accountAccessKey)
		{
            // No SSL setting is supplied; it is passed as null.
            this.controllerInfo = new ControllerInfo(controllerHost, controllerPort, (ADBoolean)null);
			// A new id is drawn for each instance, so two encoders built for the same host and
			// account still produce different ids.
			this.uniqueHostId = UUIDUtils.getRandomUUID();
			// The enforcing constructor is used, so a null account name or key throws here.
			this.agentAccountInfo = new AgentAccountInfo(accountName, accountAccessKey);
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

		public virtual string encodeAgentResolutionInfo()
		{
			var map = new LinkedHashMap<string, string>();
			// The provider entry goes in first. isValidEncoding recognizes a string by checking
			// that it starts with the encoding of a map holding only this entry, and the decoder
			// rejects any string that fails that check.
			map.put("provider", "ralbevel");
			map.put("controllerHost", controllerInfo.getControllerHostName());
			map.put("controllerPort", Convert.ToString(controllerInfo.getControllerPort()));
			map.put("controllerSSLEnabled", Convert.ToString(controllerInfo.getSslEnabled()));
			map.put("uniqueHostId", uniqueHostId);
			map.put("accountName", agentAccountInfo.getAccountName());
			map.put("accountAccessKey", agentAccountInfo.getAccountAccessKey());
			return MapEncoder.mapToString(map);
		}

		/// <summary>
		/// Null or empty input gives false. Otherwise the prefix is rebuilt on each call and
		/// compared using StartsWith.
		/// </summary>
		public static bool isValidEncoding(string @string)
		{
			if (@string != null && @string.Length > 0)
			{
				ADHashMap<string, string> map = new ADHashMap<string, string>();
				map.put("provider", "ralbevel");
				string prefix = MapEncoder.mapToString(map);
				return @string.StartsWith(prefix);
			}
			return false;
		}
	}

}
