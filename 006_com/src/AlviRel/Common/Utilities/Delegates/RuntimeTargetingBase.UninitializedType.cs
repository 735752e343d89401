namespace AlviRel.Common.Utilities.Delegates
{
    public abstract partial class RuntimeTargetingBase<TOwner, TDelegate>
    {
        /// <summary>
        /// Never instantiated: no owner is of this type, so the uninitialized pair never matches
        /// and the first call always initializes.
        /// </summary>
        private sealed class UninitializedType
        {
        }
    }
}
