/*
 * Holds one URL observation with its node, BT and rule ids and a timestamp. The session and
 * operation ids are marked NonSerialized, so they are excluded from serialization and must be set
 * again on the receiving side. ToString omits ruleId and the session id.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    using Serializable = AlviRel.Utils.Wrappers.Serializable;

    public class TransientBTURLDataItem : ITransientOperationResult, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		private string url;
		private long nodeId;
		private long btId;
		/// <summary>
		/// Has a getter and setter but is not included in ToString output.
		/// </summary>
		private long ruleId;
		private long timestamp;

		/// <summary>
		/// Both ids are excluded from serialization, so a deserialized item does not carry them.
		/// </summary>
		[NonSerialized]
		private string transientSessionOpId;
		[NonSerialized]
		private string transientSessionId;
		public TransientBTURLDataItem()
		{
		}


		public virtual string getTransientSessionOpId()
		{
			return transientSessionOpId;
		}

		public virtual void setTransientSessionOpId(string transientSessionOpId)
		{
			this.transientSessionOpId = transientSessionOpId;
		}

		public virtual string getTransientSessionId()
		{
			return transientSessionId;
		}

		public virtual void setTransientSessionId(string transientSessionId)
		{
			this.transientSessionId = transientSessionId;
		}

		public virtual string getUrl()
		{
			return url;
		}

		public virtual void setUrl(string url)
		{
			this.url = url;
		}

		public virtual long getNodeId()
		{
			return nodeId;
		}

		public virtual void setNodeId(long nodeId)
		{
			this.nodeId = nodeId;
		}

		public virtual long getBtId()
		{
			return btId;
		}

		public virtual void setBtId(long btId)
		{
			this.btId = btId;
		}

		public virtual long getRuleId()
		{
			return ruleId;
		}

		public virtual void setRuleId(long ruleId)
		{
			this.ruleId = ruleId;
		}

		public virtual long getTimestamp()
		{
			return timestamp;
		}

		public virtual void setTimestamp(long timestamp)
		{
			this.timestamp = timestamp;
		}

		public override string ToString()
		{
			// Null strings show up as empty text between the quotes, because C# concatenation
			// treats null as empty.
			return "TransientBTURLDataItem{" + "url='" + url + '\'' + ", nodeId=" + nodeId + ", btId=" + btId + ", timestamp=" + timestamp + ", transientSessionOpId='" + transientSessionOpId + '\'' + '}';
		}
	}
}
