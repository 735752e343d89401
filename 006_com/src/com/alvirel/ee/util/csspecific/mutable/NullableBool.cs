namespace com.alvirel.ee.util.csspecific.mutable
{
    /// <summary>
    /// A boolean setting that may be absent: the holder itself is null when unset.
    /// </summary>
    public sealed class NullableBool
    {
        private readonly bool value;

        public NullableBool(bool value)
        {
            this.value = value;
        }

        public bool getAsBoolean()
        {
            return value;
        }

        public override string ToString()
        {
            return value ? "true" : "false";
        }
    }
}
