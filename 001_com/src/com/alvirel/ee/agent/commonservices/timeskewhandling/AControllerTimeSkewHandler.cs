using System;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.timeskewhandling
{
	public abstract class AControllerTimeSkewHandler : IAgentRunnable, IControllerTimeSkewHandler
	{
		/// <summary>
		/// Five minutes, i.e. 5 * 60 * 1000 = 300000 ms; the cast to long makes the product
		/// long-typed.
		/// </summary>
		public const long SKEW_CALCULATION_INTERVAL_MILLIS = (long) 5 * 60 * 1000;
		/// <summary>
		/// Deltas whose absolute value is below 10000 ms reset the skew to 0 rather than being
		/// stored.
		/// </summary>
		public const long IGNORE_SKEW_MILLIS = (long) 10 * 1000;

		private readonly AlviRel.Log.ILogger logger;

		private readonly object skewSnapshotLock = new object();
		private readonly IAgentAtomicLong skew = new AgentAtomicLongImpl();
		/// <summary>
		/// Read without the lock by adjustWithSkew, so it is volatile to publish each new value to
		/// other threads.
		/// </summary>
		private volatile bool agentLagging;

		public AControllerTimeSkewHandler(AlviRel.Log.ILogger logger)
		{
			this.logger = logger;
		}

		protected internal abstract string getControllerHost();

		protected internal abstract int getControllerPort();

		protected internal abstract string getMachineID();

		protected internal abstract bool isSkewCheckDisabled();

		/// <summary>
		/// Calculates the clock skew between the Agent and the Controller. If the skew is minor, skew is not accounted
		/// for. This is to reduce impact on performance in cases where it is not required. If the skew is high, it
		/// signifies the ether the Agent (Standalone JVM) or the Controller is lagging.
		/// </summary>
		/// <param name="controllerTimestamp"> </param>
		public virtual void calculateSkew(long controllerTimestamp)
		{
			long localTime = ClockUtils.getCurrentTime();

			// Entering the monitor here so that the skew values stay consistent with getTimeSkewSnapshot().
			long delta = 0;
			// Skew and agentLagging are written together under this lock so getTimeSkewSnapshot
			// never sees a skew paired with the other run's direction.
			lock (skewSnapshotLock)
			{
				// Positive when the local clock is ahead; e.g. local 1000000, controller 985000
				// gives 15000, which is kept as skew.
				delta = localTime - controllerTimestamp;
				// Not considering controller-agent time difference of 10 seconds or less as the difference
				if (Math.Abs(delta) < IGNORE_SKEW_MILLIS)
				{
					skew.set(0);
					if (logger.IsDebugEnabled)
					{
						AlviRel.Log.ILogger logger2 = logger;
						AlviRel.Log.ILogger.DebugLogInterpolatedStringHandler handler = new AlviRel.Log.ILogger.DebugLogInterpolatedStringHandler(93, 3, logger2, out bool isEnabled);
						if (isEnabled)
						{
							handler.AppendLiteral("Agent timestamp: ");
							handler.AppendFormatted(localTime);
							handler.AppendLiteral("; Controller timestamp: ");
							handler.AppendFormatted(controllerTimestamp);
							handler.AppendLiteral("; Ignoring skew less than ");
							handler.AppendFormatted(IGNORE_SKEW_MILLIS);
							handler.AppendLiteral(" msec. Skew value set to 0");
						}
						logger2.Debug(handler);
					}
				}
				else
				{
					// Equal timestamps cannot reach here, since a zero delta falls below the
					// ignore threshold.
					if (localTime < controllerTimestamp)
					{
						agentLagging = true;
					}
					else
					{
						agentLagging = false;
					}

					// The skew is stored unsigned; agentLagging carries the sign for
					// adjustWithSkew.
					long skewInMillis = Math.Abs(delta);
					skew.set(skewInMillis);

					AlviRel.Log.ILogger logger = this.logger;
					AlviRel.Log.ILogger.InfoLogInterpolatedStringHandler handler = new AlviRel.Log.ILogger.InfoLogInterpolatedStringHandler(74, 4, logger, out bool isEnabled);
					if (isEnabled)
					{
						handler.AppendLiteral("Agent timestamp: ");
						handler.AppendFormatted(localTime);
						handler.AppendLiteral("; Controller timestamp: ");
						handler.AppendFormatted(controllerTimestamp);
						handler.AppendLiteral("; Skew value=");
						handler.AppendFormatted(skewInMillis);
						handler.AppendLiteral(" msec; agentLagging=");
						handler.AppendFormatted(agentLagging);
					}
					logger.Info(handler);
				}
			}
		}

		/// <summary> Queries the Controller periodically to get its current time and calculates the skew.</summary>
		public virtual void run()
		{
			try
			{
				// Checked on every run, so the check can be switched off or on between runs.
				if (isSkewCheckDisabled())
				{
					logger.Info("Controller Time Skew Handler Run Aborted - Skew Check is Disabled");
					return;
				}
				new ControllerTimeSkewCommunicator(this).Invoke();
			}
			catch (Exception e)
			{
				// All failures are logged and swallowed so the periodic schedule keeps running and
				// the last skew stays in effect.
				logger.Error(e, "Error getting current time from controller");
			}
		}

		/// <param name="time"> </param>
		/// <returns> current time adjusted with skew value if there is a skew to adjust </returns>
		public virtual long adjustWithSkew(long time)
		{
			// Reads agentLagging and skew separately without the lock, so a concurrent
			// calculateSkew may mix values from two runs. With a zero skew the time is returned
			// unchanged. Example: lagging with skew 15000 turns 100 into 15100.
			if (agentLagging)
			{
				time += skew.get();
			}
			else
			{
				time -= skew.get();
			}

			return time;
		}

		/// <returns> true if a non-zero skew is currently recorded </returns>
		public virtual bool isTimeSkewed()
		{
			return getSkew().get() != 0;
		}

		public virtual IAgentAtomicLong getSkew()
		{
			return skew;
		}

		public virtual bool isAgentLagging()
		{
			return agentLagging;
		}

		public virtual ControllerTimeSkewSnapshot getTimeSkewSnapshot()
		{
			// Entering the monitor here so that the snapshot is consistent with calculateSkew(long).
			ControllerTimeSkewSnapshot timestampSnapshot = new ControllerTimeSkewSnapshot();
			// isTimeSkewed and skew read the atomic twice; the lock keeps both reads inside one
			// calculateSkew update.
			lock (skewSnapshotLock)
			{
				timestampSnapshot.isTimeSkewed = isTimeSkewed();
				timestampSnapshot.skew = getSkew().get();
				timestampSnapshot.isAgentLagging = isAgentLagging();
			}
			return timestampSnapshot;
		}

		protected internal virtual string getComponentNodeId()
		{
			return null;
		}

		protected internal virtual SimpleHttpClientWrapper getHttpClient()
		{
			return null;
		}

		public virtual AlviRel.Log.ILogger getLogger()
		{
			return logger;
		}

		public virtual void logRequestResponse(IAppAgentRequest request, IAppAgentRequest response)
		{
		}
	}

}
