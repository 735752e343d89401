/*
 * Represents one stack frame by class name, method name and an optional call type, and gives it
 * value equality. The constructor reads the class and method names from the wrapped trace element.
 * The call type starts without a value and changes only through setCallType. Equals and
 * GetHashCode cover the same three fields with null-aware checks, so equal frames hash alike, and
 * ToString renders the fields as text ending in a closing brace.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class StackElement
	{
		private string methodName;
		
		private CustomJDBCBackend.g frameInfo = new CustomJDBCBackend.g();
		
		public StackElement(AlviRel.Utils.Wrappers.bm traceElement)
		{
			// The as-cast gives null when the element yields something that is not a string, so
			// the class name may be null.
			this.frameInfo.aso = traceElement.mc() as string;
			this.methodName = traceElement.mv();
		}
		
		public virtual Nullable<CallType> getCallType()
		{
			return this.frameInfo.n;
		}
		
		public virtual string getClassName()
		{
			return this.frameInfo.aso;
		}
		
		public virtual string getMethodName()
		{
			return this.methodName;
		}
		
		public virtual void  setCallType(Nullable<CallType> callType)
		{
			this.frameInfo.n = callType;
		}
		
		public override bool Equals(object o)
		{
			if ((object) this == o)
			{
				return true;
			}
			
			if (o == null)
			{
				return false;
			}
			
			if ((object) this.GetType() != (object) o.GetType())
			{
				return false;
			}
			
			StackElement other = (StackElement) o;
			Nullable<CallType> callType = this.frameInfo.n;
			Nullable<CallType> othercallType = other.frameInfo.n;
			// Both the value and its presence must match: without the HasValue test, a missing
			// call type would equal the enum's default value, because GetValueOrDefault returns
			// that default for null.
			if (callType.GetValueOrDefault() != othercallType.GetValueOrDefault() || callType.HasValue != othercallType.HasValue)
			{
				return false;
			}
			
			bool classNameDiffers;
			if (this.frameInfo.aso != null)
			{
				// String.Equals here is ordinal and case-sensitive, and a null name on the other
				// side makes it false.
				classNameDiffers = !this.frameInfo.aso.Equals(other.frameInfo.aso);
			}
			else
			{
				classNameDiffers = other.frameInfo.aso != null;
			}
			
			if (classNameDiffers)
			{
				return false;
			}
			
			bool methodNameDiffers;
			if (this.methodName != null)
			{
				methodNameDiffers = !this.methodName.Equals(other.methodName);
			}
			else
			{
				methodNameDiffers = other.methodName != null;
			}
			
			if (methodNameDiffers)
			{
				return false;
			}
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result;
			
			if (this.frameInfo.n.HasValue)
			{
				// An unset call type contributes 0; each later field is then folded in as 31 *
				// result + hash, with null fields adding 0.
				result = this.frameInfo.n.GetHashCode();
			}
			else
			{
				result = 0;
			}
			
			result = 31 * result + (this.frameInfo.aso != null?this.frameInfo.aso.GetHashCode():0);
			result = 31 * result + (this.methodName != null?this.methodName.GetHashCode():0);
			return result;
		}
		
		public override string ToString()
		{
			object[] args;
			
			args = new object[]{yi.l(null, 1289246888, '\u0010', 3), this.frameInfo.n, CustomExitPointDefinition.k(11L, 3, 543356352), this.frameInfo.aso, '\'', CustomExitPointDefinition.k(7L, 8, 543356379), this.methodName, '\'', '}'};
			return String.Concat(args);
		}
		/// <summary>
		/// Auto layout lets the runtime arrange the key and value fields in any order in memory.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		internal struct Entry
		{
			internal com.alvirel.ee.util.spi.cg key;
			internal object value;
		}
	}
}
