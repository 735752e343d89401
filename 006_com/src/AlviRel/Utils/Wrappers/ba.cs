namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of ObjectName.
    /// </summary>
    public class ba : ObjectName
    {
        public ba(string name) : base(name)
        {
        }
    }
}
