/*
 * Holds a class name and a method name, printed as "Class.method", with value equality and a
 * matching hash code. File name, line number and native flag return fixed values: "", -1 and
 * false.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    public class StackTraceElement
    {
        private readonly string declaringClass;
        private readonly string methodName;

        public StackTraceElement(string declaringClass, string methodName)
        {
            this.declaringClass = declaringClass;
            this.methodName = methodName;
        }

        public string getClassName()
        {
            return declaringClass;
        }

        public string getMethodName()
        {
            return methodName;
        }

        public override string ToString()
        {
            return getClassName() + "." + methodName;
        }


        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;
            if (! (obj is StackTraceElement))
                return false;
            var e = (StackTraceElement) obj;
            // Method names may be null and are compared through eq; the class name is compared
            // with its own Equals.
            return e.declaringClass.Equals(declaringClass) && eq(methodName, e.methodName);
        }

        private static bool eq(object a, object b)
        {
            return a == b || a != null && a.Equals(b);
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal elements hash alike; a null method name
            // adds 0.
            return 31*declaringClass.GetHashCode() + (methodName == null ? 0 : methodName.GetHashCode());
        }

        public string getFileName()
        {
            return "";
        }

        public int getLineNumber()
        {
            return -1;
        }

        public bool isNativeMethod()
        {
            return false;
        }
    }
}
