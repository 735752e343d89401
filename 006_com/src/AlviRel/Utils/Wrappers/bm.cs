namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of StackTraceElement.
    /// </summary>
    public class bm : StackTraceElement
    {
        public bm(string declaringClass, string methodName) : base(declaringClass, methodName)
        {
        }
    }
}
