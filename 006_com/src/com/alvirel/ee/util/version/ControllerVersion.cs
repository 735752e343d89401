/*
 * Parses a controller version string into major, minor, patch and hotfix numbers and a size class,
 * and compares versions. The string constructor matches the whole text against
 * CONTROLLER_VER_PATTERN and leaves every segment at 0 when the text is empty or does not match.
 * Comparisons and ToString use only major, minor and patch, never hotfix.
 */
using System;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.version;
using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

namespace com.alvirel.ee.util.version
{
    public class ControllerVersion
    {
        //.*?:           -- match many character, lazy (match as less characters as necessary to match the next part of the regex)
        //([0-9]+)[.-]:  -- then match major version, number followed by either a dot or a dash
        //([0-9]+)[.-]:  -- then match minor version, number followed by either a dot or a dash
        //([0-9]+):      -- then match patch version
        //([.-][0-9]+)?: -- (optional) then match hotfix version
        //.*:            -- then match the rest, typically -GA
		private static readonly StringRegexOperations.Pattern CONTROLLER_VER_PATTERN = StringRegexOperations.Pattern.compile(VERSION_REGEX);

        private const string RELUCTANT_WILDCARD = ".*?";
        private const string VERSION_SEGMENT = "[0-9]+";
        private const string VERSION_DELIMITER = "[.-]";
        private const string GREEDY_WILDCARD = ".*";
        private const string ONE_OR_NONE_QUALIFIER = "?";
        /// <summary>
        /// This is a const, so its value is already available when the static pattern field above
        /// is initialized.
        /// </summary>
        private const string VERSION_REGEX = RELUCTANT_WILDCARD + "(" + VERSION_SEGMENT + ")" + VERSION_DELIMITER + "(" + VERSION_SEGMENT + ")" + VERSION_DELIMITER + "(" + VERSION_SEGMENT + ")" + "(" + VERSION_DELIMITER + VERSION_SEGMENT + ")" + ONE_OR_NONE_QUALIFIER + GREEDY_WILDCARD;

        internal int major;
        internal int minor;
        internal int patch;
        internal int hotfix;
        /// <summary>
        /// Field initializers run for both constructors, so the (major, minor, patch) constructor
        /// leaves size SMALL and hotfix 0.
        /// </summary>
        internal Size? size = Size.SMALL;

        public ControllerVersion(string controllerVersion, string controllerSize)
        {
            setVersionSegments(controllerVersion);
            setControllerSize(controllerSize);
        }

        private void setVersionSegments(string controllerVersion)
        {
            if (StringOperations.isEmpty(controllerVersion))
            {
                return;
            }

            StringRegexOperations.Matcher matcher = CONTROLLER_VER_PATTERN.matcher(controllerVersion);
            if (!matcher.matches())
            {
                return;
            }

            major = getVersionSegment(matcher.group(1));
            minor = getVersionSegment(matcher.group(2));
            patch = getVersionSegment(matcher.group(3));
            
            // Group 4 includes its leading '.' or '-', which Substring(1) drops. When the optional
            // part did not match, the group value is "" and hotfix stays 0, as for "4.5.12-GA".
            string hotfixStr = matcher.group(4);
            if (hotfixStr != null && hotfixStr.Length > 1)
            {
                hotfix = getVersionSegment(hotfixStr.Substring(1));
            }
        }

        private void setControllerSize(string controllerSize)
        {
            if (controllerSize == null)
            {
                return;
            }

            // Substrings are checked in the order medium, large, huge, so "Large" becomes LARGE.
            // Null keeps the SMALL default, and any other text sets SMALL.
            controllerSize = controllerSize.ToLower();
            if (controllerSize.Contains(Size.MEDIUM.ToString().ToLower()))
            {
                size = Size.MEDIUM;
            }
            else if (controllerSize.Contains(Size.LARGE.ToString().ToLower()))
            {
                size = Size.LARGE;
            }
            else if (controllerSize.Contains(Size.HUGE.ToString().ToLower()))
            {
                size = Size.HUGE;
            }
            else
            {
                size = Size.SMALL;
            }
        }

        public enum Size
        {
            HUGE,
            LARGE,
            MEDIUM,
            SMALL
        }

        public virtual int getVersionSegment(string version)
        {
            // Empty text yields 0; Convert.ToInt32 throws OverflowException for digit strings
            // beyond int range.
            if (StringOperations.isEmpty(version))
            {
                return 0;
            }
            return Convert.ToInt32(version);
        }

        public ControllerVersion(int major, int minor, int patch)
        {
            this.major = major;
            this.minor = minor;
            this.patch = patch;
        }

        public virtual bool isGreaterThanEquals(ControllerVersion otherVersion)
        {
            // Compares major, then minor, then patch: 4.5.12 counts as greater than or equal to
            // 4.5.9 and to 4.4.20, but not to 4.6.0.
            return (major > otherVersion.major) ||
                (major == otherVersion.major && minor > otherVersion.minor) ||
                (major == otherVersion.major && minor == otherVersion.minor && patch >= otherVersion.patch);
        }


        public virtual bool isEquals(ControllerVersion otherVersion)
        {
            return (major == otherVersion.major)
                && (minor == otherVersion.minor)
                && (patch == otherVersion.patch);

        }

        public virtual bool isCompatibleWithAgentVersion(string version)
        {
            AgentVersion matcher = new AgentVersion(version);
            return isCompatibleWithAgentVersion(matcher);
        }

        public virtual bool isCompatibleWithAgentVersion(AgentVersion matcher)
        {
            // Only major and minor are compared. A 4.5 controller passes an agent reporting major
            // 4 with minor 3 or 5, and fails one with minor 6 or with major 5.
            return (major > matcher.getMajorRelease())
                || (major == matcher.getMajorRelease() && minor >= matcher.getMinorRelease());
        }

        public virtual Size? getSize()
        {
            return size;
        }

        public override string ToString()
        {
            return new StringBuilder().Append(major).Append(".").Append(minor).Append(".").Append(patch).ToString();
        }
    }
}
