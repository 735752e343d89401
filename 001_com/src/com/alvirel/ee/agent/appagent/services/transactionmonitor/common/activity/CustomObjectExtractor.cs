using System;
using System.Text.RegularExpressions;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	/// <summary>
	/// Pulls one value out of an intercepted call for a POJO split step. The operation type is a
	/// POJOSplitOperation code; the operation string is its argument:
	/// PARAM (1) "index" or "index.getterChain", e.g. "0" or "1.getCustomer().getName()";
	/// INSTANCE (2) a getter chain on the invoked object; CLASS_NAME (3), SIMPLE_CLASS_NAME (4),
	/// THREAD_ID (5), THREAD_NAME (6), METHOD_NAME (7), SIMPLE_CLASS_NAME_METHOD_NAME (8) and
	/// CLASS_NAME_METHOD_NAME (9) take no argument.
	/// </summary>
	public class CustomObjectExtractor
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomObjectExtractor");

		private const int PARAM = 1;
		private const int INSTANCE = 2;
		private const int CLASS_NAME = 3;
		private const int SIMPLE_CLASS_NAME = 4;
		private const int THREAD_ID = 5;
		private const int THREAD_NAME = 6;
		private const int METHOD_NAME = 7;
		private const int SIMPLE_CLASS_NAME_METHOD_NAME = 8;
		private const int CLASS_NAME_METHOD_NAME = 9;

		/// <summary>
		/// Compiler-generated names end in a counter that changes between builds: Java lambdas
		/// ("Foo$$Lambda$12/0x1f"), C# closures ("&lt;&gt;c__DisplayClass5_0") and lambda or iterator
		/// methods ("&lt;Run&gt;b__0_1", "&lt;Run&gt;d__3").
		/// </summary>
		private static readonly Regex GENERATED_SUFFIX = new Regex(@"(\$\$Lambda)\$.*$|(<>c__DisplayClass|>b__|>d__)[0-9_]+$", RegexOptions.Compiled);

		private readonly int operationType;
		private readonly string operation;

		public CustomObjectExtractor(int operationType, string operation)
		{
			this.operationType = operationType;
			this.operation = operation;
		}

		/// <summary>
		/// The value, or null when it cannot be had (missing parameter, failing getter, unknown
		/// operation type). Failures are logged at debug level with the rule name.
		/// </summary>
		public virtual object extractValue(object invokedObject, string className, string methodName, object[] paramValues, string definitionName)
		{
			try
			{
				switch (operationType)
				{
					case PARAM:
						return extractFromParameter(paramValues, definitionName);
					case INSTANCE:
						return applyGetterChain(invokedObject, operation);
					case CLASS_NAME:
						return className;
					case SIMPLE_CLASS_NAME:
						return simpleClassName(className);
					case THREAD_ID:
						return Convert.ToString(Thread.CurrentThread.ManagedThreadId);
					case THREAD_NAME:
						return Thread.CurrentThread.Name;
					case METHOD_NAME:
						return methodName;
					case SIMPLE_CLASS_NAME_METHOD_NAME:
						return simpleClassName(className) + "." + methodName;
					case CLASS_NAME_METHOD_NAME:
						return className + "." + methodName;
					default:
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"Unknown split operation type {operationType} in rule [{definitionName}]");
						}
						return null;
				}
			}
			catch (Exception e)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug(e, $"Could not extract value with operation [{operation}] type {operationType} in rule [{definitionName}]");
				}
				return null;
			}
		}

		private object extractFromParameter(object[] paramValues, string definitionName)
		{
			if (string.IsNullOrEmpty(operation) || paramValues == null)
			{
				return null;
			}
			string trimmed = operation.Trim();
			int dot = trimmed.IndexOf('.');
			string indexPart = dot < 0 ? trimmed : trimmed.Substring(0, dot);
			int index;
			if (!int.TryParse(indexPart.Trim(), out index) || index < 0 || index >= paramValues.Length)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Parameter [{indexPart}] not available ({paramValues.Length} parameters) in rule [{definitionName}]");
				}
				return null;
			}
			object parameter = paramValues[index];
			if (dot < 0 || dot == trimmed.Length - 1)
			{
				return parameter;
			}
			return applyGetterChain(parameter, trimmed.Substring(dot + 1));
		}

		private static object applyGetterChain(object target, string getterChain)
		{
			if (target == null || string.IsNullOrEmpty(getterChain))
			{
				return target;
			}
			return ReflectionUtility.invokeSimpleGetterRecursiveWithString(target, getterChain);
		}

		private static string simpleClassName(string className)
		{
			if (className == null)
			{
				return null;
			}
			int i = className.LastIndexOf('.');
			return fixLambdaClassName(i > 0 && i + 1 < className.Length ? className.Substring(i + 1) : className);
		}

		/// <summary>
		/// Removes the build-dependent counter of a generated class or method name, so names made
		/// from it stay the same across restarts: "Foo$$Lambda$12/0x1f" gives "Foo$$Lambda",
		/// "&lt;&gt;c__DisplayClass5_0" gives "&lt;&gt;c__DisplayClass". Other names are returned as they are.
		/// </summary>
		public static string fixLambdaClassName(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				return className;
			}
			return GENERATED_SUFFIX.Replace(className, m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
		}
	}
}
