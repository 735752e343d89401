/*
 * Carries a name that was non-empty when created, since the explicit cast from string is the only
 * way to construct one.
 */
using System;

namespace AlviRel.Common.Utilities.Delegates
{
	public class MarkedName
	{
		public string Name { get; set; }

		private MarkedName(string name) => Name = name;

		public static explicit operator MarkedName(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException("'name' cannot be null or empty.", nameof(name));
			return new MarkedName(name);
		}
	}
}
