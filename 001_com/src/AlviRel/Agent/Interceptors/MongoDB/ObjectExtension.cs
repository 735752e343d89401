/*
 * Renders a MongoDB.Bson-serializable object as JSON text through reflection, so the agent binds
 * to MongoDB.Bson only at runtime. The static constructor looks up ToJson, the BsonBinaryWriter
 * constructor, and BsonSerializer's Serialize and Deserialize, stopping with a warning at the
 * first one missing; IsCorrectlyInitialized is set only when all are found. ToString needs only
 * ToJson, while ToStringThroughBinary serializes the object to BSON in memory, reads it back and
 * renders that result with ToJson.
 */
using System;
using System.IO;
using System.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class ObjectExtension
    {
        /// <summary>
        /// Bound before the other members, so it can be set even when IsCorrectlyInitialized stays
        /// false.
        /// </summary>
        private static readonly MethodInfo ToJsonMethod;
        private static readonly ConstructorInfo BsonBinaryWriterConstructor;
        private static MethodInfo BsonSerializerSerializeMethod;
        private static MethodInfo BsonSerializerDerializeMethod;

        /// <summary>
        /// True only when every lookup below succeeded; ToStringThroughBinary refuses to convert
        /// otherwise.
        /// </summary>
        private static readonly bool IsCorrectlyInitialized;

        private readonly object _target;

        private static readonly LazyLogger Log;

        static ObjectExtension()
        {
            Log = new LazyLogger("com.alvirel.tm.ObjectExtension");

            var bsonExtensionMethodsType = Type.GetType("MongoDB.Bson.BsonExtensionMethods, MongoDB.Bson");
            if (bsonExtensionMethodsType == null)
            {
                Log.Warn("Unable to find MongoDB.Bson.BsonExtensionMethods, MongoDB.Bson");
                return;
            }

            foreach (var methodInfo in bsonExtensionMethodsType.GetMethods())
            {
                // Accepts the six-parameter ToJson whose last four parameters are optional;
                // ToString passes the object, its type and four nulls.
                if ("ToJson" == methodInfo.Name && methodInfo.GetParameters().Length == 6 &&
                    methodInfo.GetParameters()[2].IsOptional && methodInfo.GetParameters()[3].IsOptional &&
                    methodInfo.GetParameters()[4].IsOptional && methodInfo.GetParameters()[5].IsOptional)
                {
                    ToJsonMethod = methodInfo;
                    break;
                }
            }

            if (ToJsonMethod == null)
            {
                Log.Warn("Unable to find MongoDB.Bson.BsonExtensionMethods::ToJson method");
                return;
            }

            var bsonBinaryWriterType = Type.GetType("MongoDB.Bson.IO.BsonBinaryWriter, MongoDB.Bson");
            if (bsonBinaryWriterType == null)
            {
                Log.Warn("Unable to find MongoDB.Bson.IO.BsonBinaryWriter, MongoDB.Bson");
                return;
            }

            // GetConstructor matches a single parameter of exactly type MemoryStream.
            BsonBinaryWriterConstructor = bsonBinaryWriterType.GetConstructor(new[] { typeof(MemoryStream) });
            if (BsonBinaryWriterConstructor == null)
            {
                // A missing constructor stops initialization, so IsCorrectlyInitialized stays false.
                Log.Warn("Unable to find expected constructor for MongoDB.Bson.IO.BsonBinaryWriter");
                return;
            }

            var bsonSeriazlierType = Type.GetType("MongoDB.Bson.Serialization.BsonSerializer, MongoDB.Bson");
            if (bsonSeriazlierType == null)
            {
                Log.Warn("Unable to find MongoDB.Bson.Serialization.BsonSerializer, MongoDB.Bson");
                return;
            }

            foreach (var methodInfo in bsonSeriazlierType.GetMethods())
            {
                // Only the first matching overload is kept for each method; later matches are
                // skipped by the null checks.
                if (BsonSerializerSerializeMethod == null && "Serialize" == methodInfo.Name)
                {
                    var parameters = methodInfo.GetParameters();
                    // Serialize must start with (IBsonWriter, Type, object).
                    if (parameters.Length >= 3 && parameters[0].ParameterType.FullName == "MongoDB.Bson.IO.IBsonWriter" &&
                        parameters[1].ParameterType == typeof(Type)
                        && parameters[2].ParameterType == typeof(object))
                    {
                        var reject = false;
                        // Every parameter past the third must have a default value, since
                        // ToStringThroughBinary fills those slots with Type.Missing; an overload
                        // with one extra defaulted parameter is accepted, while one with a
                        // required fourth parameter is rejected.
                        for (var i = 3; i < parameters.Length; i++)
                        {
                            if ((parameters[i].Attributes & ParameterAttributes.HasDefault) == 0)
                            {
                                reject = true;
                                break;
                            }
                        }

                        if (!reject)
                        {
                            BsonSerializerSerializeMethod = methodInfo;
                        }
                    }
                }
                else if (BsonSerializerDerializeMethod == null && "Deserialize" == methodInfo.Name)
                {
                    var parameters = methodInfo.GetParameters();
                    // Deserialize must start with (Stream, Type), and, as above, every later
                    // parameter must have a default.
                    if (parameters.Length >= 2 && parameters[0].ParameterType == typeof(Stream) &&
                        parameters[1].ParameterType == typeof(Type))
                    {
                        var reject = false;
                        for (var i = 2; i < parameters.Length; i++)
                        {
                            if ((parameters[i].Attributes & ParameterAttributes.HasDefault) == 0)
                            {
                                reject = true;
                                break;
                            }
                        }

                        if (!reject)
                        {
                            BsonSerializerDerializeMethod = methodInfo;
                        }
                    }
                }
            }

            if (BsonSerializerSerializeMethod == null)
            {
                Log.Warn("Unable to find MongoDB.Bson.Serialization.BsonSerializer::Serialize method");
                return;
            }

            if (BsonSerializerDerializeMethod == null)
            {
                Log.Warn("Unable to find MongoDB.Bson.Serialization.BsonSerializer::Deserialize method");
                return;
            }

            IsCorrectlyInitialized = true;
        }

        public ObjectExtension(object target)
        {
            _target = target;
        }

        public override string ToString()
        {
            string masked = "null";
            if (_target != null)
            {
                masked = _target.ToString();
                // ToString checks only ToJsonMethod, so it still converts when the binary path is
                // unavailable.
                if (ToJsonMethod != null)
                {
                    try
                    {
                        // ToJson receives the object, its runtime type and null for the four
                        // optional parameters.
                        masked = (string)ToJsonMethod.Invoke(null, new[] { _target, _target.GetType(), null, null, null, null });
                    }
                    catch (Exception e)
                    {
                        // A failed conversion returns a message with the exception text instead of
                        // throwing.
                        masked = string.Format("Error '{0}' transorming {1} to Json", e, _target);
                    }
                }
            }
            return masked;
        }

        public string ToStringThroughBinary()
        {
            string masked = "null";
            if (_target != null)
            {
                // A non-null target with incomplete initialization gets a fixed message, logged at
                // debug level.
                if (!IsCorrectlyInitialized)
                {
                    masked = "Unable to transform response";
                    Log.Debug("Unable to transform response as static ctor has not binded types/methods");
                    return masked;
                }
                // PHP-16672:Use MongoDB.Bson.BsonExtensionMethods.ToJson that ToString the BSON to JSON
                // convert the _target to a bson serliazed binary stream. only with this stream data we
                // will get the ToJson work. Here why BsonSerializer is needed and resulting in whole logic as follow
                using (var memoryStream = new MemoryStream())
                {
                    // The writer is created outside the try, so a failure constructing it is not
                    // caught here; it is cast to IDisposable and disposed before the stream it
                    // writes to.
                    using (var bsonBinaryWriter = (IDisposable)BsonBinaryWriterConstructor.Invoke(new object[] { memoryStream }))
                    {
                        try
                        {
                            // The array is sized to the bound overload's parameter count, and
                            // Type.Missing in the extra slots lets reflection use their default
                            // values.
                            var serializeParams = new object[BsonSerializerSerializeMethod.GetParameters().Length];
                            serializeParams[0] = bsonBinaryWriter;
                            serializeParams[1] = _target.GetType();
                            serializeParams[2] = _target;
                            for (var i = 3; i < serializeParams.Length; i++)
                            {
                                serializeParams[i] = Type.Missing;
                            }

                            BsonSerializerSerializeMethod.Invoke(null, serializeParams);
                            // Rewinds so Deserialize reads the bytes just written from the start.
                            memoryStream.Position = 0;
                            var deserializeParams = new object[BsonSerializerDerializeMethod.GetParameters().Length];
                            deserializeParams[0] = memoryStream;
                            // Reading back as object, then rendering with ToJson using that
                            // result's runtime type, makes the JSON follow the BSON bytes rather
                            // than the original object's type.
                            deserializeParams[1] = typeof(object);
                            for (var i = 2; i < deserializeParams.Length; i++)
                            {
                                deserializeParams[i] = Type.Missing;
                            }

                            var document = BsonSerializerDerializeMethod.Invoke(null, deserializeParams);
                            masked = (string)ToJsonMethod.Invoke(null, new[] { document, document.GetType(), null, null, null, null });
                        }
                        catch (Exception e)
                        {
                            // Each failure in serialization or rendering is logged at warn level,
                            // and a fixed message without the exception text is returned.
                            Log.Warn(e, "Error transforming BSON to JSON");
                            masked = "Error transforming BSON to JSON";
                        }
                    }
                }
            }
            return masked;
        }

    }
}
