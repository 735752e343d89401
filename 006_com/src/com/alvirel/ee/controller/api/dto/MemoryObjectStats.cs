/*
 * Concrete diagnostic stats type that adds only the TYPE_CUSTOM type name.
 */
namespace com.alvirel.ee.controller.api.dto
{

    internal class MemoryObjectStats : AApplicationDiagnosticDataStats
    {
        public static readonly string TYPE_CUSTOM = "TYPE_CUSTOM";
    }
}
