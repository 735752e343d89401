/*
 * Registers MongoDB driver wire-protocol classes for duration interception. Every method match
 * uses a MethodTransformation naming ASimpleDurationInterceptor with 0. The class names cover
 * several driver namespaces (Driver.Core.WireProtocol, Driver.Core.WireProtocol.Messages and
 * Driver.WireProtocol), so one configuration spans different driver layouts. Most method names are
 * matched by substring, and a few are matched exactly where a substring would be too broad.
 */
using System;
using AlviRel.Agent.Conf;
using ProtoBuf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class MongoDBInstrumentor : AInstrumentor
    {
        public MongoDBInstrumentor()
        {
            instrumentation = newXmlGeneratedConf(false);

            // The transformation is declared as IExtensible and cast back to MethodTransformation
            // at each use.
            IExtensible methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            // ClassMatchType.NameStringContains makes the class name a substring test, so any type
            // whose full name contains this string is matched, not only this exact type.
            instrumentation.AddClassToInstrument("MongoDB.Driver.Core.WireProtocol.CommandMessage", ClassMatchType.NameStringContains, new MethodMatch[] { new MethodMatch(new StringMatch("HandleAlviRelTransformation", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            // A fresh transformation is built before each registration, so no two class entries
            // share an instance. Within one entry, all its method matches receive the same
            // instance.
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            instrumentation.AddClassToInstrument("MongoDB.Driver.Core.WireProtocol.Messages.CommandMessage", new MethodMatch[] { new MethodMatch(new StringMatch("HandleAlviRelTransformation", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            instrumentation.AddClassToInstrument("MongoDB.Driver.Core.WireProtocol.InsertMessage", new MethodMatch[] { new MethodMatch(new StringMatch("HandleAlviRelTransformation", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            // The backtick-1 suffix is the metadata name of a generic type with one type
            // parameter, so this matches InsertMessage<T>.
            instrumentation.AddClassToInstrument("MongoDB.Driver.WireProtocol.InsertMessage`1", new MethodMatch[] { new MethodMatch(new StringMatch("ReadMessage", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("WriteMessage", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            instrumentation.AddClassToInstrument("MongoDB.Driver.Core.WireProtocol.ReplyMessage", new MethodMatch[] { new MethodMatch(new StringMatch("HandleAlviRelTransformation", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            instrumentation.AddClassToInstrument("MongoDB.Driver.WireProtocol.ReplyMessage", new MethodMatch[] { new MethodMatch(new StringMatch("ReadMessage", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            // QueryMessage is registered here with the overload that takes no class match type,
            // and again further down with NameStringContains, so each registration contributes its
            // own method matches.
            instrumentation.AddClassToInstrument("MongoDB.Driver.WireProtocol.QueryMessage", new MethodMatch[] { new MethodMatch(new StringMatch("HandleAlviRelTransformation", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("InsertQueryMessage", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            // Substring matching applies to SetRequestId and set_Size, while ReadMessage and
            // WriteMessage use MethodMatchType.Equals. For example, a method named
            // WriteMessageAsync would satisfy a contains test for WriteMessage but not these exact
            // entries.
            instrumentation.AddClassToInstrument("MongoDB.Driver.WireProtocol.WriteMessage", ClassMatchType.NameStringContains, new MethodMatch[] { new MethodMatch(new StringMatch("SetRequestId", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("set_Size", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("ReadMessage"), MethodMatchType.Equals, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("WriteMessage"), MethodMatchType.Equals, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            // Here ReadMessage is a substring match while WriteMessage is exact, the reverse of
            // neither rule being shared across entries.
            instrumentation.AddClassToInstrument("MongoDB.Driver.WireProtocol.QueryMessage", ClassMatchType.NameStringContains, new MethodMatch[] { new MethodMatch(new StringMatch("ReadMessage", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("WriteMessage"), MethodMatchType.Equals, (MethodTransformation)methodXform) });
            methodXform = new MethodTransformation("AlviRel.Agent.Methoddurationinterceptors.ASimpleDurationInterceptor", 0);
            // ExecuteAsync is a substring match and Execute an exact one. A method named
            // ExecuteAsync matches the first entry but not the third. A method named Execute
            // matches only the third, because Execute does not contain ExecuteAsync.
            instrumentation.AddClassToInstrument("MongoDB.Driver.Core.WireProtocol.CommandWireProtocol", ClassMatchType.NameStringContains, new MethodMatch[] { new MethodMatch(new StringMatch("ExecuteAsync", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("CreateCommandOperationMessage", StringMatchType.NameStringContains), MethodMatchType.NameStringContains, (MethodTransformation)methodXform), new MethodMatch(new StringMatch("Execute"), MethodMatchType.Equals, (MethodTransformation)methodXform) });
        }
    }
}
