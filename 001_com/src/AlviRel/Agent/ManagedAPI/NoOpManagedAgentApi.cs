/*
 * Stands in for the managed agent API when it has nothing to do, as one shared instance. Every
 * query reports failure: bool methods return false and status methods return Fail. Out parameters
 * still get zero, false, null or an empty array, so callers can read them safely after a failed
 * call. Void methods ignore their arguments.
 */
using System;
using AlviRel.Agent.Conf;
namespace AlviRel.Agent.ManagedAPI
{
	internal sealed class NoOpManagedAgentApi : ManagedAgentApi
	{
		/// <summary>
		/// The constructor is private, so this field is the only instance.
		/// </summary>
		public static readonly NoOpManagedAgentApi Instance = new NoOpManagedAgentApi();

		private NoOpManagedAgentApi()
		{
		}

		public override bool GetThreadWalkingStats(out uint retMaxDepth, out uint retAverageDepth, out uint retTotalCSDeadlocks, out uint retTotalWatchdoglocksMinor, out uint retTotalWatchdoglocksMajor, out uint retTotalTimeouts, out bool retDisableSampling)
		{
			retMaxDepth = 0;
			retAverageDepth = 0;
			retTotalCSDeadlocks = 0;
			retTotalWatchdoglocksMinor = 0;
			retTotalWatchdoglocksMajor = 0;
			retTotalTimeouts = 0;
			retDisableSampling = false;
			// False tells the caller that the zeroed statistics carry no data.
			return false;
		}

		public override bool GetStandaloneAgentInfo(out string configPath, out string agentDirectory, out string appName, out bool isStandaloneMode)
		{
			configPath = null;
			agentDirectory = null;
			appName = null;
			isStandaloneMode = false;
			return false;
		}

		public override bool SendNewInstrumentations(Instrumentation[] instrumentations)
		{
			return false;
		}

		public override string GetRuntimeVersion()
		{
			return null;
		}

		public override void SendNewInstrumentation(Instrumentation newInstrumentation)
		{
		}

		public override TimeSpan GetThreadCpuTime()
		{
            // A default TimeSpan is zero elapsed CPU time.
            return new TimeSpan();
		}

		public override int NextTransformationId()
		{
			// Every call returns 0, so ids from here are never unique.
			return 0;
		}

		public override bool GetThreadSample(System.Threading.Thread thread, out long[] functionIDs, 
		                                     System.Reflection.MethodBase stopFunction, out int actualCountOfFunctionIDs)
		{
			// An empty array rather than null, so loops over the samples run zero times.
			functionIDs = new long[0];
			actualCountOfFunctionIDs = 0;
			return false;
		}

		public override bool GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, MethodNames functionNames)
		{
			return false;
		}

		public override ManagedAgentApiStatus getFunctionNamesStub(long[] functionIDs, uint sizeOfFunctionIDs, char[] pStringBuffer, ref int dwStringBufferSize)
		{
			return ManagedAgentApiStatus.Fail;
		}

		public override ManagedAgentApiStatus BoostLog(byte[] messageBuffer, uint messageBufferSize)
		{
			return ManagedAgentApiStatus.Fail;
		}
	}
}
