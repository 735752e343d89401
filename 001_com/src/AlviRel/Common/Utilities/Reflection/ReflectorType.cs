namespace AlviRel.Common.Utilities.Reflection
{
    /// <summary>
    ///     The reflector strength
    /// </summary>
    public enum ReflectorType
    {
        /// <summary>
        ///     Standard case to get Reflector.
        ///     Inherits Strong's behavior.
        /// </summary>
        Default,

        /// <summary>
        ///     Strong reflector.
        ///     Strong reflector should only be used in safe context.
        ///     <b>Strong reflector</b> does:
        ///     <ul>
        ///         <li>wrap Weak reflector results with the <b>Strong reflectors</b></li>
        ///         <li>throw an exception if the Weak reflector fails to reflect</li>
        ///     </ul>
        /// </summary>
        Strong,

        /// <summary>
        ///     Weak reflector.
        ///     Weak reflector is intended to be used in unsafe context.
        ///     <b>Weak reflector</b> does:
        ///     <ul>
        ///         <li>wrap Weak reflector results with the <b>Weak wrappers</b></li>
        ///         <li>never throws an exception if the Weak reflector fails to reflect</li>
        ///         <li>
        ///             In Weak case Weak reflector silently returns <see cref="NullWrapper"/>, <see cref="NullObject"/>
        ///         </li>
        ///     </ul>
        /// </summary>
        Weak
    }
}
