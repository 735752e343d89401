using System;
using AlviRel.Agent.Conf;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using ClassMatchType = AlviRel.Agent.Conf.ClassMatchType;
using MethodMatchType = AlviRel.Agent.Conf.MethodMatchType;
using StringMatchType = AlviRel.Agent.Conf.StringMatchType;
using DtoStringMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType;
using DtoClassMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchType;


namespace AlviRel.Shared
{
	internal class DtoToConf
	{
		public const string CustomExitPointInterceptorName = "Custom Exit Point";
		public const string POCOInterceptorName = "POCO";
		public const string SEPInterceptorName = "SEP";

		/// <summary>
		/// Converts the string passed in into a ClassMatch. String must be formatted like {classname}.{method signature}, where there is only a single dot in the string
		/// </summary>
		/// <param name="args">Args.</param>
		/// <param name="transformation">Transformation.</param>
		public static ClassMatch ArgsToClassMatch(string args, MethodTransformation transformation)
		{
			// Splits at the last dot: "A.B.Run" gives class "A.B" and method "Run". Input with no
			// dot makes LastIndexOf return -1 and Substring throw.
			string method = args.Substring(args.LastIndexOf(".") + 1);
			string classPattern = args.Substring(0, args.LastIndexOf("."));
			// A trailing dot or leading dot yields an empty part and a null result.
			if(String.IsNullOrEmpty(method) || String.IsNullOrEmpty(classPattern))
			{
				return null;
			}
			MethodMatch methodMatch = new MethodMatch(method, MethodMatchType.Name, transformation);
			var classMatch = new ClassMatch(new AlviRel.Agent.Conf.StringMatch(classPattern, StringMatchType.Equals), ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			classMatch.MethodMatches.Add(methodMatch);
			return classMatch;
		}

		/// <summary>
		/// Converts the POJO into a class match.
		/// </summary>
		/// <returns>The class match.</returns>
		/// <param name="pojo">Pojo.</param>
		/// <param name="transformation">Transformation.</param>
		public static ClassMatch PojoToClassMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition pojo, MethodTransformation transformation)
		{
			MethodMatch methodMatch;
			string[] paramTypes = pojo.getMethodParameterTypes();
			if (paramTypes == null || paramTypes.Length == 0)
			{
				// No parameter types means every overload with this name matches.
				methodMatch = new MethodMatch(pojo.getMethodName(), MethodMatchType.Name, transformation);
			}
			else
			{
				// remove the method name because it could be a constructor and we don't want to include it in the signature check
				methodMatch = new MethodMatch(new AlviRel.Agent.Conf.StringMatch(string.Format(" {0}({1})", pojo.getMethodName(), string.Join(",", paramTypes)), StringMatchType.EndsWith),
					MethodMatchType.Signature, transformation);
			}
			var classMatch = new ClassMatch(new AlviRel.Agent.Conf.StringMatch(pojo.getClassName(), StringMatchType.Equals), DtoClassMatchTypeToPb(pojo.getMatchType()), DotNetVersion.DotNetAny);
			classMatch.MethodMatches.Add(methodMatch);
			return classMatch;
		}

		/// <summary>
		/// Converts the POCO method match dto into a protobuf method match.
		/// If the match pattern is an attribute and the match type is equals, it will convert it into a method match with an attribute match type
		/// </summary>
		/// <param name="dtoMethodMatch">DTO method match.</param>
		/// <param name="transformationContextId">transformation context id</param>
		/// <param name="isServiceEndpoint">If this instrumentation is a SEP instrumentation</param>
		/// <returns></returns>
		public static MethodMatch DtoPocoMethodMatchToPb(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch dtoMethodMatch, int transformationContextId, bool isServiceEndpoint)
		{
		    var transformation = new MethodTransformation(isServiceEndpoint ? SEPInterceptorName : POCOInterceptorName, transformationContextId);
			DtoStringMatchType? typ = dtoMethodMatch.getMatchType();
			// An EQUALS pattern starting with '@' names an attribute; an empty pattern throws on
			// the index.
			if (typ.HasValue && typ.Value == DtoStringMatchType.EQUALS && (dtoMethodMatch.getMatchPattern())[0] == '@')
			{
				// All leading '@' characters are removed, not just the first.
				return new MethodMatch((dtoMethodMatch.getMatchPattern()).TrimStart(new char[]{'@'}), MethodMatchType.Attribute, transformation);
			}else
			{
				return new MethodMatch(DtoStringMatchToPb(dtoMethodMatch), MethodMatchType.Name, transformation);
			}
		}

		/// <summary>
		/// Converts a dto string match into a protobuff string match.
		/// </summary>
		/// <returns>The string match.</returns>
		/// <param name="sm">Sm.</param>
		public static AlviRel.Agent.Conf.StringMatch DtoStringMatchToPb(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch sm)
		{
			// A null pattern becomes an empty string, and the inverse flag is copied whatever the
			// type.
			var pb = new AlviRel.Agent.Conf.StringMatch{ Text = sm.getMatchPattern() ?? String.Empty, Inverse = sm.isInverse() };
			DtoStringMatchType? typ = sm.getMatchType();
			if (typ.HasValue)
			{
				switch(typ.Value)
				{
				case DtoStringMatchType.STARTSWITH:
					pb.MatchType = StringMatchType.StartsWith;
					break;
				case DtoStringMatchType.ENDSWITH:
					pb.MatchType = StringMatchType.EndsWith;
					break;
				case DtoStringMatchType.CONTAINS:
					pb.MatchType = StringMatchType.Contains;
					break;
				case DtoStringMatchType.EQUALS:
					pb.MatchType = StringMatchType.Equals;
					break;
				case DtoStringMatchType.REGEX:
					pb.MatchType = StringMatchType.Regex;
					break;
				case DtoStringMatchType.INLIST:
					pb.MatchType = StringMatchType.InList;
					// getInList must not be null for INLIST, or the loop throws.
					foreach(var item in sm.getInList()) 
					{
						pb.List.Add(item);
					}
					break;
				case DtoStringMatchType.NOT_EMPTY:
					pb.MatchType = StringMatchType.NotEmpty;
					break;
				// An unknown type leaves MatchType at its default.
				default:
					break;
				}
			}
			return pb;
		}

		/// <summary>
		/// Converts a dto class match type into a protobuff class match type.
		/// </summary>
		/// <returns>The class match type.</returns>
		/// <param name="mt">Mt.</param>
		public static ClassMatchType DtoClassMatchTypeToPb(POJOMatchType? mt)
		{
			if(mt.HasValue)
			{
				switch(mt.Value)
				{
					case DtoClassMatchType.MATCHES_CLASS:
						return ClassMatchType.IsClass;
					case DtoClassMatchType.IMPLEMENTS_INTERFACE:
						// Always search all to make sure that we catch all cases.
						return ClassMatchType.ImplementsInterfaceSearchAll;
					case DtoClassMatchType.INHERITS_FROM_CLASS:
						// Always search all to make sure that we catch all cases.
						return ClassMatchType.InheritsSearchAll;
					case DtoClassMatchType.HAS_CLASS_ANNOTATION:
						return ClassMatchType.ClassHasAttribute;
				}
			}
			// A null or unrecognized type falls back to exact class matching.
			return ClassMatchType.IsClass;
		}

		/// <summary>
		/// Converts a CustomExitPointDefinition into a ClassMatch.
		/// </summary>
		/// <returns>The cepd to class match.</returns>
		/// <param name="cepd">Cepd.</param>
		/// <param name="transformationContextId">Transformation context identifier.</param>
		public static ClassMatch CepdToClassMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition cepd, int transformationContextId)
		{
			var pojo = cepd.getInstrumentationPoint().getMethodDefinition();
			var classMatch = new ClassMatch(new AlviRel.Agent.Conf.StringMatch(pojo.getClassName(), StringMatchType.Equals), DtoClassMatchTypeToPb(pojo.getMatchType()), DotNetVersion.DotNetAny);
			string method = pojo.getMethodName();
			string[] paramTypes = pojo.getMethodParameterTypes();
			if (paramTypes == null || paramTypes.Length == 0)
			{
				// With no parameter types all overloads of the method are hooked; otherwise the
				// signature must end with " name(types)".
				classMatch.MethodMatches.Add(new MethodMatch(method, MethodMatchType.Name, CustomExitPointInterceptorName, transformationContextId));
			}
			else
			{
				string signature = string.Join(",", paramTypes);
				// remove the method name because it could be a constructor and we don't want to include it in the signature check
				var matchPattern = new AlviRel.Agent.Conf.StringMatch(string.Format(" {0}({1})", method, signature), StringMatchType.EndsWith);
				classMatch.MethodMatches.Add(new MethodMatch(matchPattern, MethodMatchType.Signature, new MethodTransformation(CustomExitPointInterceptorName, transformationContextId)));
			}
			return classMatch;
		}
    }
}
