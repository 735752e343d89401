/*
 * Measures per-process CPU and memory from two raw WMI performance samples taken at least a second
 * apart: each process's growth in processor time is divided by the growth in sample timestamp and
 * by the logical processor count. CollectCpuUsageData matches the samples by PID, keeps PID 0 as
 * the idle figure, and retakes the second sample up to five times while the summed usage is zero.
 * Collect turns these fractions into a machine busy percentage and per-process percentages,
 * copying at most 500 processes.
 */
using AlviRel.Agent.Conf;
using AlviRel.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Threading;

namespace AlviRel.Coordinator.MachineSnapshot
{
	internal class ProcessDataSource
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.snapshot.ProcessDataSource");

		private const int CpuUsageMeasurmentTimeInMilliseconds = 1000;
		private const int ProcessesLimit = 500;
		private const int CpuUsageMeasurementMaxRetries = 5;
		private const string WmiTable = "Win32_PerfRawData_PerfProc_Process";
		private const string WmiProcessId = "IDProcess";
		private const string WmiName = "Name";
		private const string WmiMemory = "PrivateBytes";
		private const string WmiProcessCpuTime = "PercentProcessorTime";
		private const string WmiTimestamp = "TimeStamp_Sys100NS";

		private readonly bool _shouldCollectIisInfo;
		private readonly IisAppPoolDataSource _iisAppPoolDataSource;

		private class ProcessInformation
		{
			public readonly uint ProcessId;
			public readonly string Name;
			public readonly string Description;
			public readonly double CpuUsage;
			public readonly ulong MemoryUsage;

			public ProcessInformation(uint processId, string name, string description, double cpuUsage, ulong memoryUsage)
			{
				ProcessId = processId;
				Name = name;
				Description = description;
				CpuUsage = cpuUsage;
				MemoryUsage = memoryUsage;
			}
		}

		private class CpuUsageData
		{
			public List<ProcessInformation> Processes { get; set; }
			public double TotalCpuUsage { get; set; }
			public double IdleCpuUsage { get; set; }
		}

		public ProcessDataSource(bool shouldCollectIisInfo, IisAppPoolDataSource iisAppPoolDataSource)
		{
			_shouldCollectIisInfo = shouldCollectIisInfo;
			_iisAppPoolDataSource = iisAppPoolDataSource;
		}

		public void Collect(IList<DotNetProcessInformation> outProcesses, out int totalCpuUsageResult)
		{
			// If the query fails, or every retry fails, the out value is 0 and nothing is added to
			// outProcesses.
			CpuUsageData cpuUsage;
			try
			{
				cpuUsage = CollectCpuUsageData();
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem collecting the Cpu usage data for the machine snapshot: {ex}");
				totalCpuUsageResult = 0;
				return;
			}
			if (cpuUsage == null)
			{
				Log.Warn($"Machine Snapshot Total CPU Usage is incorrect after {CpuUsageMeasurementMaxRetries} retries, this data will be ignored.");
				totalCpuUsageResult = 0;
				return;
			}
			// The total sums every matched row including idle, so busy percent is the non-idle
			// part of it: a total of 2.0 with idle 1.5 gives (0.5 / 2.0) * 100 = 25, and the int
			// cast truncates.
			totalCpuUsageResult = (int)(((cpuUsage.TotalCpuUsage - cpuUsage.IdleCpuUsage) / cpuUsage.TotalCpuUsage) * 100);
			if (cpuUsage.Processes.Count > ProcessesLimit)
			{
				Log.Warn($"Machine snapshot can only contain {ProcessesLimit} processes, the rest of {cpuUsage.Processes.Count} processes will be dropped.");
			}

			Log.Trace($"Machine Snapshot Total CPU Usage calculation result {totalCpuUsageResult} = ((({cpuUsage.TotalCpuUsage} - {cpuUsage.IdleCpuUsage})/ {cpuUsage.TotalCpuUsage})*100");
			int count = 0;
			foreach (var p in cpuUsage.Processes)
			{
				// Each share is relative to the same summed total: 0.2 of a 2.0 total becomes 10,
				// and the ulong cast drops any fraction.
				outProcesses.Add(new DotNetProcessInformation
				{
					ProcessId = p.ProcessId,
					ProcessName = p.Name,
					Description = p.Description,
					MemoryUsage = p.MemoryUsage,
					CpuUsage = (ulong)(p.CpuUsage / cpuUsage.TotalCpuUsage * 100)
				});

				count++;
				// Stops after ProcessesLimit entries; the rest are only reported by the warning
				// above.
				if (count == ProcessesLimit)
				{
					break;
				}
			}
		}

		private CpuUsageData CollectCpuUsageData()
		{
			var retryNumber = 1;
			var cpuUsageData = new CpuUsageData();

			//PowerShell Get-WmiObject seems to return different value compared to ManagementObjectSearcher so we need to stick with the latter.
			var query = new SelectQuery(WmiTable, $"{WmiProcessId} != 0 OR {WmiName} != '_Total'", new[] { WmiProcessId, WmiName, WmiMemory, WmiProcessCpuTime, WmiTimestamp });
			// The first sample is taken once and reused by every retry; only it reads name and
			// PrivateBytes, so those fields always come from it. The filter drops only rows whose
			// PID is 0 and whose name is '_Total', so the PID 0 idle row stays.
			using (var firstSearch = new ManagementObjectSearcher(query))
			using (ManagementObjectCollection firstCollection = firstSearch.Get())
			{
				Log.Trace($"Process data collection started. There are {firstCollection.Count} processes.");
				// None of the CPU counters actually uses the last 100ns second sample in its caluclations (though Microsoft docs say so)
				// so we need to wait > 100ns so our memory objects are different so 1second is chosen as an arbitrary value.
				while (retryNumber <= CpuUsageMeasurementMaxRetries)
				{
					// Waits before each second sample so the two raw counter values differ.
					Thread.Sleep(CpuUsageMeasurmentTimeInMilliseconds);
					var secondQuery = new SelectQuery(WmiTable, $"{WmiProcessId} != 0 OR {WmiName} != '_Total'", new[] { WmiProcessId, WmiProcessCpuTime, WmiTimestamp });
					using (var secondSearch = new ManagementObjectSearcher(secondQuery))
					using (ManagementObjectCollection secondCollection = secondSearch.Get())
					{
						Log.Trace($"Process data collection CPU usage second snapshot collected. There are {firstCollection.Count} processes.");
						// Processes is rebuilt on every attempt, so a retry never keeps rows from
						// a failed one.
						cpuUsageData.Processes = new List<ProcessInformation>(firstCollection.Count);

						var firstSearchCollection = new Dictionary<uint, ManagementBaseObject>();
						foreach (var mgmt in firstCollection)
						{
							// A duplicate PID makes Add throw; that ends the collection, and
							// Collect logs it and reports 0.
							firstSearchCollection.Add((uint)mgmt.GetPropertyValue(WmiProcessId), mgmt);
						}

						foreach (var process in secondCollection)
						{
							var id = (uint)process.GetPropertyValue(WmiProcessId);
							ManagementBaseObject correspondingPastProcess;
							// Processes present in only one of the two samples are skipped and add
							// nothing to the total.
							if (firstSearchCollection.TryGetValue(id, out correspondingPastProcess))
							{
								//https://msdn.microsoft.com/en-us/library/aa394323 (% Processor Time)
								var previousCpuTime = (ulong)correspondingPastProcess.GetPropertyValue(WmiProcessCpuTime);
								var previousTimestamp = (ulong)correspondingPastProcess.GetPropertyValue(WmiTimestamp);
								var currentCpuTime = (ulong)process.GetPropertyValue(WmiProcessCpuTime);
								// Example for the formula below: a processor time growth of
								// 4,000,000 over a timestamp growth of 10,000,000 on 4 logical
								// processors gives 0.4 / 4 = 0.1.
								var currentTimestamp = (ulong)process.GetPropertyValue(WmiTimestamp);

								//CPU DURING SAMPLE TIME INTERVAL
								var cpuUsage = ((double)(currentCpuTime - previousCpuTime) / (currentTimestamp - previousTimestamp))
										/ SystemInformation.NumOfLogicalProcessors;

								var name = (string)correspondingPastProcess.GetPropertyValue(WmiName) ?? string.Empty;

								// Calculate total CPU total usage based on the idle process and don't add its usage to the system usage
								if (id == 0)
								{
									// PID 0 is stored as the idle figure and kept out of
									// Processes, but it still counts toward the total below.
									Log.Trace($"CPU usage for PID 0 (Idle): {name} {cpuUsage} = ({currentCpuTime} - {previousCpuTime})/({currentTimestamp - previousTimestamp} ({currentTimestamp} - {previousTimestamp}))/{SystemInformation.NumOfLogicalProcessors}");
									cpuUsageData.IdleCpuUsage = cpuUsage;
								}
								else
								{
									var memory = (ulong)correspondingPastProcess.GetPropertyValue(WmiMemory);
									// Falls back to the WMI name when no file description is
									// found.
									var description = GetProcessDescription((int)id, name) ?? string.Empty;

									// Add iis pool name to the description
									string appPoolName;
									// The pool name is appended only when IIS collection is
									// enabled and the lookup finds a pool for this PID.
									if (_shouldCollectIisInfo && _iisAppPoolDataSource.TryGetAppPoolName(id, out appPoolName))
									{
										description = description + $" (Application pool: {appPoolName})";
									}

									cpuUsageData.Processes.Add(new ProcessInformation(id, name, description, cpuUsage, memory));
								}

								Log.Trace($"Add CPU usage for PID {id} {name}. {cpuUsageData.TotalCpuUsage} += {cpuUsage} = {name}, {cpuUsage} = ({currentCpuTime} - {previousCpuTime})/({currentTimestamp - previousTimestamp})/{SystemInformation.NumOfLogicalProcessors}");
								//Calculate total cpu total usage
								cpuUsageData.TotalCpuUsage += cpuUsage;
							}
							process.Dispose();
						}

						foreach (var mgmt in firstSearchCollection.Values)
						{
							mgmt.Dispose();
						}
					}

					// A zero total means the sample was unusable, so the loop sleeps and samples
					// again; after the fifth failure the method returns null.
					if (cpuUsageData.TotalCpuUsage > 0)
					{
						return cpuUsageData;
					}

					retryNumber++;
				}
			}
			Log.Debug($"Machine Snapshot Total CPU Usage incorrect {retryNumber} retries");
			return null;
		}

		private static string GetProcessDescription(int pid, string name)
		{
			string processDescription = name;
			try
			{
				// Any failure here, such as a process that has already exited, is logged at Debug
				// and the WMI name is returned instead.
				string description = Process.GetProcessById(pid).MainModule.FileVersionInfo.FileDescription;
				if (!string.IsNullOrEmpty(description))
				{
					processDescription = description;
				}
			}
			catch (Exception ex)
			{
				Log.Debug(ex, $"Failed retrieving process description for pid {pid}.");
			}
			return processDescription;
		}
	}
}
