/*
 * Tests a type against string patterns by its own attributes, its chain of base classes or its
 * interfaces, comparing full type names with any generic arguments cut off.
 */
using com.alvirel.ee.util.dtobootimpl;
using System;
using System.Reflection;

namespace com.alvirel.ee.agent.util.reflect
{
	public class AgentReflectionUtility
	{
		public static string getName(Type aClass)
		{
			return aClass.Name;
		}

		public static string getClassName(Type aClass)
		{
			return aClass.Name;
		}

		public static bool hasDirectAnnotation(Type cls, StringMatchBoot annotationNameData)
		{
			// Inherited attributes are skipped, and each attribute is matched by its ToString
			// text.
			foreach (var attribute in cls.GetCustomAttributes(false))
			{
				if (annotationNameData.matchString(attribute.ToString()))
				{
					return true;
				}
			}
			return false;
		}
		public static bool extendsFromClass(Type cls, StringMatchBoot classMatch)
		{
			// Recurses up the base chain and returns false once BaseType is null at the root.
			var superType = cls.BaseType;
			if (superType == null)
			{
				return false;
			}
			if (classMatch.matchString(GetFullNameNoAssembly(superType)))
			{
				return true;
			}
			return extendsFromClass(superType, classMatch);
		}


		public static bool implementsInterface(Type cls, StringMatchBoot matchIntfData)
		{
			// GetInterfaces also lists the interfaces that come from base classes.
			foreach(Type type in cls.GetInterfaces())
			{
				if (matchIntfData.matchString(GetFullNameNoAssembly(type)))
				{
					return true;
				}
			}
			return false;

		}

		private static string GetFullNameNoAssembly(Type type)
		{
			string fullName = type.FullName ?? (type.IsGenericType ? type.GetGenericTypeDefinition().FullName : type.Name);
			// A closed generic such as List<int> has '[' right after List`1, so cutting there
			// leaves System.Collections.Generic.List`1.
			int index = fullName.IndexOf('[');
			if (index != -1)
			{
				fullName = fullName.Substring(0, index);
			}
			return fullName;
		}
	}
}
