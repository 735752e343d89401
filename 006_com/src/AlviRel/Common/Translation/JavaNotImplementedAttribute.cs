/*
 * Attribute for a method, constructor or class, optionally carrying a free-text Note set through
 * the constructor or the property.
 */
using System;

namespace AlviRel.Common.Translation
{
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Constructor |
        AttributeTargets.Class)]
    class JavaNotImplementedAttribute : Attribute
    {
        public string Note { get; set; }

        public JavaNotImplementedAttribute() { }

        public JavaNotImplementedAttribute(string note) => Note = note;

    }
}
