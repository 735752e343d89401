using System;

namespace AlviRel.Common.Utilities.TypeUtils
{
    /// <summary>
    /// Marks a reflector interface's indexer as the runtime type's indexer (get_Item) taking keys of
    /// the given types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class IndexerPropertyAttribute : Attribute
    {
        public Type[] KeyTypes { get; }

        public IndexerPropertyAttribute(params Type[] keyTypes)
        {
            KeyTypes = keyTypes;
        }
    }
}
