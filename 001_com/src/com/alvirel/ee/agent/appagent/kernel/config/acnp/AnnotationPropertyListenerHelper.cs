namespace com.alvirel.ee.agent.appagent.kernel.config.acnp
{
	using LazyLogger = AlviRel.Log.LazyLogger;
	using Exception = System.Exception;
	using Type = System.Type;
	using MethodInfo = System.Reflection.MethodInfo;

	// used in instrumentation - keep instance methods/constructors
	internal class AnnotationPropertyListenerHelper
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.AnnotationPropertyListenerHelper");

		/// <summary>
		/// Instance method kept because instrumentation calls it; it must not be made static or
		/// removed.
		/// </summary>
		public PropertySetter newPropertySetter(MethodInfo method, object target, object defaultVal, Type paramType, string name)
		{
			return new PropertySetter(method, target, defaultVal, paramType, name);
		}

		public static string getListenerId(NodePropertyListener npl)
		{
			return npl.id;
		}

		public static string getNodeKey(NodeProperty np)
		{
			// Trimmed so stray spaces in the attribute key still match property names.
			return np.key.Trim();
		}

		public static object getNodeDefaultValue(NodeProperty np)
		{
			// return the raw default value and we'll convert when we set the value in
			// PropertySetter in the propertyChanged method
			return np.defaultValue;
		}

		/// <summary>
		/// Binds one attributed method on a target object, so that a property change calls that
		/// method with the new value converted to its parameter type.
		/// </summary>
		public class PropertySetter
		{
			private readonly MethodInfo _method;
			private readonly object _target;
			private readonly object _defaultValue;
			private readonly Type _paramType;
			private readonly string _name;
			/// <summary>
			/// The constructor stores the information about the method that will be invoked on
			/// propertyChanged events. We can't dynamically convert here because exceptions
			/// won't work as you would expect since this gets wrapped as a MethodInvocationException.
			/// We do the conversion on propertyChanged and handle errors properly there.
			/// </summary>
			public PropertySetter(MethodInfo method, object target, object defaultValue, Type paramType, string name)
			{
				_method = method;
				_target = target;
				_defaultValue = defaultValue;
				_paramType = paramType;
				_name = name;
			}

			/// <summary>
			/// Dynamically converts the value and passes it to the method, optherwise the supplied defaultValue is used.
			/// </summary>
			public virtual void setValue(string value)
			{
				// If conversion fails the default value is tried. If that also fails, the
				// exception is rethrown and the method is not called.
				object cast;
				try
				{
					cast = System.Convert.ChangeType(value, _paramType);
				}
				catch (Exception e)
				{
					try
					{
						Log.Warn(e, $"Exception setting value for {_name}. Does your value type implement IConvertible? Will use defaultValue instead.");
						// The default is stored raw, so it must also be convertible to the
						// parameter type.
						cast = System.Convert.ChangeType(_defaultValue, _paramType);
					}
					catch (Exception e1)
					{
						Log.Warn(e1, $"Exception setting defaultValue for {_name}");
						throw;
					}
				}
				_method.Invoke(_target, new object[] { cast});
			}

			public virtual string getName()
			{
				return _name;
			}

			public object getTargetName()
			{
				return _target.ToString();
			}
		}
	}
}
