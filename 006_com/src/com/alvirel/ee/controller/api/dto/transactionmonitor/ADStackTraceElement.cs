/*
 * Holds one stack frame as a class name, method name, optional file name and line number, with
 * accessors, a custom stream write/read pair, a string form and value equality. writeObject and
 * readObject must stay in step, because both handle the four values in the same order (class,
 * method, file, line), each as a separate object. Adding or reordering a field therefore needs
 * matching changes in both methods. Equals and GetHashCode use all four fields, so two instances
 * describing the same frame compare equal and hash alike.
 */
using System;
using System.Linq;
using System.Text;

using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class ADStackTraceElement : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;

        // These are duplicate of StackTraceElement. They are needed to have visibility into constructor. Few bytes of overhead BTW each ADStackTraceElement..
        private string className;
        private string methodName;
        private string? fileName;
        private int lineNumber;


        public virtual string getClassName()
        {
            return className;
        }

        public virtual void setClassName(string className)
        {
            this.className = className;
        }

        public virtual string getMethodName()
        {
            return methodName;
        }

        public virtual void setMethodName(string methodName)
        {
            this.methodName = methodName;
        }

        public virtual string? getFileName()
        {
            return fileName;
        }

        public virtual void setFileName(string? fileName)
        {
            this.fileName = fileName;
        }

        public virtual int getLineNumber()
        {
            return lineNumber;
        }

        public virtual void setLineNumber(int lineNumber)
        {
            this.lineNumber = lineNumber;
        }
        
        /// <summary>
        /// Writes the four fields as separate objects in a fixed order; the line number is passed
        /// as an object too, which is why readObject unboxes it with an int cast.
        /// </summary>
        private void writeObject(AlviRel.Utils.Wrappers.ObjectOutputStream outStream)
        {
            outStream.writeObject(getClassName());
            outStream.writeObject(getMethodName());
            outStream.writeObject(getFileName());

            outStream.writeObject(getLineNumber());
        }

        public ADStackTraceElement()
        {
            //  empty ctor
        }
        
        /// <summary>
        /// Reads in exactly the order writeObject wrote; the casts expect a string, a string, a
        /// string or null, and a boxed int, in that sequence.
        /// </summary>
        private void readObject(AlviRel.Utils.Wrappers.ObjectInputStream inStream)
        {
            setClassName((string)inStream.readObject());
            setMethodName((string)inStream.readObject());
            setFileName((string)inStream.readObject());
            setLineNumber((int)inStream.readObject());
        }
        
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("ADStackTraceElement");
            builder.Append("[className=").Append(className);
            builder.Append(", methodName=").Append(methodName);
            builder.Append(", fileName=").Append(fileName);
            builder.Append(", lineNumber=").Append(lineNumber);
            builder.Append(']');
            return builder.ToString();
        }
        
        /// <summary>
        /// Class name and line number are compared directly; method and file names go through eq so
        /// that two nulls count as equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == this)
            {
                return true;
            }
            if (!(obj is ADStackTraceElement))
            {
                return false;
            }
            ADStackTraceElement that = (ADStackTraceElement) obj;
            return that.className.Equals(className) && that.lineNumber == lineNumber && eq(methodName, that.methodName) && eq(fileName, that.fileName);
        }

        /// <summary>
        /// True when both references are identical, including both null; otherwise defers to a's
        /// Equals, so a null a with a non-null b gives false.
        /// </summary>
        private bool eq(object? a, object? b)
        {
            return (a==b) || (a != null && a.Equals(b));
        }

        /// <summary>
        /// Combines fields with the multiplier 31, and a null file name contributes 0. For example,
        /// the last step turns a running value r into 31*r + lineNumber. Any field added to Equals
        /// belongs here too, so equal objects keep equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 31*className.GetHashCode() + methodName.GetHashCode();
            result = 31*result + (fileName == null ? 0 : fileName.GetHashCode());
            result = 31*result + lineNumber;
            return result;
        }
    }
}
