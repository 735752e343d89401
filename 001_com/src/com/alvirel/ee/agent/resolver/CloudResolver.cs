using System;
using System.IO;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.util;
using File = AlviRel.Utils.Wrappers.File;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	///  Purpose of this class is to Stage1 and Stage2 for Agent Provisioning on Amazon EC2 and other Instances
	///  (using ACloudInstanceUserDataResolver as base class)
	///  Rules for parsing cloud meta data using file system
	///  (a) Search for ".alvirel" in every file system root
	///  (b) On Windows, search for "alvirel.txt" in the root of the drives A: to Z:
	///  (c) Otherwise, search for "/.alvirel"
	/// </summary>
	public class CloudResolver : ACloudInstanceUserDataResolver
	{
		private const string CLOUD_METADATA_FILENAME = "alvirel.txt";
		private const string CLOUD_METADATA_DOT_FILENAME = ".alvirel";
		
		public CloudResolver(ILogger logger) : base(logger)
		{
		}

		public override string getName()
		{
			return "Agent Resolver";
		}


		public override void cancelResolution()
		{
			// not needed at present
		}

		public override void cleanUpAfterRun()
		{
			// nothing cached or left around, so cleanup ... its done!
		}

		/// <summary>
		/// Exceptions are logged and not rethrown. A null result from the file search is still
		/// handed to parseUserDataResponse.
		/// </summary>
		public override void run()
		{
			logger.Debug($"{getName()} is running");
			try
			{
				string userData = retrieveUserDataFromFileSystem();
				parseUserDataResponse(userData);
			}
			catch (System.Exception e)
			{
				logger.Error(e, $"Exception during {getName()} resolution");
			}
			finally
			{
				logger.Debug($"{getName()} finished running");
			}
		}

		/// <summary>
		/// The search order is: ".alvirel" in every file-system root, then on Windows "alvirel.txt"
		/// on drives A: through Z:, otherwise "/.alvirel". The first file found wins, and null is
		/// returned when none exists.
		/// </summary>
		private string retrieveUserDataFromFileSystem()
		{
			// get the drive roots (e.g. C: and D: for Windows, and / for anything else)
			File[] roots = File.listRoots();

			if (roots != null && roots.Length > 0)
			{
				foreach (var root in roots)
				{
					File rootFile = new File(root, CLOUD_METADATA_DOT_FILENAME);
					if (rootFile.isFile()) {
						return readUserDataFromFile(rootFile);
					}
				}
			}

			if (SystemInfo.isWindowsMachine())
			{
				for (char aChar = 'A'; aChar <= 'Z'; aChar++)
				{
					// Drives are probed in alphabetical order, so A: takes precedence over C:.
					var rootFile = new File($"{aChar}:{File.separator}{CLOUD_METADATA_FILENAME}");
					if (rootFile.isFile())
					{
						return readUserDataFromFile(rootFile);
					}
				}
			}
			else
			{
				File rootFile = new File($"/{CLOUD_METADATA_DOT_FILENAME}");
				if (rootFile.isFile())
				{
					return readUserDataFromFile(rootFile);
				}
			}

			return null;
		}

		private string readUserDataFromFile(File file)
		{
			StreamReader reader = null;
			try
			{
				reader = new StreamReader(file.Open());
				// Only the first line of the file is used as user data.
				return reader.readLine();
			}
			finally
			{
				if (reader != null)
				{
					try
					{
						// Errors from closing are ignored so they cannot replace the value already
						// returned.
						reader.close();
					}
					catch (Exception) // catching exception from close race condition
					{
					}
				}
			}
		}

		//***************** ICloudMetadataResolver Interface Methods - Intentionally Not Implemented ********************
		public override ControllerInfo.ControllerInfoMemento getControllerInfoMemento()
		{
			return null;
		}
	
		public override bool resolutionPartiallyCompleted()
		{
			return false;
		}
	}
}
