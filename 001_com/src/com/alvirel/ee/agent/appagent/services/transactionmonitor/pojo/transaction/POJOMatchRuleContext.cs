/*
 * Wraps one custom match-point definition together with two flags, serviceEndPoint and
 * transientBT, and supplies the base rule context's hash and equality over all three. Two contexts
 * are equal when both flags match and the definitions are either both null or Equals each other.
 */
using System;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.transaction
{
	public class POJOMatchRuleContext : ATransformationRuleContext
	{
		/// <summary>
		/// Starts at 17 and, for each non-null argument, multiplies by 37 and adds its hash; nulls
		/// add nothing. For example, transientBT true, serviceEndPoint false and a null definition
		/// give 17 → 37*17+1 = 630 → 37*630+0 = 23310.
		/// </summary>
		private int computeHash(params object[] args)
		{
			int hashCode = 17;
			foreach (object arg in args)
			{
				if (arg != null)
				{
					hashCode = 37 * hashCode + arg.GetHashCode();
				}
			}
			return hashCode;
		}

		protected internal override int _hashCode()
		{
			return computeHash(transientBT, serviceEndPoint, customDef);
		}

		protected internal override bool _equals(ATransformationRuleContext o)
		{
			// The cast expects o to be a POJOMatchRuleContext; any other subtype throws
			// InvalidCastException here.
			POJOMatchRuleContext other = (POJOMatchRuleContext) o;
			CustomMatchPointDefinition thatCustomDef = other.getTransaction();
			
			if (this.transientBT != other.transientBT || this.serviceEndPoint != other.serviceEndPoint)
			{
				return false;
			}
			if (customDef != null)
			{
				return customDef.Equals(thatCustomDef);
			}
			else
			{
				return thatCustomDef == null;
			}
		}

		private CustomMatchPointDefinition customDef;
		private bool serviceEndPoint;
		private bool transientBT;

		public POJOMatchRuleContext(CustomMatchPointDefinition pojoMatchRule)
		{
			customDef = pojoMatchRule;
		}

		public virtual bool isServiceEndPoint()
		{
			return serviceEndPoint;
		}

		public virtual void setServiceEndPoint(bool serviceEndPoint)
		{
			this.serviceEndPoint = serviceEndPoint;
		}

		public virtual CustomMatchPointDefinition getTransaction()
		{
			return customDef;
		}

		public virtual bool isTransientBT()
		{
			return transientBT;
		}
		
		public virtual void setTransientBT(bool transientBT)
		{
			this.transientBT = transientBT;
		}
	}
}
