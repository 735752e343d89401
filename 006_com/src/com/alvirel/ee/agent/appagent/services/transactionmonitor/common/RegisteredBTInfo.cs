/*
 * Pairs a numeric id with a caller chain of ComponentLink entries and gives the pair value
 * equality. Equals and GetHashCode use the same two fields, so equal instances get equal hashes. A
 * null chain matches only another null chain and adds 0 to the hash.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class RegisteredBTInfo
	{
		internal long btId;
		
		internal IList<ComponentLink> callerChain;
		
		public RegisteredBTInfo(long btId, IList<ComponentLink> callerChain)
		{
			this.btId = btId;
			this.callerChain = callerChain;
		}
		
		public  override bool Equals(object o)
		{
			if ((object) this == o)
			{
				return true;
			}
			
			if (o == null)
			{
				return false;
			}
			
			// Requires the exact same runtime type, so a subclass instance never equals a base
			// instance even when its fields match.
			if ((object) this.GetType() != (object) o.GetType())
			{
				return false;
			}
			
			RegisteredBTInfo other = (RegisteredBTInfo) o;
			if (this.btId != other.btId)
			{
				return false;
			}
			
			bool chainDiffers;
			if (this.callerChain != null)
			{
				// A non-null chain is handed to the collection helper together with the other
				// chain, and a false result marks the chains as different.
				chainDiffers = !com.alvirel.ee.util.collections.vd.i <ComponentLink> (this.callerChain, other.callerChain);
			}
			else
			{
				chainDiffers = other.callerChain != null;
			}
			
			if (chainDiffers)
			{
				return false;
			}
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result;
			
			// Folds the 64-bit id into an int by XORing it with itself shifted right by 32, so the
			// high bits also count; e.g. id 0x100000002 gives 1 ^ 2 = 3 after truncation.
			result = (int) (this.btId ^ (SupportClass.URShift(this.btId, 32)));
			result = 31 * result + (this.callerChain != null?com.alvirel.ee.util.collections.vx.xc <ComponentLink> (this.callerChain):0);
			return result;
		}
		/// <summary>
		/// Only holds configuration fields; the empty constructor leaves every reference null,
		/// instrumentationLevel without a value and both flags false.
		/// </summary>
		internal sealed class ConfigurationSnapshot
		{
			internal com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.SLA sla;
			internal com.alvirel.ee.controller.api.dto.CallGraphConfiguration callGraphConfiguration;
			internal com.alvirel.ee.controller.api.dto.CallGraphConfiguration secondCallGraphConfiguration;
			internal com.alvirel.ee.controller.api.dto.CallGraphConfiguration thirdCallGraphConfiguration;
			internal com.alvirel.ee.controller.api.dto.ErrorConfiguration errorConfiguration;
			internal com.alvirel.ee.controller.api.dto.NodeJsErrorConfiguration nodeJsErrorConfiguration;
			internal Nullable<com.alvirel.ee.controller.api.constants.InstrumentationLevel> instrumentationLevel;
			internal com.alvirel.ee.controller.api.dto.EUMConfiguration eumConfiguration;
			internal com.alvirel.ee.controller.api.dto.NameValuePair[] properties;
			internal bool primaryFlag;
			internal bool secondaryFlag;
			internal ConfigurationSnapshot()
			{
			}
		}
	}
}
