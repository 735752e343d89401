/*
 * Holds the outcome of evaluating one condition: which condition and metric it concerned, the
 * operator and threshold, the observed, baseline and standard-deviation values, the unit type, and
 * the trigger settings. Display labels for the unit type and operator are derived on demand
 * through helper classes, and the operator label depends on the unit type. The observed value
 * passes through a DoubleUtils helper as it is stored. Equals and GetHashCode cover only part of
 * the state: condition name and id, operator, value function, aggregation scope and the trigger
 * count are ignored, so two results differing only in those compare equal.
 */
using System;
using System.Text;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.io;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.math;
using com.alvirel.ee.util.reflect;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.util;
using System.Linq;

namespace com.alvirel.ee.controller.api.dto
{
	internal class TriggeredCondition : APersistentObject
	{
		private const long serialVersionUID = 1L;
		private string conditionName;
		private long conditionId;
		/// <summary>
		/// Nullable, so an unset operator reaches the display-name helpers as null.
		/// </summary>
		private ConditionOperator? @operator;
		private ConditionValueFunction valueFunction;
		private double thresholdValue;
		private double observedValue;
		private double baselineValue;
		private double stddevValue;
		private string baselineDisplayName;
		private long baselineId;
		private bool useDefaultBaseline;
		/// <summary>
		/// Nullable; it selects which operator label form getOperatorDisplayName returns, and a
		/// null value makes that method return null.
		/// </summary>
		private ConditionUnitType? valueUnitType;
		private IEntityDefinition aggregationScope;
		private string triggeredMetricDisplayName;
		private long triggeredMetricId;
		private string metricNameIdentifier;
		private bool triggersEnabled;
		private int triggers;
		private int minimumTriggers;
		private string conditionShortName;
		/// <summary>
		/// Starts as true rather than the bool default, so instances compare and hash with this
		/// flag set until setUseMetricId(false) is called.
		/// </summary>
		private bool useMetricId = true;

		public virtual string getBaselineDisplayName()
		{
			return baselineDisplayName;
		}

		public virtual void setBaselineDisplayName(string baselineDisplayName)
		{
			this.baselineDisplayName = baselineDisplayName;
		}

		public virtual long getBaselineId()
		{
			return baselineId;
		}

		public virtual void setBaselineId(long baselineId)
		{
			this.baselineId = baselineId;
		}

		public virtual bool isUseDefaultBaseline()
		{
			return useDefaultBaseline;
		}

		public virtual void setUseDefaultBaseline(bool useDefaultBaseline)
		{
			this.useDefaultBaseline = useDefaultBaseline;
		}

		public virtual ConditionUnitType? getValueUnitType()
		{
			return valueUnitType;
		}

		public virtual void setValueUnitType(ConditionUnitType? valueUnitType)
		{
			this.valueUnitType = valueUnitType;
		}

		public virtual string getValueUnitTypeDisplayName()
		{
			// Passes the possibly null unit type straight to the helper, so what an unset unit
			// type displays as is decided there.
			return ConditionUnitTypeHelper.getDisplayName(valueUnitType);
		}

		public virtual ConditionOperator? getOperator()
		{
			return @operator;
		}

		public virtual void setOperator(ConditionOperator? @operator)
		{
			this.@operator = @operator;
		}

		/// <summary>
		/// The operator label depends on the unit type: NOT_ASSIGNED and absolute units use the plain
		/// operator name, while baseline units use the baseline form. A null unit type, or any other
		/// value, returns null.
		/// </summary>
		public virtual string getOperatorDisplayName()
		{
			switch (valueUnitType)
			{
				case ConditionUnitType.NOT_ASSIGNED:
				case ConditionUnitType.ABSOLUTE:
					return ConditionOperatorHelper.getDisplayName(@operator);
				case ConditionUnitType.BASELINE_STANDARD_DEVIATION:
				case ConditionUnitType.BASELINE_PERCENTAGE:
					return ConditionOperatorHelper.getDisplayNameForBaseline(@operator);
			}
			return null;
		}

		public virtual ConditionValueFunction getValueFunction()
		{
			return valueFunction;
		}

		public virtual void setValueFunction(ConditionValueFunction valueFunction)
		{
			this.valueFunction = valueFunction;
		}

		public virtual double getThresholdValue()
		{
			return thresholdValue;
		}

		public virtual void setThresholdValue(double thresholdValue)
		{
			this.thresholdValue = thresholdValue;
		}

		public virtual double getObservedValue()
		{
			return observedValue;
		}

		public virtual void setObservedValue(double observedValue)
		{
			// Stores what DoubleUtils.roundToOneDigitAfterDecimalPoint returns rather than the raw
			// argument, so the getter, Equals, GetHashCode and ToString all see that processed
			// value.
			this.observedValue = DoubleUtils.roundToOneDigitAfterDecimalPoint(observedValue);
		}

		public virtual double getBaselineValue()
		{
			return baselineValue;
		}

		public virtual void setBaselineValue(double baselineValue)
		{
			this.baselineValue = baselineValue;
		}

		public virtual double getStddevValue()
		{
			return stddevValue;
		}

		public virtual void setStddevValue(double stddevValue)
		{
			this.stddevValue = stddevValue;
		}

		public virtual void setAggregationScope(IEntityDefinition aggregationScope)
		{
			this.aggregationScope = aggregationScope;
		}

		public virtual IEntityDefinition getAggregationScope()
		{
			return aggregationScope;
		}

		public virtual long getConditionId()
		{
			return conditionId;
		}

		public virtual void setConditionId(long conditionId)
		{
			this.conditionId = conditionId;
		}

		public virtual string getConditionName()
		{
			return conditionName;
		}

		public virtual void setConditionName(string conditionName)
		{
			this.conditionName = conditionName;
		}

		/// <summary>
		/// Gets the displayName for the metric value based on which the triggered condition was evaluated
		/// </summary>
		public virtual string getTriggeredMetricDisplayName()
		{
			return triggeredMetricDisplayName;
		}
		/// <summary>
		/// Sets the displayName for the metric value based on which the triggered condition was evaluated
		/// </summary>
		public virtual void setTriggeredMetricDisplayName(string metricDisplayName)
		{
			triggeredMetricDisplayName = metricDisplayName;
		}
		public virtual long getTriggeredMetricId()
		{
			return triggeredMetricId;
		}

		public virtual void setTriggeredMetricId(long triggeredMetricId)
		{
			this.triggeredMetricId = triggeredMetricId;
		}

		public virtual bool isTriggersEnabled()
		{
			return triggersEnabled;
		}

		public virtual void setTriggersEnabled(bool triggersEnabled)
		{
			this.triggersEnabled = triggersEnabled;
		}

		public virtual int getTriggers()
		{
			return triggers;
		}

		public virtual void setTriggers(int triggers)
		{
			this.triggers = triggers;
		}

		public virtual int getMinimumTriggers()
		{
			return minimumTriggers;
		}

		public virtual void setMinimumTriggers(int minimumTriggers)
		{
			this.minimumTriggers = minimumTriggers;
		}

		public virtual string getConditionShortName()
		{
			return conditionShortName;
		}

		public virtual void setConditionShortName(string conditionShortName)
		{
			this.conditionShortName = conditionShortName;
		}

		public virtual bool isUseMetricId()
		{
			return useMetricId;
		}

		public virtual void setUseMetricId(bool useMetricId)
		{
			this.useMetricId = useMetricId;
		}

		public virtual string getMetricNameIdentifier()
		{
			return metricNameIdentifier;
		}

		public virtual void setMetricNameIdentifier(string metricNameIdentifier)
		{
			this.metricNameIdentifier = metricNameIdentifier;
		}

		/// <summary>
		/// Compares the fields that describe the evaluated values and metric; doubles are compared
		/// with ==, so they must match exactly and a NaN field never matches, though the reference
		/// check above still makes an instance equal to itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (!(obj is TriggeredCondition))
			{
				return false;
			}

			TriggeredCondition that = (TriggeredCondition) obj;

			// String fields are null-safe: two nulls match, one null does not. The nullable unit
			// type uses lifted ==, so null equals only null. triggeredMetricId is compared here
			// but left out of GetHashCode, which still keeps equal objects hashing alike.
			if ((getConditionShortName() == null ? that.getConditionShortName() == null : getConditionShortName().Equals(that.getConditionShortName())) && ((getTriggeredMetricDisplayName() == null ? that.getTriggeredMetricDisplayName() == null : getTriggeredMetricDisplayName().Equals(that.getTriggeredMetricDisplayName()))) && getObservedValue() == that.getObservedValue() && getBaselineValue() == that.getBaselineValue() && isUseDefaultBaseline() == that.isUseDefaultBaseline() && isTriggersEnabled() == that.isTriggersEnabled() && getMinimumTriggers() == that.getMinimumTriggers() && getValueUnitType() == that.getValueUnitType() && ((getBaselineDisplayName() == null ? that.getBaselineDisplayName() == null : getBaselineDisplayName().Equals(that.getBaselineDisplayName()))) && getTriggeredMetricId() == that.getTriggeredMetricId() && getBaselineId() == that.getBaselineId() && getStddevValue() == that.getStddevValue() && getThresholdValue() == that.getThresholdValue() && this.isUseMetricId() == that.isUseMetricId() && (getMetricNameIdentifier() != null ? getMetricNameIdentifier().Equals(that.getMetricNameIdentifier()) : that.getMetricNameIdentifier() == null))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Each later field is folded in as 31 times the running result plus that field's
			// contribution, with null references contributing 0.
			int result = conditionShortName != null ? conditionShortName.GetHashCode() : 0;
			result = 31 * result + (triggeredMetricDisplayName != null ? triggeredMetricDisplayName.GetHashCode() : 0);
			// Adding a double makes the sum a double, and the cast drops the fraction; for example
			// result 2 and observedValue 12.7 give 62 + 12.7 = 74.7, stored as 74, so values
			// differing only in the fraction can hash alike.
			result = (int)(31 * result + observedValue);
			result = (int)(31 * result + baselineValue);
			result = 31 * result + (useDefaultBaseline ? 1 : 0);
			result = 31 * result + (triggersEnabled ? 1 : 0);
			result = 31 * result + minimumTriggers;
			result = 31 * result + (valueUnitType != null ? valueUnitType.GetHashCode() : 0);
			result = 31 * result + (baselineDisplayName != null ? baselineDisplayName.GetHashCode() : 0);
			// baselineId is a long, so the sum is computed in 64 bits and the cast keeps the low
			// 32 bits; for example result 1 and baselineId 5 give 36.
			result = (int)(31 * result + baselineId);
			result = (int)(31 * result + stddevValue);
			result = (int)(31 * result + thresholdValue);
			result = 31 * result + (useMetricId ? 1 : 0);
			result = 31 * result + (metricNameIdentifier != null ? metricNameIdentifier.GetHashCode() : 0);
			return result;
		}

		/// <summary>
		/// Lists identity, operator, value, baseline and unit data; the trigger settings, the
		/// triggered metric's display name and id, and the condition short name are not included.
		/// The last two entries repeat useMetricId and metricNameIdentifier under other labels.
		/// </summary>
		public override string ToString()
		{
			StringBuilder output = new StringBuilder("TriggeredCondition{");
			output.Append("conditionName='").Append(conditionName).Append('\'');
			output.Append(", conditionId=").Append(conditionId);
			// A null nullable enum boxes to null, and StringBuilder appends nothing for it, so an
			// unset operator leaves the label empty.
			output.Append(", operator=").Append(@operator);
			output.Append(", valueFunction=").Append(valueFunction);
			output.Append(", thresholdValue=").Append(thresholdValue);
			output.Append(", observedValue=").Append(observedValue);
			output.Append(", baselineValue=").Append(baselineValue);
			output.Append(", stddevValue=").Append(stddevValue);
			output.Append(", baselineDisplayName='").Append(baselineDisplayName).Append('\'');
			output.Append(", baselineId=").Append(baselineId);
			output.Append(", useDefaultBaseline=").Append(useDefaultBaseline);
			output.Append(", valueUnitType=").Append(valueUnitType);
			output.Append(", aggregationScope=").Append(aggregationScope);
			output.Append(", useMetricId=").Append(useMetricId);
			output.Append(", metricNameIdentifier='").Append(metricNameIdentifier).Append('\'');
			output.Append(", isK8sCondition=").Append(this.useMetricId);
			output.Append(", k8sMetricName='").Append(this.metricNameIdentifier).Append('\'');
			output.Append('}');
			return output.ToString();
		}

		/// <summary>
		/// Shared zero-length array; it has no elements to change, so one instance can be returned
		/// wherever an empty result is needed.
		/// </summary>
		public static readonly TriggeredCondition[] EMPTY_TRIGGERED_CONDITION = new TriggeredCondition[0];
	}
}
