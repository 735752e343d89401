namespace AlviRel.Common.Utilities.Reflection
{
    using System;
    using System.Reflection;
    using AlviRel.Common.Utilities.TypeUtils;

    /// <summary>
    /// Controls which parts of a method to reflect on. Defines the method name and
    /// optional full qualification for overloaded methods. BindingFlags allows control
    /// over visibility used when looking up the match method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple=false)]
    public sealed class ReflectionMethodAttribute : Attribute, IReflectionMethod
    {
        /// <summary>
        /// The method name that this proxy should link to when loading the
        /// custom dynamic proxy.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Parameter types that are used to uniquely identify the correct method.
        /// To not specify any parameters (null) means no validation of parameters
        /// will take place other than sizing.
        /// </summary>
        public RuntimeType[] ParameterTypes { get; internal set; }

        /// <summary>
        /// Specifies how the search for the method works.
        /// </summary>
        public BindingFlags BindingFlags { get; set; }

        /// <summary>
        /// Initializes the attribute to map a call to the specified Name.
        /// If more than one method is defined with the same Name, then all parameters
        /// will be required to be matched exactly.
        /// </summary>
        /// <param name="name">
        /// Name of the method to look for on the object.
        /// </param>
        public ReflectionMethodAttribute(string name)
        {
            // ParameterTypes and BindingFlags stay at their defaults (null and no flags) unless
            // set after construction; null ParameterTypes means only the parameter count is
            // checked.
            this.Name = name;
        }
    }
}
