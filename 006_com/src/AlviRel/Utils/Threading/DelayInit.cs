namespace AlviRel.Utils.Threading
{
    /// <summary>
    ///     An efficient way of laying initialization code
    ///     until it is actually is needed.
    ///     In this case, a singleton class instance is created upon
    ///     first access of the class member.
    /// </summary>
    internal sealed class DelayInit<TOwner, TSingleton>
        where TSingleton : new()
    {
        // ReSharper disable StaticMemberInGenericType
        public static TSingleton Singleton = new TSingleton();
        // ReSharper restore StaticMemberInGenericType
    }
}
