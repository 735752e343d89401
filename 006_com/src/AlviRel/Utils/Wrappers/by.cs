namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of File.
    /// </summary>
    public class by : File
    {
        public by(string path) : base(path)
        {
        }
    }
}
