/*
 * Describes one named instrumentation set as a protobuf-net message: an enabled flag, an args
 * string, an allow_multiple flag, class names to ignore, and class matches that each carry their
 * own method matches. The AddClassToInstrument overloads fill in defaults and all end in the
 * overload that takes a StringMatch, a type match and a .NET version; that overload builds the
 * ClassMatch and appends it. AddClassToIgnore appends ignore patterns in the same way. Each add
 * method returns the object it appended, so callers can keep configuring it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    [Serializable, ProtoContract(Name = "Instrumentation")]
    public class Instrumentation : IExtensible
    {
        /// <summary>
        /// Field initializers still run here, so both lists exist even though this constructor does
        /// not call the parameterless one.
        /// </summary>
        public Instrumentation(string name, bool enabled, bool allowMultiple)
        {
            this.name = name;
            this.enabled = enabled;
            this.allow_multiple = allowMultiple;
        }

        /// <summary>
        /// Adds a class to instrument.
        /// </summary>
        /// <param name="className">Full class name.</param>
        public ClassMatch AddClassToInstrument(string className, params MethodMatch[] methodMatches)
        {
            // Fills in an exact-name match, IS_CLASS and DOT_NET_ANY. For example, "A.B" with one
            // MethodMatch yields a ClassMatch on EQUALS "A.B" that holds that one method match.
            return AddClassToInstrument(
                new StringMatch(className, StringMatchType.EQUALS),
                ClassMatchType.IS_CLASS,
                DotNetVersion.DOT_NET_ANY,
                methodMatches);
        }

        /// <summary>
        /// Adds a class to instrument.
        /// </summary>
        /// <param name="className">Full class name.</param>
        /// <param name="typeMatch">Exact/interface/derived match type.</param>
        public ClassMatch AddClassToInstrument(string className, ClassMatchType typeMatch,
                                               params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(
                new StringMatch(className, StringMatchType.EQUALS),
                typeMatch,
                DotNetVersion.DOT_NET_ANY,
                methodMatches);
        }

        /// <summary>
        /// Adds a class to instrument.
        /// </summary>
        /// <param name="className">Full class name.</param>
        /// <param name="typeMatch">Exact/interface/derived match type.</param>
        /// <param name="assemblyVersion">The .NET version context to apply</param>
        public ClassMatch AddClassToInstrument(string className, ClassMatchType typeMatch,
                                               DotNetVersion assemblyVersion, params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(
                new StringMatch(className, StringMatchType.EQUALS),
                typeMatch,
                assemblyVersion,
                methodMatches);
        }

        /// <summary>
        /// Adds a class to instrument.
        /// </summary>
        /// <param name="stringMatch">Class name match.</param>
        /// <param name="typeMatch">Exact/interface/derived match type.</param>
        public ClassMatch AddClassToInstrument(StringMatch stringMatch, ClassMatchType typeMatch,
                                               params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(
                stringMatch,
                typeMatch,
                DotNetVersion.DOT_NET_ANY,
                methodMatches);
        }

        /// <summary>
        /// Shortcut for one class and one method. The method is wrapped in a MethodMatch whose
        /// MethodTransformation carries the interceptor and contextID (-1 when not given), then
        /// routed through the exact-name overload.
        /// </summary>
        public ClassMatch AddClassAndMethodToInstrument(string className, string methodName, string interceptor, int contextID=-1)
        {
            return AddClassToInstrument(className, new MethodMatch(methodName, new MethodTransformation(interceptor, contextID)));
        }

        /// <summary>
        /// There is no duplicate check, so adding the same class twice gives two entries. With no
        /// method matches, params supplies an empty array and the ClassMatch gets none. Passing
        /// null explicitly makes AddRange throw ArgumentNullException.
        /// </summary>
        public ClassMatch AddClassToInstrument(StringMatch stringMatch, ClassMatchType typeMatch,
                                               DotNetVersion assemblyVersion,
                                               params MethodMatch[] methodMatches)
        {
            var classMatch = new ClassMatch(stringMatch, typeMatch, assemblyVersion);
            classMatch.method_matches.AddRange(methodMatches);
            class_matches.Add(classMatch);
            return classMatch;
        }

        /// <summary>
        /// Ignore patterns default to exact matching; pass another StringMatchType to ignore
        /// classes by pattern.
        /// </summary>
        public StringMatch AddClassToIgnore(string className, StringMatchType matchType = StringMatchType.EQUALS)
        {
            var stringMatch = new StringMatch(className, matchType);
            class_ignores.Add(stringMatch);
            return stringMatch;
        }

        /// <summary>
        /// Reassigns the values the field initializers already set. protobuf-net uses this
        /// constructor when reading, so unread fields end up at these defaults, which match the
        /// DefaultValue attributes.
        /// </summary>
        public Instrumentation()
        {
            _name = "";
            _enabled = true;
            _class_ignores = new List<StringMatch>();
            _class_matches = new List<ClassMatch>();
            _args = "";
        }

      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }

      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(true)]
      public bool enabled
      {
        get { return _enabled; }
        set { _enabled = value; }
      }

      /// <summary>
      /// Has only a getter, so protobuf-net fills it while reading by adding to the existing list.
      /// The list must therefore exist before deserialization, which the readonly initializer
      /// guarantees.
      /// </summary>
      [global::ProtoBuf.ProtoMember(3, Name="class_ignores", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<StringMatch> class_ignores
      {
          get { return _class_ignores; }
      }

      [global::ProtoBuf.ProtoMember(4, Name="class_matches", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<ClassMatch> class_matches
      {
        get { return _class_matches; }
      }

      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="args", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string args
      {
        get { return _args; }
        set { _args = value; }
      }

      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="allow_multiple", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(false)]
      public bool allow_multiple
      {
        get { return _allow_multiple; }
        set { _allow_multiple = value; }
      }

      /// <summary>
      /// Gives protobuf-net storage for unrecognised fields, so they are kept across a read and
      /// write.
      /// </summary>
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }

      private bool _allow_multiple;
      private global::ProtoBuf.IExtension extensionObject;
      private string _name = "";
      private bool _enabled = true;
      private readonly List<StringMatch> _class_ignores = new List<StringMatch>();
      private readonly List<ClassMatch> _class_matches = new List<ClassMatch>();
      private string _args = "";
    }
}
