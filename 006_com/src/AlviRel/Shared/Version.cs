/*
 * Reports agent version strings built from the executing assembly's file version and its optional
 * controller-compatibility attribute. It also reports the installed .NET Framework 4 release key
 * read from the Windows registry. The registry is read lazily, and any failure or missing value
 * becomes 0, which both key properties turn into an empty string.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace AlviRel.Shared
{
	/// <summary>
	/// Provides helper functions for the version of the agent.
	/// </summary>
	internal class Version
	{
		private const int InvalidReleaseKey = 0;

		/// <summary>
		/// PublicationOnly lets racing threads each run the read and keeps the first result. Since
		/// exceptions are caught, the value is always an int.
		/// </summary>
		[System.Runtime.Versioning.SupportedOSPlatform("windows")]
		private static readonly Lazy<int> ReleaseKeyLazy =
			new Lazy<int>(() =>
			{
				try
				{
					// A missing value yields the default 0, and a missing key yields null, which
					// Convert.ToInt32 also turns into 0.
					return Convert.ToInt32(Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\", "Release", 0));
				}
				catch (Exception)
				{
					return InvalidReleaseKey;
				}
			}, System.Threading.LazyThreadSafetyMode.PublicationOnly);

		[System.Runtime.Versioning.SupportedOSPlatform("windows")]
		public static string ReleaseKey
		{
			get {
				return ReleaseKeyLazy.Value == InvalidReleaseKey ? string.Empty : ReleaseKeyLazy.Value.ToString();
			}
		}

		[System.Runtime.Versioning.SupportedOSPlatform("windows")]
		public static string ConfigurationReleaseKeyText
		{
			get
			{
				// For example, a key of 528040 gives "|clr.releasekey=528040", ready to append to
				// a configuration string.
				return ReleaseKeyLazy.Value == InvalidReleaseKey ? string.Empty : "|clr.releasekey=" + ReleaseKeyLazy.Value.ToString();
			}
		}

		/// <summary>
		/// Gets the version string with compatibility info.
		/// </summary>
		/// <returns>The version with compatibility info.</returns>
		public static string GetVersionWithCompatibilityInfo()
		{
			var version = GetFileVersion(System.Reflection.Assembly.GetExecutingAssembly());
			var compVersion = GetCompatibilityVersion(System.Reflection.Assembly.GetExecutingAssembly());
			if (!String.IsNullOrEmpty(compVersion))
			{
				return string.Format("{0} compatible with {1}", version, compVersion);
			}
			return version.ToString();
		}

		public static string GetAgentVersion()
		{
			return GetFileVersion(System.Reflection.Assembly.GetExecutingAssembly()).ToString();
		}

		public static string GetFileVersionFormatted(Assembly assembly)
		{
			var version = GetFileVersion(assembly);
			// A file version 21.3.0.1234 becomes "21.3.0-1234".
			return $"{version.ToString(3)}-{version.Revision}";
		}

		private static System.Version GetFileVersion(Assembly assembly)
		{
			System.Version ret = new System.Version("1.0.0.0");
			foreach (var a in assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true))
			{
				var fv = a as AssemblyFileVersionAttribute;
				if (fv != null)
				{
					ret = new System.Version(fv.Version);
					break;
				}
			}
			return ret;
		}

		private static string GetCompatibilityVersion(Assembly assembly)
		{
			foreach (var a in assembly.GetCustomAttributes(typeof(ControllerCompatibilityVersion), true))
			{
				var ccv = a as ControllerCompatibilityVersion;
				if (ccv != null)
				{
					return ccv.Version;
				}
			}
			// An empty string signals no compatibility info, which the caller tests with
			// IsNullOrEmpty.
			return string.Empty;
		}

		[AttributeUsage(AttributeTargets.Assembly)]
		public class ControllerCompatibilityVersion : Attribute
		{
			public ControllerCompatibilityVersion(string version)
			{
				this.Version = version;
			}

			public string Version { get; private set; }
		}
	}
}
