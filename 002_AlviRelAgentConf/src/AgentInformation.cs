using System;
using System.IO;
using Microsoft.Win32;

namespace AlviRel.Agent.Conf
{
	public class AgentInformation
	{
		static string installationDir =null;
		
		/// <summary>
		/// Environment variable that points below the installation directory.
		/// </summary>
		const string INSTALL_DIR_ENVIRONMENT_VARIABLE = "INSTALL_DIR_ENVIRONMENT_VARIABLE";
		
		/// <summary>
		/// returns the installation directory of the application
		/// </summary>
		public static string GetInstallationDir()
		{
			if(installationDir != null)
				return installationDir;
			
			string environmentDir = Environment.GetEnvironmentVariable(INSTALL_DIR_ENVIRONMENT_VARIABLE);
			if(!string.IsNullOrEmpty(environmentDir))
			{
				// Goes up two levels and adds a trailing separator, so "C:\A\B\C" gives "C:\A\".
				// This result is not stored in the cache, so the variable is read again on each
				// call.
				string dir = Path.GetDirectoryName(Path.GetDirectoryName(environmentDir));
				return string.IsNullOrEmpty(dir) ? dir : dir + "\\";
			}
			
			using(RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(AgentInformationRegistry.ALVIREL_KEY))
			{
				if(registryKey != null)
				{
					// Only this branch fills the cache. A missing or non-string value leaves it
					// null, so the lookup repeats next call.
					installationDir = registryKey.GetValue(AgentInformationRegistry.INSTALL_KEY_PROPERTY) as string;
					// The separator is appended only to a non-empty path, so callers can
					// concatenate file names directly.
					if(!string.IsNullOrEmpty(installationDir))
						installationDir += "\\";
					return installationDir;
				}
			}
			// Reached only when the registry key is absent.
			return @"C:\AlviRel\Java_Group_Project\Dotnetagent\";//for testing from within dev env
		}
		
		#region Inner classes
		/// <summary>
		/// Registry path and key constants.
		/// </summary>
		static class AgentInformationRegistry{
			/// <summary>
			/// Agent package key below the <c>HKEY_LOCAL_MACHINE</c> registry branch.
			/// </summary>
			public const string ALVIREL_KEY = "SOFTWARE\\AlviRel\\AgentPackages\\.NET";

			/// <summary>
			/// &quot;<c>INSTALLATION_DIR</c>&quot; is the installation directory
			/// path key.
			/// </summary>
			public const string INSTALL_KEY_PROPERTY = "INSTALLATION_DIR";

		}
		#endregion
	}
}
