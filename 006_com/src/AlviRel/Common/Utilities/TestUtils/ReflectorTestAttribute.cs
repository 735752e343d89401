/*
 * Property marker whose RuntimeResolution flag stays false unless set.
 */
using System;

namespace AlviRel.Common.Utilities.TestUtils
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class ReflectorTestAttribute : Attribute
    {
        public bool RuntimeResolution { get; set; } = false;
    }
}
