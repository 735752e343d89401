/*
 * Holds the application, tier and node identity of the source of an agent debug event, copied from
 * that event when the object is built. Two instances are equal when all six id and name strings
 * match, and the hash code uses the same six fields, so a Node can be used as a key in hash-based
 * collections.
 */
namespace com.alvirel.ee.agent.debug
{
	using AgentDebugEvent = com.alvirel.ee.agent.debug.events.AgentDebugEvent;
	using DoNotObfuscate = com.alvirel.ee.agent.appagent.kernel.spi.DoNotObfuscate;

	/// <summary>
	/// Represents information of the node from which the event/message is received.
	/// </summary>
	public class Node : DoNotObfuscate
	{
		/// <summary>
		/// Any of the six ids and names may be null; Equals and GetHashCode treat a null field as
		/// matching only another null.
		/// </summary>
		private string appId;
		private string tierId;
		private string nodeId;

		private string appName;
		private string tierName;
		private string nodeName;

		/// <summary>
		/// Copies all six values once from the event; after that they change only through the
		/// setters below.
		/// </summary>
		public Node(AgentDebugEvent @event)
		{
			this.appId = @event.getAppId();
			this.nodeId = @event.getNodeId();
			this.tierId = @event.getTierId();
			this.appName = @event.getAppName();
			this.nodeName = @event.getNodeName();
			this.tierName = @event.getTierName();
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Compares exact runtime types, so a subclass instance never equals a plain Node even
			// when every field matches.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			Node node = (Node) o;

			// Each field pair is equal when both are null or when both strings compare equal by
			// value; the first mismatch returns false.
			if (appId != null?!appId.Equals(node.appId):node.appId != null)
			{
				return false;
			}
			if (appName != null?!appName.Equals(node.appName):node.appName != null)
			{
				return false;
			}
			if (nodeId != null?!nodeId.Equals(node.nodeId):node.nodeId != null)
			{
				return false;
			}
			if (nodeName != null?!nodeName.Equals(node.nodeName):node.nodeName != null)
			{
				return false;
			}
			if (tierId != null?!tierId.Equals(node.tierId):node.tierId != null)
			{
				return false;
			}
			if (tierName != null?!tierName.Equals(node.tierName):node.tierName != null)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Combines the six field hashes with multiplier 31, counting null as 0. For example,
			// if only appId is set and its hash is 5, the result is 5 * 31^5 = 143,145,755. The
			// fields used here must match those in Equals, and because the setters change them, a
			// Node changed while stored in a hash set or used as a dictionary key is left in the
			// wrong bucket.
			int result = appId != null?appId.GetHashCode():0;
			result = 31 * result + (tierId != null?tierId.GetHashCode():0);
			result = 31 * result + (nodeId != null?nodeId.GetHashCode():0);
			result = 31 * result + (appName != null?appName.GetHashCode():0);
			result = 31 * result + (tierName != null?tierName.GetHashCode():0);
			result = 31 * result + (nodeName != null?nodeName.GetHashCode():0);
			return result;
		}

		public override string ToString()
		{
			// Prints name[id] for node, tier, then app, for example n1[7]/ t1[3]/ a1[1]; a null
			// field prints as empty text.
			return nodeName + "[" + nodeId + "]/ " + tierName + "[" + tierId + "]/ " + appName + "[" + appId + "]";
		}

		public virtual string getAppId()
		{
			return appId;
		}

		public virtual void setAppId(string appId)
		{
			this.appId = appId;
		}

		public virtual string getTierId()
		{
			return tierId;
		}

		public virtual void setTierId(string tierId)
		{
			this.tierId = tierId;
		}

		public virtual string getNodeId()
		{
			return nodeId;
		}

		public virtual void setNodeId(string nodeId)
		{
			this.nodeId = nodeId;
		}

		public virtual string getAppName()
		{
			return appName;
		}

		public virtual void setAppName(string appName)
		{
			this.appName = appName;
		}

		public virtual string getTierName()
		{
			return tierName;
		}

		public virtual void setTierName(string tierName)
		{
			this.tierName = tierName;
		}

		public virtual string getNodeName()
		{
			return nodeName;
		}

		public virtual void setNodeName(string nodeName)
		{
			this.nodeName = nodeName;
		}
	}

}
