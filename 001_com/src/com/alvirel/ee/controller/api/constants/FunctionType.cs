/*
 * Declares eight function kinds, MIN through OCCURRENCES, visible only inside this assembly.
 */
namespace com.alvirel.ee.controller.api.constants
{
    internal enum FunctionType
    {
        MIN, MAX, VALUE, SUM, COUNT, CURRENT, GROUP_COUNT, OCCURRENCES
    }
}
