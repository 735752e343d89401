/*
 * Parses version strings of the form major.minor.point with an optional fourth agent-point number,
 * split by dots or dashes, into four integers, and orders and compares versions by them. When the
 * string contains "compatible with", the fields take the version after that phrase, and
 * getRealAgentVersion returns a separate instance built from the first version in the string.
 * Otherwise the real version is the instance itself.
 */
using System;

namespace com.alvirel.ee.util.version
{
	using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

	public class AgentVersion
	{
		/// <summary>
		/// The greedy ".*compatible with " alternative skips to the version after the last
		/// occurrence of that phrase; otherwise a match starts at the string's start or right after
		/// v or #. The lookahead rejects a match followed by a dot. Example: "v1.2.3" gives 1, 2, 3
		/// with no group 4.
		/// </summary>
		private static readonly StringRegexOperations.Pattern pattern = StringRegexOperations.Pattern.compile("(?:.*compatible with |^|(?<=[v#]))([0-9]+)[.-]([0-9]+)[.-]([0-9]+)(?:[.-]([0-9]+))?(?![\\.])");

		/// <summary>
		/// Same as pattern without the "compatible with" alternative, so it finds the first version
		/// at the start or after v or #.
		/// </summary>
		private static readonly StringRegexOperations.Pattern realAgentPattern = StringRegexOperations.Pattern.compile("(?:^|(?<=[v#]))([0-9]+)[.-]([0-9]+)[.-]([0-9]+)(?:[.-]([0-9]+))?(?![\\.])");

		private const string COMPATIBLE_WITH = "compatible with";
		private readonly int majorRelease;
		private readonly int minorRelease;
		private readonly int pointRelease;
		private readonly int agentPointRelease;
		private readonly string agentReportedString;
		private readonly AgentVersion realAgentVersion;

		public AgentVersion() : this(0, 0, 0, 0)
		{
		}

		public AgentVersion(int major, int minor, int point, int agentPoint)
		{
			majorRelease = major;
			minorRelease = minor;
			pointRelease = point;
			agentPointRelease = agentPoint;
			// Built string always has four parts, e.g. 1.2.3.0.
			agentReportedString = major + "." + minor + "." + point + "." + agentPoint;
			// A version built from numbers is its own real version.
			realAgentVersion = this;
		}

		public AgentVersion(string agentVersion)
		{
			if (agentVersion != null)
			{
				StringRegexOperations.Matcher matcher = pattern.matcher(agentVersion);
				if (matcher.find())
				{
					majorRelease = Convert.ToInt32(matcher.group(1));
					minorRelease = Convert.ToInt32(matcher.group(2));
					pointRelease = Convert.ToInt32(matcher.group(3));
					if (matcher.group(4) != null)
					{
						agentPointRelease = Convert.ToInt32(matcher.group(4));
					}
					else
					{
						agentPointRelease = 0;
					}
				}
				else
				{
					majorRelease = 0;
					minorRelease = 0;
					pointRelease = 0;
					agentPointRelease = 0;
				}
				if (agentVersion.Contains(COMPATIBLE_WITH))
				{
					realAgentVersion = parseRealAgentVersion(agentVersion);
				}
				else
				{
					realAgentVersion = this;
				}
			}
			else
			{
				majorRelease = 0;
				minorRelease = 0;
				pointRelease = 0;
				agentPointRelease = 0;
				realAgentVersion = this;
			}
			// ToString returns this raw input, so two equal versions can print differently, and it
			// is null for null input.
			this.agentReportedString = agentVersion;
		}

		public virtual int getMajorRelease()
		{
			return majorRelease;
		}

		public virtual int getMinorRelease()
		{
			return minorRelease;
		}

		public virtual int getPointRelease()
		{
			return pointRelease;
		}

		public virtual int getAgentPointRelease()
		{
			return agentPointRelease;
		}

		public virtual AgentVersion getRealAgentVersion()
		{
			return realAgentVersion;
		}

		/// <summary>
		/// Falls back to this instance when nothing matches or a number fails to parse. A
		/// successful match builds a new instance through the numeric constructor, so that
		/// instance's own real version is itself.
		/// </summary>
		private AgentVersion parseRealAgentVersion(string agentVersion)
		{
			StringRegexOperations.Matcher m = realAgentPattern.matcher(agentVersion);
			try
			{
				if (m.find())
				{
					int agentPoint = 0;
					if (m.group(4) != null)
					{
						agentPoint = Convert.ToInt32(m.group(4));
					}
					return new AgentVersion(Convert.ToInt32(m.group(1)), Convert.ToInt32(m.group(2)), Convert.ToInt32(m.group(3)), agentPoint);
				}
				else
				{
					return this;
				}
			}
			catch (FormatException)
			{
				return this;
			}
		}

		/// <summary>
		/// Compares major, minor, point and agent point in turn, and the first difference decides.
		/// The reported string and the real version play no part.
		/// </summary>
		public virtual int CompareTo(AgentVersion version)
		{
			if (majorRelease > version.majorRelease)
			{
				return 1;
			}
			else if (majorRelease == version.majorRelease)
			{
				if (minorRelease > version.minorRelease)
				{
					return 1;
				}
				else if (minorRelease == version.minorRelease)
				{
					if (pointRelease > version.pointRelease)
					{
						return 1;
					}
					else if (pointRelease == version.pointRelease)
					{
						if (agentPointRelease > version.agentPointRelease)
						{
							return 1;
						}
						else if (agentPointRelease == version.agentPointRelease)
						{
							return 0;
						}
						else
						{
							return -1;
						}
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return -1;
			}
		}

		public virtual bool greaterOrEqualsTo(AgentVersion version)
		{
			return CompareTo(version) >= 0;
		}

		public override string ToString()
		{
			return agentReportedString;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = 37 * hash + majorRelease;
			hash = 37 * hash + minorRelease;
			hash = 37 * hash + pointRelease;
			hash = 37 * hash + agentPointRelease;
			return hash;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj is AgentVersion)
			{
				AgentVersion other = (AgentVersion) obj;
				return ((other.majorRelease == majorRelease) && (other.minorRelease == minorRelease) && (other.pointRelease == pointRelease) && (other.agentPointRelease == agentPointRelease));
			}
			return false;
		}
	}

}
