/*
 * Resolves types and members by name and reads or writes them through reflection, and evaluates
 * dotted getter chains such as "get(int/1).Name" against live objects.
 * invokeSimpleGetterRecursiveWithString splits the chain with parseMethods.
 * invokeSimpleGetterRecursiveWithStringParam then walks each segment, choosing an indexer,
 * property, field or method, and parseParams turns parameter text into argument types and values.
 * Resolved members go into TypeCache.CacheGetterChain under keys built from the type, the name and
 * the argument types. Parsed parameter and generic-argument text is kept in three static
 * concurrent maps, so repeated chains skip both the lookup and the parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Agent.customimpls.java.core.com.alvirel.ee.agent.util.reflect;
using AlviRel.Log;
using AlviRel.Utils.Collections;
using AlviRel.Utils.Reflection;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.util.reflect
{
    public class ReflectionUtility
{
    /// <summary>
    /// Only parseGetterChainMethods uses this constant; parseMethods compares against a literal '.'
    /// instead.
    /// </summary>
    private const char DOT_SEPARATOR = '.';

    /// <summary>
    /// Compares only the simple Name of the direct base type, not FullName and not further
    /// ancestors; the string overload below accepts either name.
    /// </summary>
    public static bool declaresSuperClass(Type cls, StringMatch superClassNameData)
    {
        return superClassNameData.matchString(cls.BaseType.Name);
    }

    /// <summary>
    /// GetInterfaces returns every implemented interface, inherited ones included, so those the
    /// base type implements are removed to keep only the ones this class adds. An interface the
    /// class re-declares that the base also implements is removed as well. Matching uses the simple
    /// Name.
    /// </summary>
    public static bool declaresInterface(Type cls, StringMatch matchIntfData)
    {
        List<Type> interfaces = new List<Type>(cls.GetInterfaces());

        // removing base interfaces
        if (cls.BaseType != null)
        {
            foreach (Type intf in cls.BaseType.GetInterfaces())
            {
                interfaces.Remove(intf);
            }
        }

        // Now check matching
        foreach (Type intf in interfaces)
        {
            if (matchIntfData.matchString(intf.Name))
                return true;
        }

        return false;
    }

    public static bool declaresSuperClass(Type cls, string superClassName)
    {
        return cls.BaseType != null && hasName(cls.BaseType, superClassName);
    }

    /// <summary>
    /// No explicit recursion is needed because GetInterfaces already returns the full set,
    /// including interfaces inherited from base types and from other interfaces, so one pass covers
    /// the whole hierarchy.
    /// </summary>
    public static bool declaresInterfaceRecursively(Type cls, string interfaceName)
    {
        foreach (Type intf in cls.GetInterfaces())
        {
            if (hasName(intf, interfaceName))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the runtime type and each base up to object comparing names, then falls back to
    /// interfaces. Example: for a List&lt;int&gt; and "IList", no class in the chain matches, but
    /// the interface check matches on Name.
    /// </summary>
    public static bool IsAssignableFrom(string className, Object obj)
    {
        for (Type type = obj.GetType(); type != null; type = type.BaseType)
        {
            if (hasName(type, className))
                return true;
        }
        return declaresInterfaceRecursively(obj.GetType(), className);
    }

    /// <summary>
    /// GetCustomAttributes(true) includes inherited attributes. The attribute type's own name is
    /// compared, so "ObsoleteAttribute" matches while "Obsolete" does not.
    /// </summary>
    public static bool hasAnnotation(Type cls, string annotationName)
    {
        foreach (Object attribute in cls.GetCustomAttributes(true))
        {
            if (hasName(attribute.GetType(), annotationName))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Writes a header line with the base type and every interface, then one line per field and
    /// method. DeclaredOnly keeps inherited members out, while static and non-public ones are
    /// included. When BaseType is null the brackets stay empty, because appending a null string
    /// adds nothing.
    /// </summary>
    public static void printClassStructure(Type cls, StringBuilder sb)
    {
        BindingFlags members = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        sb.Append("Class [").Append(cls.FullName).Append("] extends [").Append(cls.BaseType == null ? null : cls.BaseType.FullName).Append("]");
        foreach (Type intf in cls.GetInterfaces())
        {
            sb.Append(" implements [").Append(intf.FullName).Append("]");
        }
        sb.Append(Environment.NewLine);
        foreach (FieldInfo field in cls.GetFields(members))
        {
            sb.Append("  field ").Append(field.FieldType.FullName).Append(' ').Append(field.Name).Append(Environment.NewLine);
        }
        foreach (MethodInfo method in cls.GetMethods(members))
        {
            // Appending the MethodInfo uses its ToString, which gives the return type, the name
            // and the parameter types.
            sb.Append("  method ").Append(method).Append(Environment.NewLine);
        }
    }

    /// <summary>
    /// Exact, case-sensitive match against either the namespace-qualified FullName or the simple
    /// Name. A generic type's Name carries its arity, for example "List`1".
    /// </summary>
    private static bool hasName(Type type, string name)
    {
        return name == type.FullName || name == type.Name;
    }

    public static string getClassSimpleName(Type methodClass)
    {
        return ReflectionUtilityCommon.getClassSimpleName(methodClass);
    }

    public static string getClassName(Object obj)
    {
        return AgentReflectionUtility.getClassName(obj.GetType());
    }

    public static string getClassName(Type type)
    {
        return AgentReflectionUtility.getClassName(type);
    }

		#region Package Private Core Methods   

    /// <summary>
    /// IsAssignableFrom is also true when matchIntf is cls itself or one of its base classes, not
    /// only when it is an interface.
    /// </summary>
    internal static bool implementsInterface(Type cls, Type matchIntf)
    {
        // implemented from System.Core unlike java's implemented using
        // recursion
        return matchIntf.IsAssignableFrom(cls);
    }

    /// <summary>
    /// Activator.CreateInstance needs an accessible parameterless constructor, and the cast throws
    /// if the created object is not a T.
    /// </summary>
    internal static T newInstance<T>(Type type)
			{
        return (T) Activator.CreateInstance(type);
			}

    internal static T defaultValue<T>()
			{
        return default(T);
    }

    /// <summary>
    /// The cache key is built from the type name and property name only, so on a hit the assembly
    /// name is not consulted. On a miss, Type.GetType receives the "Type,Assembly" qualified form
    /// and gives null when the type can't be found, which this method returns.
    /// </summary>
    internal static Object getStaticProperty(string typeName, string propertyName, string assemblyName)
    {
        Type cls = null;
        var key = TypeCache.GetCacheGetterChainKey(typeName, propertyName);
        var prop = TypeCache.CacheGetterChain.Get(key) as PropertyInfo;
        if (prop == null)
        {
            cls = Type.GetType(typeName + "," + assemblyName);
            if (cls == null) return null;
            prop = cls.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            TypeCache.CacheGetterChain.PutIfAbsent(key, prop);
        }

        return prop.GetValue(null);
    }

    /// <summary>
    /// Builds its key from type.FullName, so it shares cache entries with the string overload for
    /// the same type name.
    /// </summary>
    internal static Object getStaticProperty(Type type, string propertyName)
    {
        if (type == null) return null;
        var key = TypeCache.GetCacheGetterChainKey(type.FullName, propertyName);
        var prop = TypeCache.CacheGetterChain.Get(key) as PropertyInfo;
        if (prop == null)
        {
            prop = type.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            TypeCache.CacheGetterChain.PutIfAbsent(key, prop);
        }

        return prop.GetValue(null);
    }

    /// <summary>
    /// Splits a getter chain on dots outside parentheses. Example: "get(string/a.b).Length" gives
    /// ["get(string/a.b)", "Length"]. Parentheses are not counted, so the first ')' ends the
    /// protected region. A backslash and the character after it are both kept, so "a\.b" stays one
    /// segment. Consecutive dots produce empty segments: "a..b" gives ["a", "", "b"]. A trailing
    /// segment is added only when non-empty.
    /// </summary>
    private static string[] parseMethods(string parsedString)
    {
        List<string> methodParams = new List<string>();
        bool quote = false;
        StringBuilder extract = new StringBuilder();
        for (int i = 0; i < parsedString.Length; i++)
        {
            char c = parsedString[i];
            if (c == '\\' && (i + 1) < parsedString.Length)
            {
                extract.Append(c);
                c = parsedString[++i];
            }
            else if (c == '.' && !quote)
            {
                methodParams.Add(extract.ToString().Trim());
                extract = new StringBuilder();
                continue;
            }
            else if (c == '(')
            {
                quote = true;
            }
            else if (c == ')')
            {
                quote = false;
            }
            extract.Append(c);
        }

        if (extract.Length > 0)
        {
            methodParams.Add(extract.ToString().Trim());
        }

        return methodParams.ToArray();
    }

    /// <summary>
    /// Entry point for chain text. secure defaults to true here but to false on the array overload,
    /// so callers going straight to the array form skip the type and method checks unless they ask
    /// for them. A null chain leads to a null result with an error recorded.
    /// </summary>
    internal static Object invokeSimpleGetterRecursiveWithString(Object target, string getterChain,
      DataGathererErrorCheck result = null, bool secure = true)
    {
        var methodParams = getterChain != null ? parseMethods(getterChain) : null;
        return invokeSimpleGetterRecursiveWithStringParam(target, methodParams, result, secure);
    }

    internal static Object invokeSimpleGetterRecursiveWithStringParam(Object transformee, string[] getter,
      DataGathererErrorCheck result = null, bool secure = false)
    {
        // Nothing to evaluate: mark the error sink invalid when one was given and return null.
        if (transformee == null || getter == null || getter.Length == 0)
        {
            if (result != null)
            {
                result.setValid(false);
                result.setErrorMessage("CANNOT EVALUATE: No target or getter specified");
            }

            return null;
        }
				
        object value = transformee;
        // The loop also stops once a segment yields null, so the remaining segments are skipped
        // and null is returned without an error message.
        for (int i = 0; i < getter.Length && value != null; i++)
        {
            string meth = getter[i];

            // A bracketed segment on a value that ArrayUtilsHelper does not report as an array
            // becomes an indexer call when the type has a get_Item matching the parsed argument
            // types. Example: "[string/key]" on a string-keyed dictionary becomes
            // "get_Item(string/key)" and then follows the method path below.
            if (meth.StartsWith("[") && meth.EndsWith("]"))
            {
                // This is a Array type we will resolve the indexOf type first and if not then
                // for try with the get_Item method
                var t = ArrayUtilsHelper.getArrayType(value);
                if (!t.HasValue)
                {
                    string value1 = meth.Substring(1, meth.Length - 2);
                    Type[] k = getParamClassList(value1);
                    if (null != value.GetType().GetMethod("get_Item", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, k, null))
                    {
                        meth = "get_Item(" + value1 + ")";
                    }
                }
            }

            // "this" leaves the current value unchanged and moves to the next segment.
            if (meth.Equals("this")) continue;

            // Only segments still bracketed after the rewrite above reach this branch. Each index
            // goes through int.Parse, which throws on non-numeric text. With several indices the
            // elements are concatenated as text: "[0,2]" on ["a","b","c"] gives "ac", and null
            // elements add "null".
            if (meth.StartsWith("[") && meth.EndsWith("]"))
            {
                // php-agent support the comma seperated indices like getter[0,1,2]
                // Return StringBuilder/string for that index request
                if (!(value is IEnumerable))
                {
                    throw new Exception("Failed to convert  " + (value != null ? value.ToString() : null) + " to an object array");
                }

                string[] i1 = meth.Substring(1, meth.Length - 2).Split(',');
                if (i1.Length > 1)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string i2 in i1)
                    {
                        object o2 = GetAtIndex(value as IEnumerable, int.Parse(i2.Trim()));
                        if (o2 == null)
                        {
                            sb.Append("null");
                        }
                        else
                        {
                            sb.Append(o2);
                        }
                    }

                    value = sb.ToString();
                }
                else
                {
                    value = GetAtIndex(value as IEnumerable, int.Parse(i1[0].Trim()));
                }
            }
            else
            {
                Type cl = value.GetType();
                Type[] argsType = new Type[] { }; //If the method has no parameters, this.GetType().GetMethod("method", types) will never resolve when searching for a method with parameters, as the type array will be of size 0, and search will be for a method with 0 parameters.
                object[] methodInvokeArgs = null;

                // The type check runs before any member lookup, so a rejected type stops the whole
                // chain with null.
                if (secure)
                {
                    // check if this class is not a safe type i.e. someone can run arbitrary code using this class.
                    if (ReflectionSecurity.IsUnsecuredType(cl, result))
                    {
                        return null;
                    }
                }
                
                // Parameter text keeps its closing ')'; parseParams stops on it. Example:
                // "substring(int/1)" gives name "substring", types [int] and values [1]. For "()"
                // the text is ")", which parses to empty arrays, so the lookup targets the
                // zero-argument overload.
                int firstParenth = meth.IndexOf('(');
                if (firstParenth > 0)
                {
                    string parameters = meth.Substring(firstParenth + 1, meth.Length - (firstParenth + 1));
                    if (parameters.Length > 0)
                    {
                        argsType = getParamClassList(parameters);
                        methodInvokeArgs = getParamObjectList(parameters);
                    }

                    meth = meth.Substring(0, firstParenth);
                }

                // Generic arguments come after the parentheses are cut off. Example:
                // "Get<int>(string/a)" gives name "Get", generic args [int] and one string
                // parameter. Only the names accepted by parseGenericArgs can be used.
                int firstAngle = meth.IndexOf('<');
                Type[] methodGenericArgs = new Type[] { }; // Generic type(s) for method.
                if (firstAngle > 0)
                {
                    string genericMethodParameters = meth.Substring(firstAngle + 1, meth.IndexOf('>') - firstAngle - 1);
                    if (genericMethodParameters.Length > 0)
                    {
                        methodGenericArgs = getGenericArgList(genericMethodParameters);
                    }

                    meth = meth.Substring(0, firstAngle);
                }

                // A cached member is dispatched by kind. The key includes the argument types, so
                // overloads with different parameter lists are cached separately.
                var key = TypeCache.GetCacheGetterChainKey(cl, meth, argsType);
                var member = TypeCache.CacheGetterChain.Get(key) as MemberInfo;
                if (member != null)
                {
                    var prop = member as PropertyInfo;
                    if (prop != null)
                    {
                        value = prop.GetValue(value);
                    }
                    else
                    {
                        var field = member as FieldInfo;
                        if (field != null)
                        {
                            value = field.GetValue(value);
                        }
                        else
                        {
                            // The restricted-method check runs again on a cache hit, because the
                            // cached method may have been stored by an evaluation made with secure
                            // off.
                            if (secure)
                            {
                                // check if the method invokes restricted method
                                if (ReflectionSecurity.IsUnsecuredMethod(value.GetType(), meth, result))
                                {
                                    return null;
                                }
                            }
                            
                            var objMethod = member as MethodInfo;
                            value = objMethod.Invoke(value, methodInvokeArgs);
                        }
                    }
                }
                else
                {
                    // Lookup order is property, then field, then method, and the first kind found
                    // under the name is used, so a property wins over a method with the same name.
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

                    // try property getter
                    PropertyInfo prop = cl.GetProperty(meth, flags);
                    if (prop != null)
                    {
                        TypeCache.CacheGetterChain.PutIfAbsent(key, prop);
                        value = prop.GetValue(value);
                    }
                    else
                    {
                        // try field getter, scanning base classes
                        FieldInfo field = cl.GetField(meth, flags);
                        // GetField with NonPublic does not return private fields declared on base
                        // classes. Looking at the direct base reaches one more level, but not
                        // private fields of grandparents.
                        if (field == null && cl.BaseType != null)
                        {
                            field = cl.BaseType.GetField(meth, flags);
                        }

                        if (field != null)
                        {
                            TypeCache.CacheGetterChain.PutIfAbsent(key, field);
                            value = field.GetValue(value);
                        }
                        else
                        {
                            // The method must match argsType exactly; no conversion is tried at
                            // this step.
                            MethodInfo method = cl.GetMethod(meth, flags, null, argsType, null);
                            // When a string target has no matching method and the key equals
                            // StringSplitKey, the call is rerouted to the static
                            // Regex.Split(input, pattern). The string is passed as input and the
                            // single argument as pattern. The method is then cached under the
                            // Regex key, not the string key, so later evaluations come back
                            // through this branch.
                            if (method == null && key == StringSplitKey && cl == typeof(string))
                            {
                                // maybe the target was a string and meant Regex.Split
                                // use Regex.Split(str, regex)
                                cl = typeof(System.Text.RegularExpressions.Regex);
                                meth = "Split";
                                argsType = new[] {typeof(string),typeof(string)};
                                methodInvokeArgs = new object[]{value, methodInvokeArgs[0]};
                               value = null; // Regex needs no context
                                key = TypeCache.GetCacheGetterChainKey(cl, meth, argsType);
                                flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                                method = cl.GetMethod(meth, flags, null, argsType, null);
                            }
                            else
                            {

                                if (secure)
                                {
                                    // check if the method invokes restricted method
                                  if (ReflectionSecurity.IsUnsecuredMethod(value.GetType(), meth, result))
                                  {
                                    return null;
                                  }
                                }
                            }
                            
                            if (method != null)
                            {
                                // MakeGenericMethod throws when the number of generic arguments
                                // parsed from the angle brackets differs from what the method
                                // declares.
                                if (method.ContainsGenericParameters)
                                {
                                    method = method.MakeGenericMethod(methodGenericArgs);
                                }

                                TypeCache.CacheGetterChain.PutIfAbsent(key, method);
                                value = method.Invoke(value, methodInvokeArgs);
                            }
                            else
                            {
																//Try to Fuzzymatch the object still
																var functionMatcher = new FunctionMatcher(meth, methodInvokeArgs);
																var matchedMethods = functionMatcher.GetCompatibleFunctionsFrom(value);
																bool success = true;
																foreach (var matchedMethod in matchedMethods)
																{
																	try { 
																		value = InvokeFunctionOnObject(value, methodInvokeArgs, matchedMethod);
																		success = false;
																		break;
																	}
																	catch (Exception) { }
																}

																if (success)
																{
																	string errorMsg = "Failed to get a property, field or method named " + meth + "  for type " + value.GetType().FullName;

																	if (result != null)
																	{
																		result.setValid(false);
																		result.setErrorMessage(errorMsg);
																	}
																}
                            }
                        }
                    }
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Converts each argument whose runtime type differs from the parameter type with that type's
    /// TypeDescriptor converter. Example: the string "5" for an int parameter becomes 5 through the
    /// Int32 converter. Null arguments pass through unchanged. A converter that cannot handle the
    /// input throws, and the caller's loop moves on to the next candidate.
    /// </summary>
    private static object InvokeFunctionOnObject(object currentObject, object[] args, MethodInfo methodInfo)
    {
      var parameters = methodInfo.GetParameters();
	    var typeConvertedArguments = new System.Object[args.Length];

	    for (int i = 0; i < args.Length; i++)
	    {
		    Type desiredType = parameters[i].ParameterType;
		    object passedObject = args[i];
		    if (passedObject != null && !desiredType.Equals(passedObject.GetType()))
		    {
			    TypeConverter typeConverter = TypeDescriptor.GetConverter(desiredType);
			    typeConvertedArguments[i] = typeConverter.ConvertFrom(passedObject);
		    }
		    else
		    {
			    typeConvertedArguments[i] = passedObject;
		    }
	    }
			return methodInfo.Invoke(currentObject, typeConvertedArguments);
		}

    /// <summary>
    /// Lists use their indexer, which throws for an out-of-range index. Other sequences are
    /// enumerated index+1 steps and give null when they run out. Example: index 2 calls MoveNext
    /// three times and returns the third element.
    /// </summary>
    private static object GetAtIndex(IEnumerable arr, int index)
    {
        if (arr is IList)
        {
            return (arr as IList)[index];
        }
        else
        {
            if (arr != null)
            {
                var enumerator = arr.GetEnumerator();
                for (long i = 0; i < index + 1; i++)
                    if (!enumerator.MoveNext())
                        return null;
                return enumerator.Current;
            }
        }

        return null;
    }

    //Method handling is for (method[...][..etc)
    private static Type[] getGenericArgList(string genericArgStr)
    {
			// Caches parsed generic-argument text. Two threads racing on the same text both parse
			// it and store equal arrays, so the last write is harmless.
			Type[] argListCacheEntry = genericArgCache.get(genericArgStr);
      if (argListCacheEntry == null)
      {
        argListCacheEntry = parseGenericArgs(genericArgStr);
        genericArgCache.put(genericArgStr, argListCacheEntry);
      }

      return argListCacheEntry;
    }

    private static Type[] getParamClassList(string arrayParamStr)
    {
      // parseParams fills paramCache and valuesCache together for the same text, so the first of
      // this method or getParamObjectList to run populates both, and the other is served from
      // cache.
      Type[] argListCacheEntry = paramCache.get(arrayParamStr);
      if (argListCacheEntry == null)
      {
        parseParams(arrayParamStr);
        argListCacheEntry = paramCache.get(arrayParamStr);
      }

      return argListCacheEntry;
    }

    private static Object[] getParamObjectList(string arrayParamStr)
    {
      Object[] paramObjectCacheEntry = valuesCache.get(arrayParamStr);
      if (paramObjectCacheEntry == null)
      {
        parseParams(arrayParamStr);
        paramObjectCacheEntry = valuesCache.get(arrayParamStr);
      }

      return paramObjectCacheEntry;
    }

    /// <summary>
    /// Type names are matched case-insensitively against a fixed set; any other name throws, which
    /// aborts the whole chain evaluation.
    /// </summary>
    private static Type[] parseGenericArgs(string genericArgStr)
    {
      char[] delimiter = ",".ToCharArray();
      string[] splittedStringArray = genericArgStr.Split(delimiter); //for multiple method arguments
      Type[] typeObjArray = new Type[splittedStringArray.Length];
      for (int i = 0; i < splittedStringArray.Length; i++)
      {
        string type = splittedStringArray[i].Trim();
        if (type.Equals("float", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(float);
        }
        else if (type.Equals("double", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(double);
        }
        else if (type.Equals("bool", StringComparison.OrdinalIgnoreCase) || type.Equals("boolean", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(bool);
        }
        else if (type.Equals("int", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(int);
        }
        else if (type.Equals("long", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(long);
        }
        else if (type.Equals("object", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(object);
        }
        else if (type.Equals("string", StringComparison.OrdinalIgnoreCase))
        {
          typeObjArray[i] = typeof(string);
        }
        else
        {
          throw new Exception("Cannot parse generic argument type");
        }
      }

      return typeObjArray;
    }

    /// <summary>
    /// These maps are keyed by the raw parameter text. Entries are only ever added, and because
    /// parseParams writes paramCache and valuesCache together they stay in step for each key.
    /// </summary>
    private static readonly Map<string, Type[]> paramCache = new ConcurrentHashMap<string, Type[]>();
    private static readonly Map<string, Object[]> valuesCache = new ConcurrentHashMap<string, Object[]>();
    private static readonly Map<string, Type[]> genericArgCache = new ConcurrentHashMap<string, Type[]>();

    /// <summary>
    /// Parses comma-separated "type/value" items up to a ')' or the end of the text, starting after
    /// braceIndex. Example: "int/1, string/a b" gives types [int, string] and values [1, "a b"].
    /// Leading spaces are dropped, and spaces just after '/' are absorbed before the value starts.
    /// Inner spaces are kept, but trailing spaces fall outside valueEnd. Only the first '/' splits
    /// type from value, so "string/a/b" gives "a/b".
    /// </summary>
    private static void parseParams(string arrayParamStr, int braceIndex = -1)
    {
      List<Type> types = new List<Type>();
      List<Object> objects = new List<Object>();
      int arrayLen = arrayParamStr.Length;
      int index = braceIndex + 1;

      while (index < arrayLen)
      {
        // search for both ',' and ')'
        StringBuilder builder = new StringBuilder();
        // Named colonIndex, but it records where the '/' separator sits in builder; it stays 0
        // when the item has no slash.
        int colonIndex = 0;
        int valueStart = 0;
        int valueEnd = 0;
        char c = '\x0000';

        while (index < arrayLen)
        {
          c = arrayParamStr[index];
          index++;
          if (c == ',' || c == ')')
          {
            break; // breaks the inner while loop
          }
          else if (Char.IsWhiteSpace(c))
          {
            if (builder.Length > 0)
            {
              builder.Append(c);
            }
          }
          else if (c == '/' && valueStart == 0)
          {
            colonIndex = builder.Length;
            builder.Append(c);
            while (index < arrayLen && Char.IsWhiteSpace(arrayParamStr[index]))
            {
              builder.Append(arrayParamStr[index++]);
            }

            valueStart = builder.Length;
            valueEnd = valueStart;
          }
          else
          {
            // Escapes translate \b, \f, \n, \r and \t. Any other escaped character is taken
            // literally, so "\," puts a comma into the value instead of ending the item.
            if (c == '\\' && index < arrayLen)
            {
              c = arrayParamStr[index];
              index++;
              switch (c)
              {
                case 'b':
                  c = '\b';
                  break;
                case 'f':
                  c = '\f';
                  break;
                case 'n':
                  c = '\n';
                  break;
                case 'r':
                  c = '\r';
                  break;
                case 't':
                  c = '\t';
                  break;
                    //default: will work for everything else like \", \\, ', \/
              }
            }

            builder.Append(c);
            valueEnd = builder.Length;
          }
        }

        // When we are out of the inner loop, it must be the one of the following due to  break statements
        // 1. Got the ',' value
        // 2. Got the ')' value
        // 3. Reached the end of line
				
				if (valueEnd == 0 && c != ',' && types.Count == 0)
				{
					break; // If there is just () in the string break
				}
        //Parse the underlying value defined as '/'
        string paramSpec = builder.ToString();
        // Lower-casing makes type names case-insensitive. An item without a slash has an empty
        // type and goes to the default case. The Convert calls throw FormatException on bad text,
        // and the float and double parses follow the current culture's decimal separator.
        string paramType = paramSpec.Substring(0, colonIndex).ToLower().Trim();
        string paramValue = paramSpec.Substring(valueStart, valueEnd - valueStart);
        Type paramClass;
        Object paramObject;
        switch (paramType)
        {
          case "float":
            paramClass = typeof(float);
            paramObject = Convert.ToSingle(paramValue);
            break;
          case "double":
            paramClass = typeof(double);
            paramObject = Convert.ToDouble(paramValue);
            break;
          case "bool":
          case "boolean":
            paramClass = typeof(bool);
            paramObject = Convert.ToBoolean(paramValue);
            break;
          case "int":
            paramClass = typeof(int);
            paramObject = Convert.ToInt32(paramValue);
            break;
          case "long":
            paramClass = typeof(long);
            paramObject = Convert.ToInt64(paramValue);
            break;
          case "object":
            paramClass = typeof(object);
            paramObject = paramValue;
            break;
          case "char[]":
            paramClass = typeof(char[]);
            paramObject = paramValue.ToCharArray();
            break;
          case "string":
            paramClass = typeof(string);
            paramObject = paramValue;
            break;
          // Unknown or missing type names produce a string holding the whole item text, type
          // prefix included. Example: "x/y" yields the string "x/y", and "abc" yields "abc".
          default:
            //for constructors - eg: "new(3[2]/java.lang.StringBuilder,2[-1]/java.lang.String)
            paramClass = typeof(string);
            paramObject = paramSpec.Substring(0, valueEnd);
            break;
				}

				types.Add(paramClass);
        objects.Add(paramObject);

      }
      // finally put into the parameter cache
      paramCache.put(arrayParamStr, types.ToArray());
      valuesCache.put(arrayParamStr, objects.ToArray());
    }

    /// <summary>
    /// Fields here go through the property-or-field getter, so a property with the same name takes
    /// precedence.
    /// </summary>
    internal static Object getField(Object transformee, string fieldName)
    {
      return getField(transformee, fieldName, false);
    }

    internal static Object getField(Object transformee, string fieldName, bool scanSuperClass)
    {
      return invokeSimplePropertyOrFieldGetter(transformee, fieldName, scanSuperClass);
    }

    public static void setField(Object transformee, string fieldName, Object value)
    {
      invokeSimplePropertyOrFieldSetter(transformee, fieldName, value);
    }

    public static void setField(Object transformee, string fieldName, Object value, bool scanSuperClass)
    {
      invokeSimplePropertyOrFieldSetter(transformee, fieldName, value, scanSuperClass);
    }
    #endregion Package Private Core Methods

    public static Object invokeMethod(Object obj, string name, Type[] types, Object[] paramArray)
    {
      return invokeSimpleMethodGetter(obj, name, types, paramArray);
    }

    public static Object invokeSimpleGetter(Object obj, string methodName)
    {
      return invokeSimpleMethodGetter(obj, methodName, new Type[] { }, null);
    }

    public static Object invokeSimpleMethodGetter(Object obj, string name)
    {
      return invokeSimpleMethodGetter(obj, name, new Type[] { }, null);
    }

    /// <summary>
    /// Exact-signature lookup on the runtime type, cached after the first successful call. If the
    /// cache already holds a non-method member under this key, nothing is invoked and null is
    /// returned. A missing method throws instead of returning null.
    /// </summary>
    public static Object invokeSimpleMethodGetter(Object obj, string name, Type[] types, Object[] paramArray)
    {
      if (obj == null || name == null) { return null; }

      object returnValue = null;
      Type cl = obj.GetType();

      var key = TypeCache.GetCacheGetterChainKey(cl, name, types);

      var member = TypeCache.CacheGetterChain.Get(key) as MemberInfo;
      if (member != null)
      {
        var objMethod = member as MethodInfo;
        if (objMethod != null)
        {
          returnValue = objMethod.Invoke(obj, paramArray);
        }
      }
      else
      {
        MethodInfo method = cl.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
        if (method != null)
        {
          returnValue = method.Invoke(obj, paramArray);
          TypeCache.CacheGetterChain.PutIfAbsent(key, method);
        }
        else
        {
          throw new Exception("Failed to invoke method named " + name + " for type: " + obj.GetType().FullName);
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Properties take precedence over fields. The cache key does not include scanSuperClass, so a
    /// member cached by either mode is reused by the other. A missing member throws; only a null
    /// object or name returns null.
    /// </summary>
    public static Object invokeSimplePropertyOrFieldGetter(Object obj, string name, bool scanSuperClass = false)
    {
      if (obj == null || name == null) { return null; }

      object returnValue = null;
      Type cl = obj.GetType();

      var key = TypeCache.GetCacheGetterChainKey(cl, name);

      var member = TypeCache.CacheGetterChain.Get(key) as MemberInfo;
      if (member != null)
      {
        var prop = member as PropertyInfo;
        if (prop != null)
        {
          returnValue = prop.GetValue(obj);
        }
        else
        {
          var field = member as FieldInfo;
          if (field != null)
          {
            returnValue = field.GetValue(obj);
          }
        }
      }
      else
      {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        if (scanSuperClass)
        {
          flags |= BindingFlags.FlattenHierarchy;
        }

        // property getter should have priority over field
        PropertyInfo prop = cl.GetProperty(name, flags);
        if (prop != null)
        {
          TypeCache.CacheGetterChain.PutIfAbsent(key, prop);
          returnValue = prop.GetValue(obj);
        }
        else
        {
          FieldInfo field = cl.GetField(name, flags);
          if (field == null && cl.BaseType != null)
          {
            field = cl.BaseType.GetField(name, flags);
          }
          if (field != null)
          {
            TypeCache.CacheGetterChain.PutIfAbsent(key, field);
            returnValue = field.GetValue(obj);
          }
          else
          {
            throw new Exception("Failed to get a property or field named " + name + " for type: " + obj.GetType().FullName);
          }
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Returns false only for a null object or name; otherwise it returns true or throws. Writing a
    /// property without a setter throws from SetValue. The member lookup and caching match the
    /// getter, so the two share cache entries for the same type and name.
    /// </summary>
    public static Boolean invokeSimplePropertyOrFieldSetter(Object obj, string name, Object value, bool scanSuperClass = false)
    {
      if (obj == null || name == null) { return false; }

      Type cl = obj.GetType();

      var key = TypeCache.GetCacheGetterChainKey(cl, name);

      var member = TypeCache.CacheGetterChain.Get(key) as MemberInfo;
      if (member != null)
      {
        var prop = member as PropertyInfo;
        if (prop != null)
        {
          prop.SetValue(obj, value);
        }
        else
        {
          var field = member as FieldInfo;
          if (field != null)
          {
            field.SetValue(obj, value);
          }
        }
      }
      else
      {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        if (scanSuperClass)
        {
          flags |= BindingFlags.FlattenHierarchy;
        }

        // property getter should have priority over field
        PropertyInfo prop = cl.GetProperty(name, flags);
        if (prop != null)
        {
          TypeCache.CacheGetterChain.PutIfAbsent(key, prop);
          prop.SetValue(obj, value);
        }
        else
        {
          FieldInfo field = cl.GetField(name, flags);
          if (field == null && cl.BaseType != null)
          {
            field = cl.BaseType.GetField(name, flags);
          }
          if (field != null)
          {
            TypeCache.CacheGetterChain.PutIfAbsent(key, field);
            field.SetValue(obj, value);
          }
          else
          {
            throw new Exception("Failed to set a property or field named " + name + " for type: " + obj.GetType().FullName);
          }
        }
      }
      return true;
    }

    internal static Type classForName(String className)
    {
      // Without an assembly qualifier, Type.GetType searches only the calling assembly and the
      // core library and returns null when the type isn't found.
      return Type.GetType(className);
    }

    /// <summary>
    /// The initialize and clazz arguments are ignored; lookup is the same as the single-argument
    /// form.
    /// </summary>
    public static Type classForName(String className, bool initialize, Type clazz)
    {
      return classForName(className);
    }

    public static string getExceptionName(Type methodClass)
    {
      return ReflectionUtilityCommon.getExceptionFullName(methodClass);
    }

    public static Object getValueFromField(FieldInfo fieldInfo, Object obj)
    {
      return fieldInfo.GetValue(obj);
    }

    public static bool isInstance(Type expectedClass, Object obj)
    {
      return expectedClass.IsInstanceOfType(obj);
    }

    /// <summary>
    /// Splits like parseMethods but by substring: backslash escapes keep both characters in the
    /// segment and exempt the escaped one from all checks. The final segment is always added, even
    /// when empty. Examples: "a(b.c).d" gives ["a(b.c)", "d"], and "" gives [""].
    /// </summary>
    public static string[] parseGetterChainMethods(string getterChain)
    {
      List<string> methodParams = new List<string>();
      bool hitSlash = false;
      bool inQuote = false;
      int start = 0;
      for (int i = 0; i < getterChain.Length; i++)
      {
        if (hitSlash)
        {
          hitSlash = false;
        }
        else
        {
          if (getterChain[i] == '(')
            inQuote = true;
          if (getterChain[i] == ')')
            inQuote = false;
          else if (getterChain[i] == '\\')
          {
            hitSlash = true;
          }
          else if (!inQuote && DOT_SEPARATOR == getterChain[i])
          {
            methodParams.Add(getterChain.Substring(start, i - start).Trim());
            start = i + 1;
          }
        }
      }
      methodParams.Add(getterChain.Substring(start, getterChain.Length - start).Trim());

      return methodParams.ToArray();
    }

    /// <summary>
    /// Looks up attributes of type T, inherited ones included, and returns the first one or
    /// default(T) when there are none. The second parameter is not read.
    /// </summary>
    public static T getSingleAnnotation<T>(ICustomAttributeProvider obj, Type unusedType)
    {
      Object[] fields = obj.GetCustomAttributes(typeof(T), true);

      // Make sure array is 0 size
      if (fields.Length == 0)
        return default(T);

      return (T)fields[0];
    }

    /// <summary>
    /// Only public methods of the runtime type are returned; non-public ones are excluded. The
    /// logger is not used.
    /// </summary>
    public static MethodInfo[] getPublicMethods(Object obj, ILogger logger)
		{
			BindingFlags mTypes = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public;
      return obj.GetType().GetMethods(mTypes); 
    }

    public static Type[] getParameterTypes(MethodInfo method)
    {
      ParameterInfo[] parameters = method.GetParameters();
      Type[] parameterTypes = new Type[parameters.Length];
      for (int i = 0; i < parameters.Length; i ++)
      {
        parameterTypes[i] = parameters[i].ParameterType;
      }
      return parameterTypes;
    }

    public static String getMethodName(MethodInfo method)
    {
      return method.Name;
    }

    /// <summary>
    /// Singleton carrying the NodePropertyListener attribute with id "ReflectionUtility"; the
    /// instance is created eagerly and has no members besides getInstance.
    /// </summary>
    [NodePropertyListener(id = "ReflectionUtility")]
    public class ReflectionUtilityNodeProperty
    {
      private static volatile ReflectionUtilityNodeProperty INSTANCE = new ReflectionUtilityNodeProperty();

      public static ReflectionUtilityNodeProperty getInstance()
      {
        return INSTANCE;
      }
    }

    /// <summary>
    /// Key for string.Split with one string parameter. The chain evaluator compares against it to
    /// send a failed split on a string to Regex.Split.
    /// </summary>
    internal static TypeCache.GetterKey StringSplitKey = new TypeCache.GetterKey(typeof(String).FullName, "Split",
      new []{typeof (String)});
  }
}
