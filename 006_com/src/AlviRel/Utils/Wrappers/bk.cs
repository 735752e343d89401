namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of Observer.
    /// </summary>
    public interface bk : Observer
    {
    }
}
