/*
 * Renders a MongoDB object as masked text for snapshots. The static constructor finds the BSON
 * serializer registry and a non-generic one-parameter GetSerializer on it through reflection, so
 * MongoDB.Bson is needed only at runtime. ToString then renders generic objects that have a Render
 * method through that serializer and registry, and hands anything else to ObjectExtension.
 */
using System;
using System.Reflection;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoObjectWrapper
    {
        private readonly object _target;

        private static readonly MethodInfo SerializerGetterMethod;
        private static readonly object BsonSerializerRegistry;

        static MongoObjectWrapper()
        {
            var bsonSeriazlierType = Type.GetType("MongoDB.Bson.Serialization.BsonSerializer, MongoDB.Bson");

            if (bsonSeriazlierType != null)
            {
                try
                {
                    BsonSerializerRegistry = bsonSeriazlierType.GetProperty("SerializerRegistry").GetValue(null, null);
                    foreach (MethodInfo method in BsonSerializerRegistry.GetType().GetMethods())
                    {
                        if (method.Name == "GetSerializer" && !method.IsGenericMethod && method.GetParameters().Length == 1)
                        {
                            SerializerGetterMethod = method;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // GetSerializer stays null, so ToString falls back to the plain ToString
                    // result.
                    SerializerGetterMethod = null;
                }
            }
        }

        public MongoObjectWrapper(object target)
        {
            _target = target;
        }

        public override string ToString()
        {
            string masked = "null";
            if (_target != null)
            {
                // Plain ToString result, kept when the serializer was not found.
                masked = _target.ToString();
                if (SerializerGetterMethod != null)
                {
                    // PHP-16672: this is similar to the ObjectExtension.ToStringThroughBinary
                    // the reason is to cover the compiled command we used.
                    // Filter and sort
                    MethodInfo renderMethod = _target.GetType().GetMethod("Render");
                    // Exceptions from these reflective calls are not caught inside ToString.
                    if (_target.GetType().IsGenericType && renderMethod != null)
                    {
                        // The first generic argument picks the serializer that is passed to Render
                        // along with the registry.
                        Type firstGenericArgType = _target.GetType().GetGenericArguments()[0];
                        var serializer = SerializerGetterMethod.Invoke(BsonSerializerRegistry, new object[] { firstGenericArgType });
                        var rendered = renderMethod.Invoke(_target, new object[] { serializer, BsonSerializerRegistry });
                        // string.Format turns a null render result into an empty string before
                        // masking.
                        masked = string.Format("{0}", rendered).MaskMongoDbCommandJsonIfNeeded();
                    }
                    else
                    {
                        masked = new ObjectExtension(_target).MaskStringIfNeeded();
                    }
                }
            }
            return masked;
        }
    }
}
