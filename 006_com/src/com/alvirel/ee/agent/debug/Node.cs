/*
 * Identifies an agent node by app, tier and node identity, copied from an AgentDebugEvent at
 * construction and changeable afterwards through setters. Node id, app name and node name are kept
 * in the _nodeInfo holder while app id, tier id and tier name are plain fields, yet Equals,
 * GetHashCode and ToString treat all six alike. Nodes that are equal also hash equally, so they
 * can serve as keys in hash-based collections.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.debug.events;

namespace com.alvirel.ee.agent.debug
{

	public class Node : DoNotObfuscate
	{
		private NodeInfo_CLRReadOnlyAccessor _nodeInfo = new NodeInfo_CLRReadOnlyAccessor();

		private string appId;
		private string tierId;
		private string tierName;

		/// <summary>
		/// The three values stored in _nodeInfo pass through "as string", so any value from the
		/// event that is not a string becomes null instead of throwing.
		/// </summary>
		public Node(AgentDebugEvent @event)
		{
			appId = @event.getAppId();
			_nodeInfo.nodeId = @event.getNodeId() as string;
			tierId = @event.getTierId();
			_nodeInfo.appName = @event.getAppName() as string;
			_nodeInfo.nodeName = @event.getNodeName() as string;
			tierName = @event.getTierName();
		}

		/// <summary>
		/// Compares the exact runtime type, so a subclass instance never equals a plain Node; each
		/// of the six values then matches when both sides are null or both hold equal strings.
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}

			if (o == null)
			{
				return false;
			}

			if (GetType() != o.GetType())
			{
				return false;
			}

			Node node = (Node)o;

			if (appId != null ? !appId.Equals(node.appId) : node.appId != null)
			{
				return false;
			}
			if (tierId != null ? !tierId.Equals(node.tierId) : node.tierId != null)
			{
				return false;
			}
			if (_nodeInfo.appName != null ? !_nodeInfo.appName.Equals(node._nodeInfo.appName) : node._nodeInfo.appName != null)
			{
				return false;
			}
			if (tierName != null ? !tierName.Equals(node.tierName) : node.tierName != null)
			{
				return false;
			}
			if (_nodeInfo.nodeId != null ? !_nodeInfo.nodeId.Equals(node._nodeInfo.nodeId) : node._nodeInfo.nodeId != null)
			{
				return false;
			}
			if (_nodeInfo.nodeName != null ? !_nodeInfo.nodeName.Equals(node._nodeInfo.nodeName) : node._nodeInfo.nodeName != null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Folds the six values with a multiplier of 31, using 0 for null; for example, with only
		/// appId set the result is appId's hash times 31 to the fifth power, wrapping on overflow
		/// in the default unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			int result = (appId != null ? appId.GetHashCode() : 0);
			result = 31 * result + (tierId != null ? tierId.GetHashCode() : 0);
			result = 31 * result + (_nodeInfo.nodeId != null ? _nodeInfo.nodeId.GetHashCode() : 0);
			result = 31 * result + (_nodeInfo.appName != null ? _nodeInfo.appName.GetHashCode() : 0);
			result = 31 * result + (tierName != null ? tierName.GetHashCode() : 0);
			result = 31 * result + (_nodeInfo.nodeName != null ? _nodeInfo.nodeName.GetHashCode() : 0);
			return result;
		}

		public override string ToString()
		{
			// A null value concatenates as empty text, so it shows as two adjacent single quotes.
			return "Node{" + "appId='" + appId + '\'' + ", tierId='" + tierId + '\'' + ", nodeId='" + _nodeInfo.nodeId + '\'' + ", appName='" + _nodeInfo.appName + '\'' + ", nodeName='" + _nodeInfo.nodeName + '\'' + ", tierName='" + tierName + '\'' + '}';
		}

		public virtual string getAppId()
		{
			return appId;
		}

		/// <summary>
		/// Like every setter here, this changes a value that Equals and GetHashCode read, so
		/// calling it while the node is a key in a hash-based collection leaves it filed under its
		/// old hash.
		/// </summary>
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
			return _nodeInfo.nodeId;
		}

		public virtual void setNodeId(string nodeId)
		{
			this._nodeInfo.nodeId = nodeId;
		}

		public virtual string getAppName()
		{
			return _nodeInfo.appName;
		}

		public virtual void setAppName(string appName)
		{
			this._nodeInfo.appName = appName;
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
			return _nodeInfo.nodeName;
		}

		public virtual void setNodeName(string nodeName)
		{
			this._nodeInfo.nodeName = nodeName;
		}
	}
}
