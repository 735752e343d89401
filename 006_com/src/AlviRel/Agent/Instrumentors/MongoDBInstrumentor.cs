/*
 * Maps MongoDB driver methods to named transformations in two groups. The older API is matched by
 * the tail of each signature on TranslatedQuery subclasses, MongoQueryProvider and
 * MongoCollection, while the newer core driver is matched by full signature on implementations of
 * IChannel. One transformation object can back many entries, and entries for the same class are
 * spread over separate AddClassToInstrument calls. The variable numbers t1 to t16 follow neither
 * creation order nor order of use.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MongoDBInstrumentor : AInstrumentor
    {
        public MongoDBInstrumentor()
        {
            // Instrumentation must be set before the first AddClassToInstrument call, since each
            // registration below is made through it.
            Instrumentation = CreateDefaultInstrumentationInstance();

            // TranslatedQuery:
            var t5 = new MethodTransformation("MongoDB Sync General Query");
            // IsSubClass is chosen here, while the other legacy entries pass no class match type.
            // The EndsWith text starts with a space, the gap between return type and method name,
            // so the return type may be anything while the name must be exactly Execute:
            // System.Object Execute() ends with it, System.Object BulkExecute() does not, and
            // neither does Execute(System.Int32), because the text must end right after the empty
            // parentheses.
            Instrumentation.AddClassToInstrument("MongoDB.Driver.Linq.TranslatedQuery", ClassMatchType.IsSubClass,
                new MethodMatch(new StringMatch(" Execute()", StringMatchType.EndsWith), MethodMatchType.Signature, t5)
            );

            // MongoQueryProvider:
            var t6 = new MethodTransformation("MongoDB Sync Specific Query");
            // The same suffix rule applies: only an Execute with a single
            // System.Linq.Expressions.Expression parameter fits, whatever it returns, and a
            // generic form written as Execute<T1>(...) would not end with this text.
            Instrumentation.AddClassToInstrument("MongoDB.Driver.Linq.MongoQueryProvider",
                new MethodMatch(new StringMatch(" Execute(System.Linq.Expressions.Expression)", StringMatchType.EndsWith), MethodMatchType.Signature, t6)
            );

            // MongoCollection:
            var t1 = new MethodTransformation("MongoDB Sync General");
            // MongoCollection is registered in four separate calls, each with its own
            // transformation; RemoveAll with no arguments is the only method tied to the general
            // one.
            Instrumentation.AddClassToInstrument("MongoDB.Driver.MongoCollection",
                new MethodMatch(new StringMatch(" RemoveAll()", StringMatchType.EndsWith), MethodMatchType.Signature, t1)
            );


            // The specific transformation is shared by Save and Insert, both matched on the
            // three-parameter form taking a System.Type, a System.Object and MongoInsertOptions.
            var t3 = new MethodTransformation("MongoDB Sync Specific");
            Instrumentation.AddClassToInstrument("MongoDB.Driver.MongoCollection",
                new MethodMatch(new StringMatch(" Save(System.Type,System.Object,MongoDB.Driver.MongoInsertOptions)", StringMatchType.EndsWith), MethodMatchType.Signature, t3),
                new MethodMatch(new StringMatch(" Insert(System.Type,System.Object,MongoDB.Driver.MongoInsertOptions)", StringMatchType.EndsWith), MethodMatchType.Signature, t3)
            );

            // The filtered transformation covers Remove only in its form with an IMongoQuery,
            // RemoveFlags and a WriteConcern; a Remove with any other parameter list ends
            // differently and is not caught by this suffix.
            var t2 = new MethodTransformation("MongoDB Sync Filtered");
            Instrumentation.AddClassToInstrument("MongoDB.Driver.MongoCollection",
                new MethodMatch(new StringMatch(" Remove(MongoDB.Driver.IMongoQuery,MongoDB.Driver.RemoveFlags,MongoDB.Driver.WriteConcern)", StringMatchType.EndsWith), MethodMatchType.Signature, t2)
            );

            // Update is matched on the overload that takes an IMongoQuery, an IMongoUpdate and
            // MongoUpdateOptions, and gets the parameterized filtered transformation.
            var t4 = new MethodTransformation("MongoDB Sync Filtered Parameterized");
            Instrumentation.AddClassToInstrument("MongoDB.Driver.MongoCollection",
                new MethodMatch(new StringMatch(" Update(MongoDB.Driver.IMongoQuery,MongoDB.Driver.IMongoUpdate,MongoDB.Driver.MongoUpdateOptions)", StringMatchType.EndsWith), MethodMatchType.Signature, t4)
            );

            // newer (v2) mongodb driver for mongo v3
            var t7 = new MethodTransformation("MongoDB Channel Sync");
            // With t7 above, the channel sync and async transformations are shared by the plain
            // wire operations: t7 backs Delete, GetMore and Query, while t8 backs DeleteAsync,
            // GetMoreAsync and both QueryAsync overloads, which differ only in having five or six
            // Boolean parameters in a row.
            var t8 = new MethodTransformation("MongoDB Channel Async");
            // t9 is used for one Command overload only, the one that starts with DatabaseNamespace
            // and takes no session.
            var t9 = new MethodTransformation("MongoDB Channel Command Sync");
            // t10 backs the two Command overloads that start with an ICoreSession and a
            // ReadPreference; the longer one also takes Type1CommandMessageSection items and an
            // encoder post-processor and passes CommandResponseHandling directly rather than
            // through a Func.
            var t10 = new MethodTransformation("MongoDB Channel Command Sync v2.5.0");
            // t11 covers the two session-less CommandAsync overloads, one with a Func of
            // CommandResponseHandling and one without it.
            var t11 = new MethodTransformation("MongoDB Channel Command Async");
            // t12 mirrors t10 on the asynchronous side: both CommandAsync overloads that begin
            // with ICoreSession and ReadPreference.
            var t12 = new MethodTransformation("MongoDB Channel Command Async v2.5.0");
            // Insert and InsertAsync each get their own transformation and are listed with one
            // signature apiece, generic in T1 and taking a BatchableSource`1<T1>.
            var t13 = new MethodTransformation("MongoDB Channel Insert Sync");
            var t14 = new MethodTransformation("MongoDB Channel Insert Async");
            // Update and UpdateAsync likewise get t15 and t16, one signature each, with identical
            // parameters apart from the Task`1 return.
            var t15 = new MethodTransformation("MongoDB Channel Update Sync");
            var t16 = new MethodTransformation("MongoDB Channel Update Async");
            // ImplementsInterface targets classes implementing IChannel. Unlike the legacy entries
            // above, each of the 18 matches spells out the whole signature, return type, generic
            // placeholder T1 and every parameter type included, as a plain string with
            // MethodMatchType.Signature rather than a suffix.
            Instrumentation.AddClassToInstrument("MongoDB.Driver.Core.Bindings.IChannel", ClassMatchType.ImplementsInterface,
                new MethodMatch("T1 Command<T1>(MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Func`1<MongoDB.Driver.Core.WireProtocol.CommandResponseHandling>,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t9),
                new MethodMatch("T1 Command<T1>(MongoDB.Driver.Core.Bindings.ICoreSession,MongoDB.Driver.ReadPreference,MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,MongoDB.Bson.BsonDocument,System.Func`1<MongoDB.Driver.Core.WireProtocol.CommandResponseHandling>,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t10),
                new MethodMatch("T1 Command<T1>(MongoDB.Driver.Core.Bindings.ICoreSession,MongoDB.Driver.ReadPreference,MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,System.Collections.Generic.IEnumerable`1<MongoDB.Driver.Core.WireProtocol.Messages.Type1CommandMessageSection>,MongoDB.Bson.IO.IElementNameValidator,MongoDB.Bson.BsonDocument,System.Action`1<MongoDB.Driver.Core.WireProtocol.Messages.Encoders.IMessageEncoderPostProcessor>,MongoDB.Driver.Core.WireProtocol.CommandResponseHandling,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t10),
                new MethodMatch("System.Threading.Tasks.Task`1<T1> CommandAsync<T1>(MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t11),
                new MethodMatch("System.Threading.Tasks.Task`1<T1> CommandAsync<T1>(MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Func`1<MongoDB.Driver.Core.WireProtocol.CommandResponseHandling>,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t11),
                new MethodMatch("System.Threading.Tasks.Task`1<T1> CommandAsync<T1>(MongoDB.Driver.Core.Bindings.ICoreSession,MongoDB.Driver.ReadPreference,MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,MongoDB.Bson.BsonDocument,System.Func`1<MongoDB.Driver.Core.WireProtocol.CommandResponseHandling>,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t12),
                new MethodMatch("System.Threading.Tasks.Task`1<T1> CommandAsync<T1>(MongoDB.Driver.Core.Bindings.ICoreSession,MongoDB.Driver.ReadPreference,MongoDB.Driver.DatabaseNamespace,MongoDB.Bson.BsonDocument,System.Collections.Generic.IEnumerable`1<MongoDB.Driver.Core.WireProtocol.Messages.Type1CommandMessageSection>,MongoDB.Bson.IO.IElementNameValidator,MongoDB.Bson.BsonDocument,System.Action`1<MongoDB.Driver.Core.WireProtocol.Messages.Encoders.IMessageEncoderPostProcessor>,MongoDB.Driver.Core.WireProtocol.CommandResponseHandling,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t12),
                new MethodMatch("MongoDB.Driver.WriteConcernResult Delete(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,System.Boolean,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,MongoDB.Driver.WriteConcern,System.Threading.CancellationToken)", MethodMatchType.Signature, t7),
                new MethodMatch("System.Threading.Tasks.Task`1<MongoDB.Driver.WriteConcernResult> DeleteAsync(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,System.Boolean,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,MongoDB.Driver.WriteConcern,System.Threading.CancellationToken)", MethodMatchType.Signature, t8),
                new MethodMatch("MongoDB.Driver.Core.WireProtocol.CursorBatch`1<T1> GetMore<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,System.Int64,System.Int32,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t7),
                new MethodMatch("System.Threading.Tasks.Task`1<MongoDB.Driver.Core.WireProtocol.CursorBatch`1<T1>> GetMoreAsync<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,System.Int64,System.Int32,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t8),
                new MethodMatch("MongoDB.Driver.WriteConcernResult Insert<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Driver.WriteConcern,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,MongoDB.Driver.Core.Misc.BatchableSource`1<T1>,System.Nullable`1<System.Int32>,System.Nullable`1<System.Int32>,System.Boolean,System.Func`1<System.Boolean>,System.Threading.CancellationToken)", MethodMatchType.Signature, t13),
                new MethodMatch("System.Threading.Tasks.Task`1<MongoDB.Driver.WriteConcernResult> InsertAsync<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Driver.WriteConcern,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,MongoDB.Driver.Core.Misc.BatchableSource`1<T1>,System.Nullable`1<System.Int32>,System.Nullable`1<System.Int32>,System.Boolean,System.Func`1<System.Boolean>,System.Threading.CancellationToken)", MethodMatchType.Signature, t14),
                new MethodMatch("MongoDB.Driver.Core.WireProtocol.CursorBatch`1<T1> Query<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Int32,System.Int32,System.Boolean,System.Boolean,System.Boolean,System.Boolean,System.Boolean,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t7),
                new MethodMatch("System.Threading.Tasks.Task`1<MongoDB.Driver.Core.WireProtocol.CursorBatch`1<T1>> QueryAsync<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Int32,System.Int32,System.Boolean,System.Boolean,System.Boolean,System.Boolean,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t8),
                new MethodMatch("System.Threading.Tasks.Task`1<MongoDB.Driver.Core.WireProtocol.CursorBatch`1<T1>> QueryAsync<T1>(MongoDB.Driver.CollectionNamespace,MongoDB.Bson.BsonDocument,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Int32,System.Int32,System.Boolean,System.Boolean,System.Boolean,System.Boolean,System.Boolean,System.Boolean,MongoDB.Bson.Serialization.IBsonSerializer`1<T1>,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,System.Threading.CancellationToken)", MethodMatchType.Signature, t8),
                new MethodMatch("MongoDB.Driver.WriteConcernResult Update(MongoDB.Driver.CollectionNamespace,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,MongoDB.Driver.WriteConcern,MongoDB.Bson.BsonDocument,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Boolean,System.Boolean,System.Threading.CancellationToken)", MethodMatchType.Signature, t15),
                new MethodMatch("System.Threading.Tasks.Task`1<MongoDB.Driver.WriteConcernResult> UpdateAsync(MongoDB.Driver.CollectionNamespace,MongoDB.Driver.Core.WireProtocol.Messages.Encoders.MessageEncoderSettings,MongoDB.Driver.WriteConcern,MongoDB.Bson.BsonDocument,MongoDB.Bson.BsonDocument,MongoDB.Bson.IO.IElementNameValidator,System.Boolean,System.Boolean,System.Threading.CancellationToken)", MethodMatchType.Signature, t16)
            );
        }
    }
}
