/*
 * Holds the limits a business transaction is judged against: slow and extremely slow thresholds
 * for the starting node, slow thresholds for exit calls and continuing segments, and stall and
 * percentile settings. getDefaultThresholds builds a fully populated instance. ToString renders
 * most of these fields as text. Getters and setters store and return references as given, with no
 * copying or checks.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using System;
	using System.Text;

	public class BTRequestThresholds : APersistentObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// All six fields stay null after the default constructor; only the setters or
		/// getDefaultThresholds fill them.
		/// </summary>
		private RequestThreshold startingNodeSlowThreshold;
		private RequestThreshold startingNodeExtremelySlowThreshold;
		private RequestThreshold exitCallSlowThreshold;
		private RequestThreshold continuingSegmentSlowThreshold;
		private StallConfiguration stallConfig;
		private PercentileConfiguration percentileConfig;

		/// <returns> the startingNodeSlowThreshold </returns>
		public virtual RequestThreshold getStartingNodeSlowThreshold()
		{
			return startingNodeSlowThreshold;
		}

		/// <param name="startingNodeSlowThreshold"> the startingNodeSlowThreshold to set </param>
		public virtual void setStartingNodeSlowThreshold(RequestThreshold startingNodeSlowThreshold)
		{
			this.startingNodeSlowThreshold = startingNodeSlowThreshold;
		}

		/// <returns> the exitCallSlowThreshold </returns>
		public virtual RequestThreshold getExitCallSlowThreshold()
		{
			return exitCallSlowThreshold;
		}

		/// <param name="exitCallSlowThreshold"> the exitCallSlowThreshold to set </param>
		public virtual void setExitCallSlowThreshold(RequestThreshold exitCallSlowThreshold)
		{
			this.exitCallSlowThreshold = exitCallSlowThreshold;
		}

		/// <returns> the continuingSegmentSlowThreshold </returns>
		public virtual RequestThreshold getContinuingSegmentSlowThreshold()
		{
			return continuingSegmentSlowThreshold;
		}

		/// <param name="continuingSegmentSlowThreshold"> the continuingSegmentSlowThreshold to set </param>
		public virtual void setContinuingSegmentSlowThreshold(RequestThreshold continuingSegmentSlowThreshold)
		{
			this.continuingSegmentSlowThreshold = continuingSegmentSlowThreshold;
		}

		/// <param name="startingNodeExtremelySlowThreshold"> the startingNodeExtremelySlowThreshold to set </param>
		public virtual void setStartingNodeExtremelySlowThreshold(RequestThreshold startingNodeExtremelySlowThreshold)
		{
			this.startingNodeExtremelySlowThreshold = startingNodeExtremelySlowThreshold;
		}

		/// <returns> the startingNodeExtremelySlowThreshold </returns>
		public virtual RequestThreshold getStartingNodeExtremelySlowThreshold()
		{
			return startingNodeExtremelySlowThreshold;
		}

		public virtual StallConfiguration getStallConfig()
		{
			return stallConfig;
		}

		public virtual void setStallConfig(StallConfiguration stallConfig)
		{
			this.stallConfig = stallConfig;
		}

		public virtual PercentileConfiguration getPercentileConfig()
		{
			return percentileConfig;
		}

		public virtual void setPercentileConfig(PercentileConfiguration config)
		{
			this.percentileConfig = config;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// The starting-node slow, starting-node extremely slow and continuing-segment
			// thresholds are dereferenced here, so each must be set before ToString is called.
			// stallConfig and percentileConfig are appended as objects, and a null one adds no
			// text.
			sb.Append("Starting Node Slow Threshold [").Append(" Standard Deviation [").Append(getStartingNodeSlowThreshold().getStandardDeviationThreshold()).Append("] Static Threshold [").Append(getStartingNodeSlowThreshold().getStaticThresholdInMillis()).Append("] ] ");
			sb.Append("Starting Node Extremely Slow Threshold [").Append(" Standard Deviation [").Append(getStartingNodeExtremelySlowThreshold().getStandardDeviationThreshold()).Append("] Static Threshold [").Append(getStartingNodeExtremelySlowThreshold().getStaticThresholdInMillis()).Append("] ] ");
			sb.Append("Continuing Segment Slow Threshold [").Append(" Standard Deviation [").Append(getContinuingSegmentSlowThreshold().getStandardDeviationThreshold()).Append("] Static Threshold [").Append(getContinuingSegmentSlowThreshold().getStaticThresholdInMillis()).Append("] ] ");
			sb.Append(stallConfig);
			sb.Append(" ").Append(percentileConfig);
			return sb.ToString();
		}

		public static BTRequestThresholds getDefaultThresholds()
		{
			BTRequestThresholds btThresholds = new BTRequestThresholds();
			RequestThreshold btSlow = new RequestThreshold();
			// Standard-deviation evaluation with a factor of 3.0 is the slow default. The
			// extremely slow threshold below uses the same evaluation type with 4.0 instead. Both
			// pass 120 to setPercentageThresholdEvaluationMinutes.
			btSlow.setEvaluationType(new Nullable<ThresholdEvaluationType>(ThresholdEvaluationType.STANDARD_DEVIATION));
			btSlow.setStandardDeviationThreshold(3.0f);
			btSlow.setPercentageThresholdEvaluationMinutes(120);
			btThresholds.setStartingNodeSlowThreshold(btSlow);

			RequestThreshold btVerySlow = new RequestThreshold();
			btVerySlow.setEvaluationType(new Nullable<ThresholdEvaluationType>(ThresholdEvaluationType.STANDARD_DEVIATION));
			btVerySlow.setStandardDeviationThreshold(4.0f);
			btVerySlow.setPercentageThresholdEvaluationMinutes(120);
			btThresholds.setStartingNodeExtremelySlowThreshold(btVerySlow);

			// The same btSlow instance also becomes the continuing-segment and exit-call
			// threshold, so three fields share one RequestThreshold. A change made through any of
			// their getters appears in all three until a separate object is set.
			btThresholds.setContinuingSegmentSlowThreshold(btSlow);
			btThresholds.setExitCallSlowThreshold(btSlow);
			// Stall and percentile defaults come from the factory methods of their own classes,
			// not from values built here.
			btThresholds.setStallConfig(StallConfiguration.getDefaultStallConfiguration());
			btThresholds.setPercentileConfig(PercentileConfiguration.getDefaultPercentileConfiguration());
			return btThresholds;
		}
	}
}
