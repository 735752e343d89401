using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AlviRel.Log;
using static AlviRel.Log.LogManager;
using AlviRel.Log.Nlog;
using AlviRel.Utils.Logging.NLog;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;
using LogManager = NLog.LogManager;

namespace AlviRel.Utils.Extensions;

/// <summary>
/// Contains shared logic for dealing with Nlog loggers configuration.
/// </summary>
internal class LoggingConfigurationExtension
{
    private static ManagedAgentGetFunction _getFunction;
    private static BoostLoggerCaptureDelegate _boostLogCapture;

    private static uint ClrID { get; set; }

    /// <summary>
    /// Initializes the API.
    /// </summary>
    /// <param name="intPtrAPI">IntPtr to the API.</param>
    /// <param name="clrId">CLR ID.</param>
    public static void InitAPI(IntPtr intPtrAPI, uint clrId)
    {
        if (intPtrAPI != IntPtr.Zero)
        {
            ClrID = clrId;
            _getFunction = (ManagedAgentGetFunction) Marshal.GetDelegateForFunctionPointer(intPtrAPI, typeof(ManagedAgentGetFunction));
            // Resolved through the native getter just stored, so _getFunction and ClrID must be
            // set before this call; a FAIL status leaves the capture delegate null.
            _boostLogCapture = GetDelegateForFunction<BoostLoggerCaptureDelegate>(ManagedAgentFunction.GetBoostLogger);
        }
    }

    /// <summary>
    /// Retrieves a delegate for the specified managed agent function.
    /// </summary>
    /// <typeparam name="T">The type of the delegate.</typeparam>
    /// <param name="functionType">Managed agent function type.</param>
    private static T? GetDelegateForFunction<T>(ManagedAgentFunction functionType) where T : class
    {
        IntPtr functionPtr = default;
        // Get ptr to logger function
        if (_getFunction(ClrID, functionType, ref functionPtr) == ManagedAgentApiStatus.FAIL)
        {
            return null;
        }
                
        // The as cast yields null rather than throwing if T is not a delegate type the pointer can
        // be marshalled to.
        return Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(T)) as T;
    }
    
    /// <summary>
    /// Gets the log files.
    /// </summary>
    /// <returns>List of log files in a zip record format </returns>
    public static List<ZipRecord> GetLogFiles()
    {
        var config = LogManager.Configuration;
        if (config == null)
        { 
            throw new System.ArgumentNullException(nameof(config));
        }
        // A configuration with no named targets gives a null map, which GetLogFiles turns into an
        // empty list.
        return GetLogFiles(GetFileTargets(config));
    }
    
    /// <summary>
    /// Retrieves the archived logs directory.
    /// </summary>
    public static string GetLogFilesArchive(LogCaptureParameters logCaptureParameters)
    {
        var config = LogManager.Configuration;
        if (config == null)
        {
            // With no configuration loaded an empty path is returned instead of throwing, unlike
            // GetLogFiles().
            return string.Empty;
        }
        
        // C++ core log
        if (logCaptureParameters.FetchAllLogs)
        {
            // NOTE: We are capturing all logs which might keep growing indefinitly until we reach the disk space limit if logs are not rolled over
            return ZipUtils.CreateZipArchive(GetLogFiles(GetFileTargets(config)));
        }
        
        // Checked only on the capture path, because the fetch-all branch above never calls into
        // the native agent.
        if (_boostLogCapture == null)
        {
            throw new Exception("Boost logger delegate is null, aborting log capture");
        }

        // Managed logs
        DeleteOnCloseTarget dynamicTarget = AddDeleteOnCloseTarget(logCaptureParameters);
        // The target is registered before the native call so that managed log events written while
        // the capture runs reach the temporary file.
        var logParamsRawData = LogCaptureParameters.Serializer(logCaptureParameters);
        // Dispatch request to C++ agent
        _boostLogCapture(ClrID, logParamsRawData, (uint) logParamsRawData.Length);
        // Cleanup dynamic log target created for this request
        RemoveLogTarget(dynamicTarget);
        // ArchivePath is filled in when the target is closed, so it is only read after
        // RemoveLogTarget has reconfigured the loggers.
        return dynamicTarget.ArchivePath;
    }

    /// <summary>
    /// Maps each named target to its rendered file path; targets that are no FileTarget, even
    /// behind one wrapper level, are left out.
    /// </summary>
    public static Dictionary<string, string>? GetFileTargets(LoggingConfiguration config)
    {
        var targets = config.ConfiguredNamedTargets;
        if (targets == null || targets.Count == 0)
        {
            return null;
        }
         
        var fileTargets = new Dictionary<string, string>();
        foreach (var target in targets)
        { 
            var targetName = target.Name;
            var unwrappedTarget = target is WrapperTargetBase wrapperTarget ? wrapperTarget.WrappedTarget : target;
            Layout? fileName = null;
            switch (unwrappedTarget)
            {
                case FileTarget fileTarget:
                    fileName =  fileTarget.FileName;
                    break;
            }
            var layout = fileName;
            if (layout != null)
            {
                // Rendering against a null event leaves event-dependent layout parts without event
                // data, so the resulting path only works as a base name for pattern matching.
                var fileNameStripped = layout.Render(LogEventInfo.CreateNullEvent());
                fileTargets[targetName] = fileNameStripped;
            }
        }

        return fileTargets;
    }
    
    
    /// <summary>
    /// Gets the log files.
    /// </summary>
    /// <param name="targets"> File targets.</param>
    private static List<ZipRecord> GetLogFiles(Dictionary<string, string> targets)
    {
        var needSubfolders = false;
        var baseNames = new HashSet<string>();
        var fileRecords = new List<ZipRecord>();

        if (targets == null)
        {
            return fileRecords;
        }

        foreach (var targetName in targets.Keys)
        {
            // The Profiler entry names a directory, not a file, and is handled separately after
            // the loop.
            if (targetName == "Profiler")
            {
                continue;
            }
            var fileName = targets[targetName];
            if (!Path.IsPathRooted(fileName))
            {
                fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            }
        
            var directoryName = Path.GetDirectoryName(fileName);

            if (directoryName == null) 
            {
                // This is a misconfiguration, we should ignore the target and not add it to the logs file list. There
                // should not be a scenario in which the path is empty ("")
                continue;
            }

            var baseName = Path.GetFileNameWithoutExtension(fileName);
            var fileExtension = Path.GetExtension(fileName);
            // Matches roll-over files next to the live file; for "agent.log" the pattern is
            // "agent.*.log", which finds "agent.1.log" but not "agent.log" itself, so the live
            // file is appended separately below.
            var logRolovers = Directory.GetFiles(directoryName, $"{baseName}.*{fileExtension}");

            var sources = File.Exists(fileName)
                ? logRolovers.Concat(Enumerable.Repeat(fileName, 1))
                : logRolovers;
            foreach (var source in sources) {
                var destination = Path.GetFileName(source);

                fileRecords.Add(new ZipRecord
                {
                    FullFileName = Path.GetFullPath(source),
                    PathInArchive = Path.Combine("Logs",targetName)
                });
                // Once two targets produce the same file name, every record keeps its per-target
                // subfolder so entries in the archive do not collide.
                if (!needSubfolders && !baseNames.Add(destination))
                {
                    needSubfolders = true;
                }
            }
        }

        // With no name clash, all files go flat under "Logs".
        if (!needSubfolders)
        {
            foreach (var fileRecord in fileRecords)
            {
                fileRecord.PathInArchive = "Logs";
            }
        }

        // Adding profiler log for each domain directory containing Pid_DomainId.log
        if (targets.ContainsKey("Profiler"))
        {
            var profilerLogDirectory = targets["Profiler"];
            if (Directory.Exists(profilerLogDirectory))
            {
                // Not rooted directory implies relative path of domain config folder, which is not accessible from .NET
                // since .NET domains are sitting under a random dynamic folder in class libraries and not physical folders
                if (!Path.IsPathRooted(profilerLogDirectory))
                {
                    profilerLogDirectory = Path.GetFullPath(profilerLogDirectory);
                }
                // Picks up names containing an underscore, such as Pid_DomainId.log, and ignores
                // the subfolder clash check.
                foreach (var profilerFile in Directory.GetFiles(profilerLogDirectory, "*_*.log"))
                {
                    fileRecords.Add(new ZipRecord
                    {
                        FullFileName = Path.GetFullPath(profilerFile),
                        PathInArchive = Path.Combine("Logs", "Profiler")
                    });
                }
            }
        }

        return fileRecords;
    }

    
    /// <summary>
    /// Registers a <see cref="DeleteOnCloseTarget"/> on the current  <see cref="NLog.Config.LoggingConfiguration"/> .
    /// </summary>
    /// <param name="logCaptureParameters">The log capture parameters.</param>
    private static DeleteOnCloseTarget AddDeleteOnCloseTarget(LogCaptureParameters logCaptureParameters)
    {
        var config = LogManager.Configuration;
        // ReSharper disable once LocalizableElement
        string targetName = Guid.NewGuid().ToString();
        var dynamicTarget = new DeleteOnCloseTarget
        {
            FileName = Path.Combine(Path.GetTempPath(),"AlviRelAgent_Log_"+ targetName +".log"),
            ProfilerLog = logCaptureParameters.ProfilerLogPath,
            // ReSharper disable once LocalizableElement
            Layout = "${longdate} ${processid} ${processname} ${appdomainid} ${threadid} ${level} ${logger:shortName=True} ${message}",
            Name = targetName,
            MaxLogSize = logCaptureParameters.MaxLogSize
        };
        config.AddTarget(targetName, dynamicTarget);
        var globalLogLevel = CommonNLogLogger.ToNLog(logCaptureParameters.Level);
        // The rule is inserted first so it is evaluated before the configured rules; the lock
        // covers only the list insertion.
        lock (config.LoggingRules)
        {
            config.LoggingRules.Insert(0, new LoggingRule(logCaptureParameters.LoggerNamePattern, globalLogLevel, dynamicTarget));
        }

        // Existing loggers keep their old rule set until this call, so without it the new target
        // would receive nothing.
        LogManager.ReconfigExistingLoggers();
        return dynamicTarget;
    }

    /// <summary>
    /// Removes a <see cref="DeleteOnCloseTarget"/> on the current <see cref="NLog.Config.LoggingConfiguration"/> .
    /// </summary>
    /// <param name="dynamicTarget"><see cref="DeleteOnCloseTarget"/> instance to remove. </param>
    private static void RemoveLogTarget(DeleteOnCloseTarget dynamicTarget)
    {
        var config = LogManager.Configuration;
        // Removing the target closes it, which makes the target archive and delete its temporary
        // file.
        config.RemoveRuleByName(dynamicTarget.Name);
        config.RemoveTarget(dynamicTarget.Name);
        LogManager.ReconfigExistingLoggers();
    }

    /// <summary>
    /// Numeric values must match the native side, so they cannot be renumbered.
    /// </summary>
    public enum ManagedAgentApiStatus : int
    {
        // Do not modify, these are defined in NetAgentApiDelegates.h (Agent Core)
        FAIL = 0,
        OK = 1,
        BUFFER_TOO_SMALL = 2,
    }
    
    internal enum ManagedAgentFunction : int
    {
        // Do not modify, these are defined in NetAgentApiDelegates.h (Agent Core)
        LoggingConfiguration = 12,  // NetAgentApiDelegates::LoggingConfiguration
        Log = 13,                  // NetAgentApiDelegates::Log
        GetBoostLogger = 15,       // NetAgentApiDelegates::GetBoostLogger
	}

    
    /// <summary>
    /// The signature and calling convention must match the native export exactly, or the stack is
    /// corrupted.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate ManagedAgentApiStatus ManagedAgentGetFunction(uint cldId, ManagedAgentFunction func, ref IntPtr pFunc);
    
    /// <summary>
    /// The buffer is passed as in-only together with its length; the native side does not write
    /// back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate ManagedAgentApiStatus BoostLoggerCaptureDelegate(uint clrId, [In] byte[] messageBuffer, uint messageBufferSize);
}
