/*
 * Turns configuration strings into filter enum values and returns null for null or unrecognised
 * text, so callers can tell a missing or bad setting from a valid one. Matching ignores case. For
 * assembly filters, GetFilterText also strips a .dll or .exe suffix from the text.
 */
using System;

namespace AlviRel.Agent.Conf
{
	internal class FilterParser
	{
	    internal static FilterAction? GetFilterAction(String filterAction)
	    {
	        if (filterAction == null)
	        {
	            return null;
	        }

	        // Lowercasing first makes the match case-insensitive, so "Keep", "KEEP" and "keep" all
	        // give FilterAction.Keep.
	        switch (filterAction.ToLower())
	        {
	            case "keep":
	                return FilterAction.Keep;
	            case "skip":
	                return FilterAction.Skip;
	            case "trigger":
	                return FilterAction.Trigger;
	        }

	        // Any other word falls through to null rather than to a default action.
	        return null;
	    }
        
	    internal static FilterOnType? GetFilterOnType(String filterOnType)
	    {
	        if(filterOnType == null)
	        {
	            return null;
	        }

	        switch (filterOnType.ToLower())
	        {
	            case "function":
	                return FilterOnType.Function;
	            case "assembly":
	                return FilterOnType.Assembly;
	            case "class":
	                return FilterOnType.Class;
	        }
	        return null;
	    }

	    internal static StringMatchType? GetFilterMatchType(String filterMatchType)
	    {
	        if (filterMatchType == null)
	        {
	            return null;
	        }

	        switch (filterMatchType.ToLower())
	        {
	            case "match":
	                // The configuration word "match" maps to StringMatchType.Equals, since the
	                // enum has no member with that name.
	                return StringMatchType.Equals;
	            case "startswith":
	                return StringMatchType.StartsWith;
	            case "endswith":
	                return StringMatchType.EndsWith;
	            case "contains":
	                return StringMatchType.Contains;
	        }
	        return null;
	    }

	    internal static string GetFilterText(string text, FilterOnType onType)
	    {
	        string filterText = text;

            // it can be that user entered assembly name - ending with .dll or .exe - what we need, what
            // CLR agent needs, is the name only;
	        if (onType == FilterOnType.Assembly)
	        {
	            string lowerText = text.ToLower();
	            // The lowercased copy is used only for the suffix test, so ".DLL" or ".Exe" is
	            // caught too.
	            if (lowerText.EndsWith(".dll") || lowerText.EndsWith(".exe"))
	            {
	                // This keeps the original casing and drops the last four characters, so
	                // "MyLib.DLL" becomes "MyLib".
	                filterText = text.Substring(0, text.Length - 4);
	            }
	        }

            return filterText;
        }
	}
}
