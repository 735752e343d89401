/*
 * Holds the outcome of comparing a transaction with its thresholds: a Result category, a message
 * and the BTCurrentMinuteThresholds used for the comparison. The static constructor prepares one
 * shared THRESHOLDS_UNAVAILABLE instance whose thresholds are zero and whose messages and display
 * values come from fixed strings. convertToRequestUserExperience then maps a Result onto a
 * RequestUserExperience value.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
public class ThresholdCompareResult
{
	/// <summary>
	/// This thresholds object is used only by THRESHOLDS_UNAVAILABLE and is filled in by the static
	/// constructor.
	/// </summary>
	private static readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTCurrentMinuteThresholds BTCM_THRESHOLDS_UNAVAILABLE = new com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTCurrentMinuteThresholds();
	private static readonly string thresholdsUnavalableMessage = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289246737, '¤', 4);
	private static readonly string notSetDisplayVal = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289246815, 'Î', 4);

	/// <summary>
	/// We share this object rather than just publish a null because a Result value of null means thresholds were not
	/// available for computing the transaction's user experience
	/// </summary>
	public static readonly ThresholdCompareResult THRESHOLDS_UNAVAILABLE;
	/// <summary>
	/// Static field initializers run before this body, so the thresholds object and both strings
	/// already exist when they are configured here.
	/// </summary>
	static ThresholdCompareResult()
	{
		BTCM_THRESHOLDS_UNAVAILABLE.setSlowThreshold(0);
		BTCM_THRESHOLDS_UNAVAILABLE.setSlowMessage(thresholdsUnavalableMessage);
		BTCM_THRESHOLDS_UNAVAILABLE.setSlowThresholdForDisplay(notSetDisplayVal);
		BTCM_THRESHOLDS_UNAVAILABLE.setVerySlowThreshold(0);
		BTCM_THRESHOLDS_UNAVAILABLE.setVerySlowMessage(thresholdsUnavalableMessage);
		BTCM_THRESHOLDS_UNAVAILABLE.setVerySlowThresholdForDisplay(notSetDisplayVal);
		// The shared instance still reports BELOW_THRESHOLD, so convertToRequestUserExperience
		// maps it to NORMAL, and its message explains that thresholds were unavailable.
		THRESHOLDS_UNAVAILABLE = new ThresholdCompareResult((ThresholdCompareResult.Result?) ThresholdCompareResult.Result.BELOW_THRESHOLD, thresholdsUnavalableMessage, BTCM_THRESHOLDS_UNAVAILABLE);
	}


	public ThresholdCompareResult(ThresholdCompareResult.Result? result, string message, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTCurrentMinuteThresholds btCurrentMinuteThresholds) : base()
	{
		this.result = result;
		this.message = message;
		this.btCurrentMinuteThresholds_Renamed = btCurrentMinuteThresholds;
	}

	public override string ToString()
	{
		// Joins the result, the message and two fixed strings, and a null result prints as empty.
		return string.Concat(new object[] {result, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(12L, 4, 543356300), message, com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 7, 7, 1277665478)});
	}

	public enum Result
	{
		BELOW_THRESHOLD,
		SLOW,
		EXTREMELY_SLOW,
		STALL,
		ABANDONED
	}


	private ThresholdCompareResult.Result? result;
	private string message;
	private com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTCurrentMinuteThresholds btCurrentMinuteThresholds_Renamed;

	public virtual ThresholdCompareResult.Result? getResult()
	{
		return result;
	}

	public virtual void setResult(ThresholdCompareResult.Result? result)
	{
		this.result = result;
	}


	public virtual string getMessage()
	{
		return message;
	}

	public virtual void setMessage(string message)
	{
		this.message = message;
	}


	public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTCurrentMinuteThresholds getbtCurrentMinuteThresholds()
	{
		return btCurrentMinuteThresholds_Renamed;
	}

	/// <summary>
	/// A null input gives null. STALL and ABANDONED both map to STALL, so the mapping loses the
	/// difference between them.
	/// </summary>
	public static RequestUserExperience? convertToRequestUserExperience(ThresholdCompareResult.Result? scorecardResult)
	{
		ThresholdCompareResult.Result? result = default(ThresholdCompareResult.Result?);
		if (scorecardResult.HasValue)
		{
			result = scorecardResult.GetValueOrDefault();
			if (scorecardResult.HasValue)
			{
				switch (result)
				{
					case ThresholdCompareResult.Result.BELOW_THRESHOLD:
						return RequestUserExperience.NORMAL;
					case ThresholdCompareResult.Result.SLOW:
						return RequestUserExperience.SLOW;
					case ThresholdCompareResult.Result.EXTREMELY_SLOW:
						return RequestUserExperience.VERY_SLOW;
					case ThresholdCompareResult.Result.STALL:
						return RequestUserExperience.STALL;
					case ThresholdCompareResult.Result.ABANDONED:
						return RequestUserExperience.STALL;
					// This catches values outside the named members, such as integers cast to
					// Result.
					default:
						return null;
				}
			}
		}

		return null;
	}
}

}
