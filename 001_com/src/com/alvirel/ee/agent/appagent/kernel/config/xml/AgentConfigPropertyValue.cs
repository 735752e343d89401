using System;
using AlviRel.Log;
namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	/// <summary>
	/// Represents each individual binding of a property name to {value, origin}
	/// </summary>
	public class AgentConfigPropertyValue
	{
		/// <summary>
		/// What are we storing as each "key" in agent-config.xml
		/// </summary>
		private string value;

		/// <summary>
		/// source of the value, if happens to be not null
		/// apparently, this is the type of XML tag in config file that has property defined.
		/// </summary>
		private AgentConfigOrigin? origin;

		/// <summary>
		/// Mergeable or not
		/// default false (immutable)
		/// </summary>
		private bool mutable;

		/// <summary>
		/// Local agent setting
		/// </summary>
		/// <param name="value"> - value of the property </param>
		/// <param name="origin"> - property type </param>
		/// <param name="mutable"> - can be overwritten? </param>
		public AgentConfigPropertyValue(string value, AgentConfigOrigin? origin, bool mutable)
		{
			this.value = value;
			this.origin = origin;
			this.mutable = mutable;
		}

		/// <summary>
		/// Remote agent setting by default
		/// </summary>
		/// <param name="value"> </param>
		/// <param name="origin"> </param>
		public AgentConfigPropertyValue(string value, AgentConfigOrigin? origin)
		{
			this.value = value;
			// Remote settings default to mutable so later merges may replace them.
			this.origin = origin;
			mutable = true;
		}

		public virtual string getValue()
		{
			return value;
		}

		public virtual void setValue(string value)
		{
			this.value = value;
		}

		public virtual AgentConfigOrigin? getOrigin()
		{
			return origin;
		}

		public virtual void setOrigin(AgentConfigOrigin? origin) 
		{
			this.origin = origin;
		}

		public virtual bool isMutable()
		{
			return mutable;
		}

		public virtual void setMutable(bool mutable)
		{
			this.mutable = mutable;
		}

		/// <summary>
		/// Value and origin are always overwritten, but mutability can only go from true to false;
		/// once immutable, a property stays immutable through later updates.
		/// </summary>
		public virtual void update(AgentConfigPropertyValue property)
		{
			value = property.value;
			origin = property.origin;
			if (mutable)
			{
				mutable = property.mutable;
			}
		}

		public override string ToString()
		{
			return "AgentConfigPropertyValue{" + "value='" + value + '\'' + ", origin=" + origin + ", mutable=" + mutable + '}';
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			AgentConfigPropertyValue that = (AgentConfigPropertyValue) o;

			if (mutable != that.mutable)
			{
				return false;
			}
			if (value != null ? !value.Equals(that.value) : that.value != null)
			{
				return false;
			}
			// Compares nullable origins by HasValue as well as value, so a null origin never
			// equals one that holds the enum default.
			return origin.GetValueOrDefault() == that.origin.GetValueOrDefault() && origin.HasValue == that.origin.HasValue;
		}

		public override int GetHashCode()
		{
			int result = value != null ? value.GetHashCode() : 0;
			// Uses the usual 31-multiplier fold over value, origin and mutable, matching the
			// fields Equals compares so equal objects hash alike.
			result = 31 * result + (origin.HasValue ? origin.GetHashCode() : 0);
			result = 31 * result + (mutable ? 1 : 0);
			return result;
		}
	}

}
