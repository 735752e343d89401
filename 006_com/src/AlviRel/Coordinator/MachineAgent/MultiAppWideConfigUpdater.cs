/*
 * Runnable that asks its config channel for one round of app-wide configuration on each run and
 * discards the returned timestamps. Exceptions that escape the channel are logged as warnings. The
 * logger is created on first use and shared by all instances.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineAgent
{
    internal class MultiAppWideConfigUpdater : IAgentRunnable
    {
        private static ILogger _log;
        private readonly MultiAppWideConfigChannel _multiAppWideConfigChannel;

        private static ILogger Log
        {
            get => _log ?? (_log = LogManager.GetLogger("AlviRel.Agent.Machine_Agent.AppWideConfigUpdater"));
        }

        public MultiAppWideConfigUpdater(MultiAppWideConfigChannel multiAppWideConfigChannel)
        {
            _multiAppWideConfigChannel = multiAppWideConfigChannel;
        }

        void IAgentRunnable.run()
        {
            try
            {
                _multiAppWideConfigChannel.UpdateConfig(Log);
            }
            catch (Exception e)
            {
                Log.Warn(e.ToString());
            }
        }
    }
}
