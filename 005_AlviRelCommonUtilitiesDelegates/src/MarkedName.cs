/*
 * Wraps a non-empty member name that is used to look up marked properties and methods.
 */
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    internal class MarkedName
    {
        public string Name { get; set; }
        private MarkedName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The explicit cast is the only way to create one, so a null or empty name fails here,
        /// before any lookup.
        /// </summary>
        public static explicit operator MarkedName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException($"'{nameof(name)}' cannot be null or empty.", nameof(name));
            }

            return new MarkedName(name);
        }
    }
}
