/*
 * Describes one method found by a browse operation: its name, return type, parameter count and
 * parameter type strings, whether it is instrumented, modifier and visibility flags, and an
 * interceptor description. Every setter stores its value as given. paramLength is a separate field
 * that is never derived from params or checked against it, so the two agree only if callers set
 * them consistently. The visibility flags are independent booleans, so nothing here stops several
 * being true or all being false. ToString prints the parameter array through the statically
 * imported arrayToString.
 */
using System;
using static com.alvirel.ee.util.collections.CollectionHelper;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    using Serializable = AlviRel.Utils.Wrappers.Serializable;

    /// <summary>
    /// Describes a single method found while browsing a class.
    /// </summary>
    internal class MethodBrowseInfo : ITransientOperationResult, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		private string name;
		private string returnType;
		private int paramLength;
		private string[] @params;
		private bool instrumented;
		/// <summary>
		/// The modifier flags below default to false and are each set on their own; nothing here
		/// checks combinations such as abstract together with final.
		/// </summary>
		private bool abstractMethod;
		private bool finalMethod;
		private bool nativeMethod;
		private bool staticMethod;
		private bool synchronizedMethod;
		/// <summary>
		/// The three access flags are separate booleans rather than one value, so callers must set
		/// them consistently.
		/// </summary>
		private bool privateMethod;
		private bool protectedMethod;
		private bool publicMethod;
		/// <summary>
		/// Free text stored as given; this class neither parses nor checks it.
		/// </summary>
		private string interceptorDescription;

		public MethodBrowseInfo()
		{
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}



		public virtual int getParamLength()
		{
			return paramLength;
		}

		public virtual void setParamLength(int paramLength)
		{
			this.paramLength = paramLength;
		}

		/// <summary>
		/// Returns the stored array itself, so edits by the caller change this object.
		/// </summary>
		public virtual string[] getParams()
		{
			return @params;
		}

		/// <summary>
		/// Stores the array reference and leaves paramLength as it was.
		/// </summary>
		public virtual void setParams(string[] @params)
		{
			this.@params = @params;
		}

		public virtual bool isInstrumented()
		{
			return instrumented;
		}

		public virtual void setInstrumented(bool instrumented)
		{
			this.instrumented = instrumented;
		}

		public virtual bool isAbstractMethod()
		{
			return abstractMethod;
		}

		public virtual void setAbstractMethod(bool abstractMethod)
		{
			this.abstractMethod = abstractMethod;
		}

		public virtual bool isFinalMethod()
		{
			return finalMethod;
		}

		public virtual void setFinalMethod(bool finalMethod)
		{
			this.finalMethod = finalMethod;
		}

		public virtual bool isNativeMethod()
		{
			return nativeMethod;
		}

		public virtual void setNativeMethod(bool nativeMethod)
		{
			this.nativeMethod = nativeMethod;
		}

		public virtual bool isStaticMethod()
		{
			return staticMethod;
		}

		public virtual void setStaticMethod(bool staticMethod)
		{
			this.staticMethod = staticMethod;
		}

		public virtual bool isSynchronizedMethod()
		{
			return synchronizedMethod;
		}

		public virtual void setSynchronizedMethod(bool synchronizedMethod)
		{
			this.synchronizedMethod = synchronizedMethod;
		}

		public virtual string getInterceptorDescription()
		{
			return interceptorDescription;
		}

		public virtual void setInterceptorDescription(string interceptorDescription)
		{
			this.interceptorDescription = interceptorDescription;
		}

		public virtual bool isPrivateMethod()
		{
			return privateMethod;
		}

		public virtual void setPrivateMethod(bool privateMethod)
		{
			this.privateMethod = privateMethod;
		}

		public virtual bool isProtectedMethod()
		{
			return protectedMethod;
		}

		public virtual void setProtectedMethod(bool protectedMethod)
		{
			this.protectedMethod = protectedMethod;
		}

		public virtual bool isPublicMethod()
		{
			return publicMethod;
		}

		public virtual void setPublicMethod(bool publicMethod)
		{
			this.publicMethod = publicMethod;
		}

        public virtual string getReturnType()
        {
            return returnType;
        }

        public virtual void setReturnType(string returnType)
        {
            this.returnType = returnType;
        }

		public override string ToString()
		{
            // The array goes through arrayToString because an array's own ToString yields only its
            // type name, not its items.
            return "MethodBrowseInfo{" + "name='" + name + '\'' + ", returnType='" + returnType + '\'' + ", paramLength=" + paramLength + ", params=" + arrayToString(@params) + ", instrumented=" + instrumented + ", abstractMethod=" + abstractMethod + ", finalMethod=" + finalMethod + ", nativeMethod=" + nativeMethod + ", staticMethod=" + staticMethod + ", synchronizedMethod=" + synchronizedMethod + ", privateMethod=" + privateMethod + ", protectedMethod=" + protectedMethod + ", publicMethod=" + publicMethod + ", interceptorDescription='" + interceptorDescription + '\'' + '}';
		}
	}
}
