/*
 * Estimates how fast a count grows over time by fitting a least-squares line of data point against
 * timestamp. addData drops negative points, then discards the first warmupPeriod remaining points
 * before feeding the rest to the regression. getGrowthFactor reads slope, R² and point count under
 * the same lock and turns an accepted slope into a scaled integer. reset empties the fit, and a
 * Main-driven routine prints the factor for simulated series.
 */
using AlviRel.Common;

namespace com.alvirel.ee.util.boot.math;

using System;
using com.alvirel.org.apache.commons.math.stat.regression;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.logging;
using AlviRel.Log;
using ILogger = AlviRel.Log.ILogger;

public class GrowthFactorCalculator
{

    private readonly int warmupPeriod;
    private SimpleRegression regressionModel;
    /// <summary>
    /// Counts points skipped so far; it only rises and reset leaves it untouched, so the warmup
    /// applies once per instance.
    /// </summary>
    private volatile int warmupCount;

    private ILogger iLogger;

    private string objectName;

    public GrowthFactorCalculator(string name, int warmUpPeriod, ILogger iLogger)
    {
        regressionModel = new SimpleRegression();
        warmupPeriod = warmUpPeriod;
        this.iLogger = iLogger;
        objectName = name;
    }
    #region Getters-Setters

    public virtual string getObjectName()
    {
        return objectName;
    }

    #endregion

    /*
	 * Add number of objects in the older generation at a given time/
	 */
    public virtual void addData(long timestamp, long dataPoint)
    {
        /*
         * Any negative values detected must be because of the recent cleanup or cleanup-mark. Skip such entries
         */
        if (dataPoint < 0)
        {
            return;
        }
        // Negative points have already returned, so they never use up warmup slots; with
        // warmupPeriod 0 no point is skipped.
        if (warmupCount < warmupPeriod)
        {
            warmupCount++;
            return;
        }
        // Every access to regressionModel locks this instance, so adds, reads and clears do not
        // interleave.
        lock (this)
        {
            regressionModel.addData((double)timestamp, dataPoint);
        }
        if (iLogger.IsDebugEnabled)
        {
            iLogger.Debug($"Add data :: for objectName [{objectName}], at time={timestamp}, data={dataPoint}");
        }
    }
    #region GrowthFactorCalculator

    public virtual long getGrowthFactor()
    {
        double slope;
        double rSquared;
        long numberOfObservations;
        lock (this)
        {
            slope = regressionModel.getSlope();
            rSquared = regressionModel.getRSquare();
            numberOfObservations = regressionModel.getN();
        }
        if (iLogger.IsDebugEnabled)
        {
            iLogger.Debug($"Get Growth Factor :: for objectName [{objectName}] numberOfObservations={numberOfObservations}, slope={slope}, rSquared={rSquared}");
        }
        // A slope counts only with more than 15 points, a rising trend and R² of at least 0.27;
        // for example slope 0.0025 with 20 points and R² 0.5 gives Round(25.0) = 25.
        if (numberOfObservations > 15 && slope > 0 && rSquared >= 0.27)
        {
            if (iLogger.IsDebugEnabled)
            {
                iLogger.Debug($"Get Growth Factor :: for objectName [{objectName}] returning slope={System.Math.Round(slope * 10000)}");
            }

            // convert to an integer (no decimal places)
            return (long)System.Math.Round(slope * 10000);
        }
        // Zero covers too few points, a flat or falling trend, and a poor fit alike.
        return 0;
    }

    #endregion

    #region Reset Growth Factor

    /*
	 * Resets all the observations and data points associated with a particular growth factor calculator.
	 * This will/should most likely be used when the node is being re-registered from the controller eg. cluster creation/deletion/renaming
	 */
    public virtual void reset()
    {
        lock (this)
        {
            // Only the fitted points are cleared; warmupCount is kept, so points added afterwards
            // go straight into the fit.
            regressionModel.clear();
        }
    }

    #endregion

    #region For Dev Testing

    /*
	 * For unit testing the calculator
	 */
    private static void Main(string[] args)
    {
        test(0, "Test1");
        test(100, "Test2");
        test(1000, "Test3");
    }

    /*
	 * Running tests with different intended leakage rates
	 */
    private static void test(int leakRange, string testId)
    {
        AgentOutput.WriteLine("##################################################################################");
        AgentOutput.WriteLine("##################################################################################");
        AgentOutput.WriteLine("##################################################################################");
        // Warmup 0 makes every generated point count toward the fit.
        var growthFactorCalculator = new GrowthFactorCalculator("Stand Alone", 0, new SysOutLogger("Stand Alone"));
        const int outerRange = 10000;
        const int numTests = 1000;

        var current = ClockUtils.getCurrentTime();

        var randomNotClipped = new Random();
        var randomClipped = new Random();

        var leak = 0;
        for (var i = 0; i < numTests; i++)
        {
            // leak is a running sum of random steps in [0, leakRange), so with leakRange 100 it
            // rises by about 49.5 per point on top of noise in [0, 10000).
            leak += leakRange == 0 ? 0 : randomClipped.Next(leakRange);
            var point = randomNotClipped.Next(outerRange) + leak;

            // Points are 60000 timestamp units apart, so a rise of 49.5 per step is a slope near
            // 0.000825 and a factor near 8; leakRange 0 adds no trend, so 0 is expected.
            current += 60 * 1000L;

            growthFactorCalculator.addData(current, point);

            AgentOutput.WriteLine(testId + ">> " + i + ": Size=" + point + " Calculated Growth Factor=" + growthFactorCalculator.getGrowthFactor());
        }
        AgentOutput.WriteLine("##################################################################################");
        AgentOutput.WriteLine("##################################################################################");
        AgentOutput.WriteLine("##################################################################################");
    }
    #endregion
}
