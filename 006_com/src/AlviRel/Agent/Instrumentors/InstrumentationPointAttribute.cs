using System;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Attribute for methods inside a instrumentor class that need
    /// an attribute - the attribute will be of type string and be the Interceptor
    /// name.
    /// 
    /// Note that the forced obfuscation inclusion is also relevant for these methods.
    /// </summary> 
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    class InstrumentationPointAttribute : Attribute
    {
        public string InterceptorName { get; }

		/// <summary>
		/// The stored name must equal an interceptor name string, such as the constants declared on
		/// the instrumentor classes.
		/// </summary>
		public InstrumentationPointAttribute(string name)
        {
            InterceptorName = name;
        }	
    }
}
