using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace AlviRel.Coordinator
{
    internal class ApplicationPoolProcessIndexManager
    {
        private static readonly Dictionary<string, Process[]> Data = new Dictionary<string, Process[]>();

        // The first time this will return 0, the next time a different process runs 
        // in the PoolID, next time it will return an index to the array. Note: A process ID
        // can repeat and be different in INDEX.
        public static int GetIndex(int processId, string appPoolId)
        {
            lock (Data)
            {
                CleanDeadProcesses();

                if (!Data.ContainsKey(appPoolId))
                    Data[appPoolId] = new Process[1];
                for (int i = 0; i < Data[appPoolId].Length; i++)
                    if (Data[appPoolId][i] != null && Data[appPoolId][i].Id == processId)
                        return i;

                // If the process cannot be opened it is still given a slot, but that slot holds
                // null and will be handed out again on the next call.
                Process process = null;
                try
                {
                    process = Process.GetProcessById(processId);
                }
                catch (Exception)
                {
                    // Ok, it is already dead -
                    // lets not to stop caller from finishing its job, because of this failure.
                }
                for (int i = 0; i < Data[appPoolId].Length; i++)
                    if (Data[appPoolId][i] == null)
                    {
                        Data[appPoolId][i] = process;
                        return i;
                    }

                // No free slot: the array grows by exactly one and the new process takes the last
                // index, e.g. length 2 gives index 2.
                int slots = Data[appPoolId].Length;
                Process[] arr = new Process[slots + 1];
                Data[appPoolId].CopyTo(arr, 0);
                arr[slots] = process;
                Data[appPoolId] = arr;

                return slots;
            }
        }

        /// <summary>
        /// Exited processes are set to null in place, so array lengths never shrink and indices of
        /// live processes never move. Errors while reading HasExited leave the entry as it is.
        /// </summary>
        private static void CleanDeadProcesses()
        {
            // The lock is re-entrant, so calling this while GetIndex holds it is allowed.
            lock (Data)
            {
                foreach (Process[] processes in Data.Values)
                {
                    for (int j = 0; j < processes.Length; j++)
                    {
                        if (processes[j] != null)
                        {
                            try
                            {
                                if (processes[j].HasExited)
                                    processes[j] = null;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }
    }
}
