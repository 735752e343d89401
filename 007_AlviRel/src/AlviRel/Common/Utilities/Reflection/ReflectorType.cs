/*
 * Three reflector kinds: Default, Strong and Weak.
 */
namespace AlviRel.Common.Utilities.Reflection
{
    public enum ReflectorType
    {
		Default,
        Strong,
        Weak
    }
}
