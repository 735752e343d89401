/*
 * Base for exit components, holding a backend id with its cached string form, an optional scope
 * and a component id string, and defining value equality and hashing over all four fields.
 */
using com.alvirel.ee.agent.util.javalang;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public abstract class AExitComponent
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		private ExitComponentScope? exitComponentScope;
		protected internal string componentIdString;
		protected internal ADLong backendId;
		protected internal string backendIdString;

		public abstract bool isComponentIsAForeignAppId();

		protected internal AExitComponent()
		{
		}

		protected internal AExitComponent(ADLong backendId, ExitComponentScope? exitComponentScope)
		{
			this.backendId = backendId;
			// String form computed once here; the parameterless constructor leaves it and
			// backendId unset.
			backendIdString = Convert.ToString(backendId);
			this.exitComponentScope = exitComponentScope;
		}

		/// <summary>
		/// Returns the same field as getComponentIdString.
		/// </summary>
		public virtual string getComponentId()
		{
			return componentIdString;
		}

		public virtual string getComponentIdString()
		{
			return componentIdString;
		}

		public virtual void setComponentId(string componentId)
		{
			componentIdString = Convert.ToString(componentId);
		}

		public virtual ADLong getBackendId()
		{
			return backendId;
		}

		public virtual string getBackendIdString()
		{
			return backendIdString;
		}

		public virtual ExitComponentScope? getExitComponentScope()
		{
			return exitComponentScope;
		}

		public override string ToString()
		{
			return "AExitComponent{exitComponentScope=" + exitComponentScope + ", componentIdString='" + componentIdString + '\'' + ", backendId=" + backendId + ", backendIdString='" + backendIdString + '\'' + '}';
		}

		public override bool Equals(object o)
		{
			if(this == o)
			{
				return true;
			}
			if(!(o is AExitComponent))
			{
				return false;
			}

			AExitComponent that = (AExitComponent)o;

			// Nullable enum comparison, so two components with no scope compare equal on this
			// field.
			if(exitComponentScope != that.exitComponentScope)
			{
				return false;
			}
			if(!(componentIdString != null ? componentIdString.Equals(that.componentIdString) : that.componentIdString == null))
			{
				return false;
			}
			if(!(backendId).Equals(that.backendId))
			{
				return false;
			}
			return backendIdString.Equals(that.backendIdString);
		}

		public override int GetHashCode()
		{
			// Combines the same four fields as Equals with multiplier 31, so equal components hash
			// equally; field hashes a, b, c, d give ((a*31+b)*31+c)*31+d with int wraparound.
			int result = (exitComponentScope != null ? exitComponentScope.GetHashCode() : 0);
			result = 31 * result + (componentIdString != null ? componentIdString.GetHashCode() : 0);
			result = 31 * result + (backendId).GetHashCode();
			result = 31 * result + (backendIdString.GetHashCode());
			return result;
		}
	}
}
