/*
 * Represents one segment of a '|'-separated metric path: a category with an optional instance
 * name, written "category:instance". parseLinks splits a whole path into these segments. Each link
 * builds its text form once in the constructor, so getStringRepresentation returns the cached
 * string. Equality and hash codes use category and instance name together.
 */
using AlviRel.Common;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.metrics.boot
{
    public class CategoryLink
    {
        private readonly string category;
        private readonly string stringRepresentation;

        public CategoryLink(string category)
        {
            this.category = category;
            // buildStringRepresentation is virtual and called from the constructor, so a subclass
            // override runs before the subclass's own constructor body.
            stringRepresentation = buildStringRepresentation();
        }

        public CategoryLink(string category, string instanceName)
        {
            this.category = category;
            // instanceName must be assigned before the text is built, or the cached form would
            // lack its ":instance" part.
            this.instanceName = instanceName;
            stringRepresentation = buildStringRepresentation();
        }

        public virtual string getCategory()
        {
            return category;
        }

        public virtual string getInstanceName()
        {
            return instanceName;
        }

        /// <summary>
        /// Assigned only by the two-argument constructor and null for a category-only link. The
        /// text form, Equals, GetHashCode and ToString all treat null as "no instance".
        /// </summary>
        private string instanceName;

        public static IList<CategoryLink> parseLinks(string linkString)
        {

            IList<CategoryLink> linkList = new List<CategoryLink>();

            IStringTokenizer tokenizer = StringOperations.createStringTokenizer(linkString, "|");

            while (tokenizer.hasMoreTokens())
            {
                string linkEntry = tokenizer.nextToken();
                // Splits at the first ':' only: "a:b:c" gives category "a" and instance "b:c", and
                // "x:" gives an empty instance that renders back as "x:". An entry starting with
                // ':' is kept whole as a category.
                if (linkEntry.IndexOf(":") > 0)
                {
                    string instanceName = linkEntry.Substring(linkEntry.IndexOf(":") + 1, linkEntry.Length - (linkEntry.IndexOf(":") + 1));
                    string category = linkEntry.Substring(0, linkEntry.IndexOf(":"));
                    CategoryLink instanceConvertibleCategoryLink = new CategoryLink(category, instanceName);
                    linkList.Add(instanceConvertibleCategoryLink);
                }
                else
                {
                    CategoryLink convertibleCategoryLink = new CategoryLink(linkEntry);
                    linkList.Add(convertibleCategoryLink);
                }
            }
            return linkList;
        }


        public virtual string getStringRepresentation()
        {
            return stringRepresentation;
        }

        public virtual string buildStringRepresentation()
        {
            StringBuilder builder = new StringBuilder(10);
            builder.Append(category);
            if (instanceName != null)
            {
                builder.Append(":").Append(instanceName);
            }
            return builder.ToString();
        }

        public override bool Equals(object o)
        {
            if (!(o is CategoryLink))
            {
                return false;
            }
            CategoryLink that = (CategoryLink)o;
            // string.Equals compares ordinally and treats two nulls as equal, so a category-only
            // link equals only another category-only link with the same category.
            return string.Equals(category, that.category) && string.Equals(instanceName, that.instanceName);
        }

        public override int GetHashCode()
        {
            int result = category != null ? category.GetHashCode() : 0;
            // Combines both field hashes with multiplier 31, using the same fields as Equals, so
            // equal links hash alike.
            result = 31 * result + (instanceName != null ? instanceName.GetHashCode() : 0);
            return result;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // A debug form such as " Category [ThreadPools] + Instance Name [MyThreadPool] ", not
            // the "category:instance" text used in paths.
            builder.Append(" Category [").Append(category).Append("]");
            if (instanceName != null)
            {
                builder.Append(" + Instance Name [").Append(instanceName).Append("] ");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Demo entry point that parses a five-segment sample path and prints the resulting list.
        /// </summary>
        private static void Main(string[] args)
        {
            AgentOutput.WriteLine(" ->" + parseLinks("JavaAppMonitor|MyAgent|ThreadPools:MyThreadPool|Requestprocessor|servlet:myservlet")?.ToString());
        }
    }
}
