/*
 * Holds a warning and a critical limit, each with its own enabled flag, and checks that the two
 * are ordered. The nullable constructor and setWarning/setCritical turn a null into a disabled
 * level while keeping whatever value was stored before. Equals and GetHashCode still compare that
 * stored value.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using global::System;

	/// <summary>
	/// Threshold represents a warning and a critical threshold.  This is used by the UI to store a threshold configured for graphing.
	/// Warning and Critical are also specialized Statuses.
	/// </summary>
	public class Threshold : RalbevelSerializable
	{
		private const long serialVersionUID = 1L;
		private int warningThreshold;
		private int criticalThreshold;
		private bool warningThresholdEnabled;
		private bool criticalThresholdEnabled;

		public Threshold(int warningThreshold, int criticalThreshold, bool warningThresholdEnabled, bool criticalThresholdEnabled)
		{
			this.warningThreshold = warningThreshold;
			this.criticalThreshold = criticalThreshold;
			this.warningThresholdEnabled = warningThresholdEnabled;
			this.criticalThresholdEnabled = criticalThresholdEnabled;
		}

		public Threshold()
		{
		}
		public virtual int getWarningThreshold()
		{
			return warningThreshold;
		}

		public virtual void setWarningThreshold(int warningThreshold)
		{
			this.warningThreshold = warningThreshold;
		}

		public virtual int getCriticalThreshold()
		{
			return criticalThreshold;
		}

		public virtual void setCriticalThreshold(int criticalThreshold)
		{
			this.criticalThreshold = criticalThreshold;
		}

		public virtual bool isWarningThresholdEnabled()
		{
			return warningThresholdEnabled;
		}

		public virtual void setWarningThresholdEnabled(bool warningThresholdEnabled)
		{
			this.warningThresholdEnabled = warningThresholdEnabled;
		}

		public virtual bool isCriticalThresholdEnabled()
		{
			return criticalThresholdEnabled;
		}

		public virtual void setCriticalThresholdEnabled(bool criticalThresholdEnabled)
		{
			this.criticalThresholdEnabled = criticalThresholdEnabled;
		}

		public virtual bool isValid()
		{
			// The check applies only when both levels are enabled: warning 80 with critical 60
			// fails, warning 80 with critical 90 passes, and a single enabled level passes even
			// when it is negative.
			if (warningThresholdEnabled && criticalThresholdEnabled && (criticalThreshold < warningThreshold || criticalThreshold < 0 || warningThreshold < 0))
			{
				return false;
			}

			return true;
		}

		public virtual void setWarning(System.Nullable<int> warningThreshold)
		{
			if (warningThreshold == null)
			{
				// The old limit stays in the field, so a threshold whose warning was 50 and then
				// set to null still reports 50 and is unequal to a fresh one holding 0.
				warningThresholdEnabled = false;
			}
			else
			{
				this.warningThreshold = warningThreshold.Value;
				this.warningThresholdEnabled = true;
			}
		}

		public virtual void setCritical(System.Nullable<int> criticalThreshold)
		{
			if (criticalThreshold == null)
			{
				criticalThresholdEnabled = false;
			}
			else
			{
				this.criticalThreshold = criticalThreshold.Value;
				this.criticalThresholdEnabled = true;
			}
		}

		/// <summary>
		/// Passing null disables that level and leaves its limit at 0.
		/// </summary>
		public Threshold(int? warning, int? critical)
		{
			setWarning(warning);
			setCritical(critical);
		}

		public override bool Equals(object obj)
		{
			// Uses is, so any Threshold subclass with the same four fields compares equal.
			if (obj is Threshold)
			{
				Threshold thresh = (Threshold) obj;
				return warningThresholdEnabled == thresh.warningThresholdEnabled && warningThreshold == thresh.warningThreshold && criticalThresholdEnabled == thresh.criticalThresholdEnabled && criticalThreshold == thresh.criticalThreshold;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Combines the same four fields as Equals with a multiplier of 31; int overflow wraps
			// in the default unchecked context.
			int result = warningThreshold;
			result = 31 * result + criticalThreshold;
			result = 31 * result + (warningThresholdEnabled ? 1 : 0);
			result = 31 * result + (criticalThresholdEnabled ? 1 : 0);
			return result;
		}

		public override string ToString()
		{
			return "\nThreshold[" +
					"\nwarningThreshold=" + warningThreshold +
					",\n criticalThreshold=" + criticalThreshold +
					",\n warningThresholdEnabled=" + warningThresholdEnabled +
					",\n criticalThresholdEnabled=" + criticalThresholdEnabled +
					"\n]";
		}

	}
}
