using System;
using System.Collections.Generic;
using System.Reflection;

namespace AlviRel.Agent
{
    /// <summary>
    /// Encapsulates the method and all information about the method
    /// Acts as a simple wrapper around reflection info - build so that the system will have a consistent
    /// method context object along with a hash implementation
    /// </summary>
    public class MethodContext : IEquatable<MethodContext>
	{

		/// <summary>
		/// The method - it can be a method or a constructor
		/// </summary>
		private readonly MethodBase method;

		public bool Equals(MethodContext other)
		{
			if (other == null)
			{
				return false;
			}

			// The method must be the same reflection object; an equal but distinct MethodBase
			// instance does not match.
			if (!ReferenceEquals(other.method, method))
			{
				return false;
			}
			// CalledObject is compared by reference, so two contexts on different instances of the
			// same method are unequal.
			if (other.CalledObject != CalledObject)
			{
				// Signature and Arguments play no part in equality.
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Hashes only the method, which is consistent with Equals since equal contexts share the
		/// same method object; contexts on different instances collide.
		/// </summary>
		public override int GetHashCode()
		{
			// Throws if method is null, because the constructor accepts null without checking.
			return method.GetHashCode();
		}

        /// <summary>
		/// Initialize method context with method and signature
		/// </summary>
		/// <param name="method"> -- method object </param>
		/// <param name="sig"> -- string representation of method signature </param>
		public MethodContext(MethodBase method, string sig, object called_object)
		{
			this.method = method;
			this.Signature = sig;
		    this.CalledObject = called_object;
		}

		/// <summary>
		/// Initialize method context with method and signature
		/// </summary>
		/// <param name="method"> -- method object </param>
		/// <param name="sig"> -- string representation of method signature </param>
		/// <param name="args"> -- list of argument types </param>
		public MethodContext(MethodBase method, string sig, object called_object, List<Argument> args)
			: this(method, sig, called_object)
        {
			// Arguments stays null when the shorter constructor is used.
			this.Arguments = args;
		}

        public string Signature { get; private set; }

        public object CalledObject { get; private set; }

		/// <summary>
		/// method object
		/// </summary>
		public MethodBase Method
		{
			get
			{
				return method;
			}
		}

		public List<Argument> Arguments { get; private set; }
	}
}
