namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of CountDownLatch.
    /// </summary>
    public class bq : CountDownLatch
    {
        public bq(int count) : base(count)
        {
        }
    }
}
