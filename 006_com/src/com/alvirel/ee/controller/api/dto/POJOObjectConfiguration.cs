/*
 * Describes one object to be tracked, of the kinds named by the four type constants, with an
 * optional class field, method definition and identifying-name transformer, plus an instance-count
 * flag. The objectType string alone decides the kind: isStaticField, isMethod and isConstructor
 * each compare it with one constant, and there is no such check for the class-name kind. copy
 * builds a new instance, taking the type and flag directly and duplicating each non-null child
 * through its own copy or deepCopy.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System;

namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Pojo object configuration. Maps to POJO_OBJECT_CONFIGURATION in the database.
	/// </summary>
	[Serializable]
	public class POJOObjectConfiguration : APersistentObject
    {
	private const long serialVersionUID = 1L;

	/// <summary>
	/// Values for objectType; the is* checks compare against these exact strings, so case and
	/// spelling must match.
	/// </summary>
	public const string STATIC_FIELD_OBJECT_TYPE = "STATIC_FIELD_OBJECT_TYPE";
        public const string POJO_METHOD_OBJECT_TYPE = "POJO_METHOD_OBJECT_TYPE";
        public const string CONSTRUCTOR_OBJECT_TYPE = "CONSTRUCTOR_OBJECT_TYPE";
		public const string CLASS_NAME_OBJECT_TYPE = "CLASS_NAME_OBJECT_TYPE";

		private string objectType;
		private ClassFieldDefinition classField;
		private POJOMethodDefinition pojoMethod;
		private ObjectDataTransformer identifyingName;
		private bool trackInstanceCount;

		public POJOObjectConfiguration()
	    {

		}

        /// <summary>
        /// Calls Equals on objectType, so the type must be set before any of the three checks is
        /// used.
        /// </summary>
        public virtual bool isStaticField()
        {
            return objectType.Equals(STATIC_FIELD_OBJECT_TYPE);
        }

        public virtual bool isMethod()
        {
            return objectType.Equals(POJO_METHOD_OBJECT_TYPE);
        }

        public virtual bool isConstructor()
        {
            return objectType.Equals(CONSTRUCTOR_OBJECT_TYPE);
        }

		public virtual string getObjectType()
		{
			return objectType;
		}

		public virtual void setObjectType(string objectType)
		{
			this.objectType = objectType;
		}

		public virtual ClassFieldDefinition getClassField()
		{
			return classField;
		}

		public virtual void setClassField(ClassFieldDefinition classField)
		{
			this.classField = classField;
		}

		public virtual POJOMethodDefinition getPojoMethod()
		{
			return pojoMethod;
		}

		public virtual void setPojoMethod(POJOMethodDefinition pojoMethod)
		{
			this.pojoMethod = pojoMethod;
		}

		public virtual bool isTrackInstanceCount()
		{
			return trackInstanceCount;
		}

		public virtual void setTrackInstanceCount(bool trackInstanceCount)
		{
			this.trackInstanceCount = trackInstanceCount;
		}

		/// <summary>
		/// Child objects are copied rather than shared, so changing the copy leaves this object
		/// unchanged.
		/// </summary>
		public override APersistentObject copy()
		{
			// No id or version is carried over here, unlike Property.copy, so the duplicate keeps
			// whatever the constructor leaves.
			POJOObjectConfiguration copy = new POJOObjectConfiguration();
			copy.setObjectType(objectType);
			copy.setTrackInstanceCount(trackInstanceCount);
			if (classField != null)
			{
				// The two definitions go through copy and are cast back to their own types, while
				// identifyingName goes through deepCopy.
				copy.setClassField((ClassFieldDefinition)classField.copy());
			}
			if (pojoMethod != null)
			{
				copy.setPojoMethod((POJOMethodDefinition)pojoMethod.copy());
			}
			if (identifyingName != null)
			{
				copy.setIdentifyingName(identifyingName.deepCopy());
			}
			return copy;
		}

		public virtual ObjectDataTransformer getIdentifyingName()
		{
			return identifyingName;
		}

		public virtual void setIdentifyingName(ObjectDataTransformer identifyingName)
		{
			this.identifyingName = identifyingName;
		}
	}
}
