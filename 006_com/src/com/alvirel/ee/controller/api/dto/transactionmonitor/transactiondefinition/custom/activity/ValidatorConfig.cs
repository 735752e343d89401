/*
 * Pairs class conditions with method-data conditions, compared and hashed over both arrays. Equals
 * and GetHashCode cover the same two fields, which keeps equal configs hashing alike.
 */
using System;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{
	/// <summary>
	/// Conditions an invocation must pass before an activity point acts on it: class conditions
	/// and method-data conditions. Null lists pass.
	/// </summary>
	[Serializable]
	public class ValidatorConfig : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private ClassMatchCondition[] classMatchConditions;
		private MethodInvocationDataMatchCondition[] dataMatchConditions;

		public virtual ClassMatchCondition[] getClassMatchConditions()
		{
			return classMatchConditions;
		}

		public virtual void setClassMatchConditions(ClassMatchCondition[] classMatchConditions)
		{
			this.classMatchConditions = classMatchConditions;
		}

		public virtual MethodInvocationDataMatchCondition[] getDataMatchConditions()
		{
			return dataMatchConditions;
		}

		public virtual void setDataMatchConditions(MethodInvocationDataMatchCondition[] dataMatchConditions)
		{
			this.dataMatchConditions = dataMatchConditions;
		}

		public override int GetHashCode()
		{
			// Each array is hashed on its own and the two results are combined, so a field added
			// to Equals must also be added here.
			return HashCodeUtil.calculateHashCode2(HashCodeUtil.calculateHashCodeForArray(classMatchConditions), HashCodeUtil.calculateHashCodeForArray(dataMatchConditions));
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			var rhs = o as ValidatorConfig;
			// The as-cast also accepts a subclass instance. A null or foreign argument gives null,
			// so the result is false.
			return rhs != null && EqualsUtil.safeCompareArrays(classMatchConditions, rhs.classMatchConditions) && EqualsUtil.safeCompareArrays(dataMatchConditions, rhs.dataMatchConditions);
		}

		public override string ToString()
		{
			// A null array prints "null", and a null element inside an array prints as empty.
			return "ValidatorConfig{classMatchConditions=" + (classMatchConditions == null ? "null" : string.Join<ClassMatchCondition>(", ", classMatchConditions)) + ", dataMatchConditions=" + (dataMatchConditions == null ? "null" : string.Join<MethodInvocationDataMatchCondition>(", ", dataMatchConditions)) + "}";
		}
	}
}
