/*
 * Wraps a CallChain with an application id, an interconnect type and a storage id that defaults to
 * -1. Equality and hashing use only the call chain and the application id, so instances with
 * different ids or types compare equal. copy builds such an equal instance that carries the type
 * but leaves the id at -1. Null checks on the call chain depend on the entry point: the setter and
 * the one- and four-argument constructors throw on null, while the two-argument constructor
 * accepts null and the default constructor leaves the field null.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.netviz.api.dto.metadata.types;

namespace com.alvirel.netviz.api.dto.metadata
{
	public class CallChainInterconnect : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private CallChain callChain;

		private long applicationId;

		private CallChainInterconnectType type;

		/// <summary>
		/// -1 marks an instance that has no id yet; every constructor except the four-argument one
		/// keeps this value.
		/// </summary>
		private long id = -1L;

		public virtual CallChainInterconnect copy()
		{
			// The copy shares the same CallChain reference rather than duplicating it, so changes
			// made through that chain's setters show in both instances. This constructor does not
			// check for null, so copying an instance whose chain is null succeeds.
			CallChainInterconnect callChainInterconnect = new CallChainInterconnect(this.getCallChain(), this.getApplicationId());
			callChainInterconnect.setType(this.getType());
			return callChainInterconnect;
		}

		public virtual long getId()
		{
			return id;
		}

		public virtual CallChain getCallChain()
		{
			return callChain;
		}

		public virtual long getApplicationId()
		{
			return applicationId;
		}

		public virtual CallChainInterconnectType getType()
		{
			return type;
		}

		public virtual void setId(long id)
		{
			this.id = id;
		}

		public virtual void setCallChain(CallChain callChain)
		{
			if (callChain == null)
			{
				throw new System.NullReferenceException("callChain");
			}
			this.callChain = callChain;
		}

		public virtual void setApplicationId(long applicationId)
		{
			this.applicationId = applicationId;
		}

		public virtual void setType(CallChainInterconnectType type)
		{
			this.type = type;
		}

		public override string ToString()
		{
			return "CallChainInterconnect(id=" + this.getId() + ", callChain=" + this.getCallChain()?.ToString() + ", applicationId=" + this.getApplicationId() + ", type=" + this.getType() + ")";
		}

		public CallChainInterconnect()
		{
		}

		public CallChainInterconnect(CallChain callChain)
		{
			if (callChain == null)
			{
				throw new System.NullReferenceException("callChain");
			}
			this.callChain = callChain;
		}

		public CallChainInterconnect(CallChain callChain, long applicationId)
		{
			// Unlike the other constructors that take a call chain, this one stores null without
			// complaint.
			this.callChain = callChain;
			this.applicationId = applicationId;
		}

		public CallChainInterconnect(long id, CallChain callChain, long applicationId, CallChainInterconnectType type)
		{
			if (callChain == null)
			{
				throw new System.NullReferenceException("callChain");
			}
			this.id = id;
			this.callChain = callChain;
			this.applicationId = applicationId;
			this.type = type;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is CallChainInterconnect))
			{
				return false;
			}
			CallChainInterconnect other = (CallChainInterconnect) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			object thisCallChain = this.getCallChain();
			object otherCallChain = other.getCallChain();
			// Type and id are left out of the comparison, which matches GetHashCode, so equal
			// instances always hash alike.
			if (thisCallChain == null ? otherCallChain != null : !thisCallChain.Equals(otherCallChain))
			{
				return false;
			}
			if (this.getApplicationId() != other.getApplicationId())
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is CallChainInterconnect;
		}

		public override int GetHashCode()
		{
			int PRIME = 59;
			int result = 1;
			object callChainValue = this.getCallChain();
			result = result * PRIME + (callChainValue == null ? 0 : callChainValue.GetHashCode());
			long applicationIdValue = this.getApplicationId();
			// Example: a null chain and application id 7 give (1 * 59 + 0) * 59 + 7 = 3488.
			return result * PRIME + (int)((long)((ulong)applicationIdValue >> 32) ^ applicationIdValue);
		}
	}

}
