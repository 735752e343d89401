using com.alvirel.ee.util.collections;
using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Percentile collection settings: whether percentiles are sent and which percentiles are
	/// computed.
	/// </summary>
	[Serializable]
    public class PercentileConfiguration : RalbevelSerializable
	{
		private const long serialVersionUID = 1L;

		private static readonly float[] EMPTY_FLOAT_ARRAY = new float[0];
		/// <summary>
		/// Starts as a shared empty array rather than null, so readers can iterate without a null
		/// check.
		/// </summary>
		private float[] percentileValues = EMPTY_FLOAT_ARRAY;
		private bool enabled;

		/// <summary>
		/// Default is enabled with the 95th percentile only; each call returns a new instance that
		/// callers may change.
		/// </summary>
		public static PercentileConfiguration getDefaultPercentileConfiguration()
		{
            PercentileConfiguration pc = new PercentileConfiguration();
            pc.setEnabled(true);
            pc.setPercentileValues(new float[] { 95f });
            return pc;
		}

		/// <returns> value of the percentiles that we are interested in </returns>
		public virtual float[] getPercentileValues()
		{
			return percentileValues;
		}

		/// <summary>
		/// Controller will always send 95th Percentile value by default for all user configured BTs regardless of the values set.
		/// It will be the agent's responsibility to not show it on the UI if not needed.
		/// </summary>
		/// <param name="percentileValues"> </param>
		public virtual void setPercentileValues(float[] percentileValues)
		{
			// Null is turned into the empty array, so getPercentileValues never returns null.
			if (percentileValues == null)
			{
				this.percentileValues = PercentileConfiguration.EMPTY_FLOAT_ARRAY;
                return;
			}
			// The array is kept by reference, so the caller must not change it afterwards.
			this.percentileValues = percentileValues;
		}

		/// <returns> true, if percentile data must be sent to the controller. false, otherwise </returns>
		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public override string ToString()
		{
			StringBuilder result = (new StringBuilder()).Append("PercentileConfiguration [").Append(" enabled[ ").Append(isEnabled()).Append("], percentileValues: ").Append(ArrayUtilsHelper.arrayOfCustomObjectsToString(getPercentileValues())).Append("]");
			return result.ToString();
		}
	}
}
