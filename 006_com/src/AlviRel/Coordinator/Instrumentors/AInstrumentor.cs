/*
 * Holds the shared rule matching that decides how a method loaded through Mono.Cecil gets
 * rewritten. Subclasses set `config`, fill its class matches from setting strings or POJO method
 * definitions (converted here into ClassMatch/MethodMatch pairs), and then call tryTransform for
 * each method. tryTransform applies the ignore patterns first, then the CLR version filter, class
 * test and method test for each rule. It either returns the first hit or merges every hit into one
 * MethodTransformation, depending on `config.allow_multiple`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.Instrumentors;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using Mono.Cecil;
using Mono.Cecil.Rocks;
using NLog;
using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;

namespace AlviRel.Coordinator.Instrumentors
{
	abstract class AInstrumentor
	{
		private static Logger log = LogManager.GetLogger(LogContext.BCI_SERVICE + "." + typeof(MemoryConfiguration));

		/// <summary>
		/// The ignore patterns come from the configuration's class_ignores, and tryTransform tests
		/// them against the type, not the assembly.
		/// </summary>
		public virtual IEnumerable<StringMatch> assembly_ignores
		{
			get
            {
			    return config.class_ignores;
			}
		}
		
		public virtual IEnumerable<ClassMatch> class_matches
		{
			get
            {
                return config.class_matches;
			}
		}

		/// <summary>
		/// The getters above and tryTransform dereference this, so a subclass must assign `config`
		/// (for example from initializeConfig) before any matching runs.
		/// </summary>
		private Instrumentation _config;
		public virtual Instrumentation config
		{
			get { return _config; }
			protected set { _config = value; }
		}
		
		/// <summary>
		/// The base returns false, so initializeConfig passes true as its second argument unless a
		/// subclass overrides this.
		/// </summary>
		public virtual bool addPojoInstrumentation 
		{
			get { return false; }
		}

		/// <summary>
		/// Splits at the last separator: with a dot separator, "Pkg.Svc.Run" gives type "Pkg.Svc"
		/// (matched with EQUALS) and method "Run" (matched by name). It returns null when there is
		/// no separator or when either side is empty.
		/// </summary>
		protected static ClassMatch convertSimpleMethodName(string fqName, MethodTransformation transform)
		{
			if (fqName.LastIndexOf(Constants.FQCN_SEPARATOR) < 0)
			{
				return null;
			}

			IEnumerable<char> methodSimpleName = fqName.Substring(fqName.LastIndexOf(Constants.FQCN_SEPARATOR) + 1);
		    IEnumerable<char> typeSimpleName = fqName.Substring(0, fqName.LastIndexOf(Constants.FQCN_SEPARATOR));

			// The method part is empty when the separator is the last character, and the type part
			// is empty when it is the first.
			if (string.IsNullOrEmpty(methodSimpleName as string))
			{
				return null;
			}

		    if (string.IsNullOrEmpty(typeSimpleName as string))
			{
				return null;
			}

            MethodMatch _method_match = new MethodMatch((string)methodSimpleName, MethodMatchType.MATCHES_NAME, transform);

	        ClassMatch _class_match = new ClassMatch(new StringMatch((string)typeSimpleName, StringMatchType.EQUALS));

            _class_match.method_matches.Add(_method_match);

		    return _class_match;
		}

		/// <summary>
		/// The setting key is the runtime class name of the concrete subclass, so each instrumentor
		/// reads only its own comma-separated entry, for example "A.B.Run, C.D.Stop".
		/// </summary>
		protected void addClassMatches(IDictionary<string, string> settingMap, MethodTransformation transform)
		{
		    string methodList;
		    if (settingMap.TryGetValue(GetType().Name, out methodList))
		    {
		        string[] a_methodList = methodList.Split(',');

                for (int i = 0, totalLength = a_methodList.Length; i < totalLength; ++i)
                {
                    // Trimming lets entries be written with spaces after the commas. Entries that
                    // convertSimpleMethodName rejects are skipped without notice.
                    string methodName = a_methodList[i].Trim();
                    ClassMatch _class_match = convertSimpleMethodName(methodName, transform);
                    if (_class_match != null)
                    {
                        // Appends to config.class_matches, so `config` must already be set.
                        config.class_matches.Add(_class_match);
                    }
                }
		    }
		}

		/// <summary>
		/// With no parameter types the rule matches on the method name alone. Otherwise it builds a
		/// signature: method "Send" with types ["String","Int32"] becomes "Send(String,Int32)", and
		/// that text is matched with ENDSWITH against the method signature.
		/// </summary>
		protected static ClassMatch convertMethod(POJOMethodDefinition method, MethodTransformation transform)
		{
			IEnumerable<string> methodParameterTypes = method.getMethodParameterTypes();
			if (methodParameterTypes == null || methodParameterTypes.Count() == 0)
			{
                MethodMatch _method_match = new MethodMatch(method.getMethodName(), MethodMatchType.MATCHES_NAME, transform);
				return convertMethod0(method.getClassName(), method.getMatchType(), _method_match);
			}
			else
			{
				string methodNameWithSignature = string.Format("{0}({1})", method.getMethodName(), string.Join(",", methodParameterTypes.ToArray()));
				MethodMatch _method_match = new MethodMatch(new StringMatch(methodNameWithSignature, StringMatchType.ENDSWITH), MethodMatchType.MATCHES_NAME_SIGNATURE, transform);
				return convertMethod0(method.getClassName(), method.getMatchType(), _method_match);
			}
		}

	    /// <summary>
	    /// The class name is matched with EQUALS, and the POJO match type is mapped through
	    /// transform to choose how the type is tested.
	    /// </summary>
	    private static ClassMatch convertMethod0(string className, POJOMatchType? matchType, MethodMatch method)
		{
	        ClassMatch _class_match = new ClassMatch(new StringMatch(className, StringMatchType.EQUALS), transform(matchType));

			_class_match.method_matches.Add(method);

			return _class_match;
		}

		/// <summary>
		/// Copies the text and the inverse flag, then maps the match type one to one. A match type
		/// not listed leaves match_type at the value a new StringMatch starts with.
		/// </summary>
		protected static StringMatch convert(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch matchPattern)
		{
		    StringMatch _match = new StringMatch();
            _match.text = matchPattern.getMatchPattern();
            _match.inverse = matchPattern.isInverse();
			
		    var _matchType = matchPattern.getMatchType();
            switch (_matchType)
			{
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.STARTSWITH:
                    _match.match_type = StringMatchType.STARTSWITH;
					break;
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.ENDSWITH:
                    _match.match_type = StringMatchType.ENDSWITH;
					break;
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.CONTAINS:
                    _match.match_type = StringMatchType.CONTAINS;
					break;
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.EQUALS:
                    _match.match_type = StringMatchType.EQUALS;
					break;
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.REGEX:
                    _match.match_type = StringMatchType.REGEX;
					break;
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.INLIST:
                    _match.match_type = StringMatchType.INLIST;
                    // Only INLIST copies the pattern's list entries into the new match.
                    IEnumerable<string> list = matchPattern.getInList();
					foreach (string str in list)
                        _match.list.Add(str);
					break;
				case com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType.NOT_EMPTY:
                    _match.match_type = StringMatchType.NOT_EMPTY;
					break;
				default:
					break;
			}
            return _match;
		}

	    /// <summary>
	    /// A null or unlisted POJO match type falls back to MATCHES_CLASS.
	    /// </summary>
	    protected static ClassMatchType transform(POJOMatchType? typeMatch)
	    {
	        switch (typeMatch)
	        {
                case POJOMatchType.MATCHES_CLASS:
                    return ClassMatchType.MATCHES_CLASS;
                case POJOMatchType.IMPLEMENTS_INTERFACE:
                    return ClassMatchType.IMPLEMENTS_INTERFACE;
                case POJOMatchType.INHERITS_FROM_CLASS:
                    return ClassMatchType.INHERITS_FROM_CLASS;
                case POJOMatchType.HAS_CLASS_ANNOTATION:
                    return ClassMatchType.HAS_CLASS_ANNOTATION;
                default:
                    return ClassMatchType.MATCHES_CLASS;
	        }
	    }

		/// <summary>
		/// has_partial_match becomes true once any rule's class test passes, even when none of its
		/// methods match. This lets callers tell "type recognised" apart from "method selected".
		/// </summary>
		public MethodTransformation tryTransform(AssemblyDefinition assembly, TypeDefinition type, MethodDefinition method, out bool has_partial_match)
		{
			has_partial_match = false;

			// Ignore patterns win over every match rule: an ignored type returns null before any
			// class rule is tried.
			foreach (var ignore in assembly_ignores)
			{
				if (TypeTools.matchTypeAgainstStringPattern(type, ignore))
				{
					return null;
				}
			}

			MethodTransformation overall_transform = null;

		    foreach (ClassMatch class_match in class_matches)
			{
			    // Rules tagged v4_0 or v2_0_3_5 apply only to assemblies of that CLR. Rules with
			    // any other version value apply to all assemblies.
			    switch (class_match.assembly_version)
				{
                    case DotNetVersion.v4_0:
						if (!TypeTools.is_clrv4(assembly))
						{
							continue;
						}
						break;
                    case DotNetVersion.v2_0_3_5:
						if (!TypeTools.is_clrv2(assembly))
						{
							continue;
						}
						break;
				}

			    bool matchesClass = false;

                // Each class match type calls its own TypeTools test. An unlisted type never
                // matches, so that rule is skipped.
                switch (class_match.type_match)
                {
                    case ClassMatchType.MATCHES_CLASS:
                        matchesClass = TypeTools.matchTypeAgainstStringPattern(type, class_match.name_match);
                        break;
                    case ClassMatchType.MATCHES_NAMESPACE:
                        matchesClass = TypeTools.matchNamespaceAgainstStringPattern(type, class_match.name_match);
                        break;
                    case ClassMatchType.HAS_CLASS_ANNOTATION:
                        matchesClass = TypeTools.classHasCustomAttribute(type, class_match.name_match);
                        break;
                    case ClassMatchType.IMPLEMENTS_INTERFACE:
                        matchesClass = TypeTools.implementsInterface(type, class_match.name_match);
                        break;
                    case ClassMatchType.EXTENDS_CLASS:
                        matchesClass = TypeTools.extendsClass(type, class_match.name_match);
                        break;
                    case ClassMatchType.INHERITS_FROM_CLASS:
                        matchesClass = TypeTools.inheritsFromClass(type, class_match.name_match);
                        break;
                    case ClassMatchType.INHERITS_FROM_INTERFACE:
                        matchesClass = TypeTools.inheritsFromInterface(type, class_match.name_match);
                        break;
                    case ClassMatchType.MATCHES_FULL_NAME:
                        matchesClass = TypeTools.matchFullNameAgainstStringPattern(type, class_match.name_match);
                        break;
                    default:
                        matchesClass = false;
                        break;
                }

				if (!matchesClass)
				{
					continue;
				}

				has_partial_match = true;

			    // Every method rule of a matched class is tried in order. An unlisted method match
			    // type counts as no match.
			    foreach (MethodMatch method_match in class_match.method_matches)
			    {
                    bool matchesMethod = false;

                    switch (method_match.type_match)
                    {
                        case MethodMatchType.MATCHES_NAME_SIGNATURE:
                            matchesMethod = TypeTools.matchMethodSignatureAgainstStringPattern(method, method_match.name_match);
                            break;
                        case MethodMatchType.MATCHES_NAME:
                            matchesMethod = TypeTools.matchMethodNameAgainstStringPattern(method, method_match.name_match);
                            break;
                        case MethodMatchType.HAS_ARGUMENT:
                            matchesMethod = TypeTools.hasArgumentOfType(method, method_match.name_match);
                            break;
                        case MethodMatchType.CONTAINS_CALL:
                            matchesMethod = TypeTools.invokes_method(method, method_match.name_match);
                            break;
                        default:
                            matchesMethod = false;
                            break;
                    }

					if (!matchesMethod)
					{
						continue;
					}

					// The merge happens before the allow_multiple check. In the single-match case
					// its result is discarded and the hit's own transformation object is returned.
					overall_transform = mergeTransformations(overall_transform, method_match.transformation);

					if (!config.allow_multiple)
					{
						// we won't be doing additional transformations to this method.
						return method_match.transformation;
					}
				}
			}

			// This is null when no method rule matched. Otherwise it is the merged result of all
			// hits across all matching class rules.
			return overall_transform;
		}

		/// <summary>
		/// When first is null, a new transformation takes second's type and lists. When the types
		/// are equal, second's interceptors and context ids are appended to first in place. When
		/// the types differ, second is dropped with a warning and first is returned unchanged.
		/// </summary>
		private MethodTransformation mergeTransformations(MethodTransformation first, MethodTransformation second)
		{
			MethodTransformation transform = first ?? new MethodTransformation();
			if (first == null)
			{
				transform.type = second.type;
			}
			else if (second.type != first.type)
			{
				log.Warn("Combining two different transformation types... could create undesirable effects.");
				return first;
			}
		    transform.interceptors.AddRange(second.interceptors);
		    transform.context_ids.AddRange(second.context_ids);
			return transform;
		}

		/// <summary>
		/// The name is the runtime subclass name, the same key that addClassMatches looks up in the
		/// setting map.
		/// </summary>
		protected Instrumentation initializeConfig(bool deactivated = false)
		{
			return new Instrumentation(GetType().Name, !this.addPojoInstrumentation, deactivated);
		}
	}
	
}
