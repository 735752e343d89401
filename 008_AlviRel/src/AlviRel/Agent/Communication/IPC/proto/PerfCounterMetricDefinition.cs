using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// A definition of a specific metric to fetch.
    /// </summary>
    [System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"PerfCounterMetricDefinition")]
    internal sealed class PerfCounterMetricDefinition : global::ProtoBuf.IExtensible
    {
        private string _category = "";
        /// <summary>
        /// Category (e.g. .net framework user-standard appdomain-related)
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"category", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string category
        {
            get { return _category; }
            set { _category = value; }
        }
        private string _name = "";
        /// <summary>
        /// Perf counter name (e.g. % Processor Time)
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Unlike category and name, this member is treated as nullable by GetHashCode and Equals,
        /// so clearing it to null is tolerated there.
        /// </summary>
        private string _report_name = "";
        /// <summary>
        /// The name to use for reporting the metric.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"report_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string report_name
        {
            get { return _report_name; }
            set { _report_name = value; }
        }

        private int _pid;
        /// <summary>
        /// The pid of the process to fetch.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"pid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int pid
        {
            get { return _pid; }
            set { _pid = value; }
        }

        /// <summary>
        /// Part of equality and hashing, so two definitions differing only in this flag are
        /// distinct keys.
        /// </summary>
        private bool _single_read;
        /// <summary>
        /// specifies if this metric will will return a historical value at beginning of each application transaction.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"single_read", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool single_read
        {
            get { return _single_read; }
            set { _single_read = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion

        /// <summary>
        /// Returns a hash code.
        /// </summary>
        /// <returns>the hash code.</returns>
        public override int GetHashCode()
        {
            // XOR combining means swapped equal values cancel; for example, category and name both
            // "X" contribute nothing. category and name must be non-null here or this throws.
            int result = 0;

            result ^= category.GetHashCode();
            result ^= name.GetHashCode();
            result ^= pid.GetHashCode();
            if (report_name != null)
            {
                result ^= report_name.GetHashCode();
            }
            result ^= single_read.GetHashCode();

            return result;
        }

        /// <summary>
        /// Compares this object against another object.
        /// </summary>
        /// <param name="obj">the other object.</param>
        /// <returns>true if they're equal, false otherwise.</returns>
        public override bool Equals(Object obj)
        {
            PerfCounterMetricDefinition rhs = obj as PerfCounterMetricDefinition;
            if (rhs == null)
            {
                return false;
            }

            // Cheap value comparisons run before the string comparisons.
            if (pid != rhs.pid)
            {
                return false;
            }

            if (single_read != rhs.single_read)
            {
                return false;
            }

            // Ordinal, case-sensitive comparison; a null category or name on this instance throws
            // instead of returning false.
            if (!category.Equals(rhs.category) ||
                !name.Equals(rhs.name)
                )
            {
                return false;
            }

            // Two null report names compare equal; null against any string, including empty, does
            // not.
            if (report_name == null)
            {
                if (rhs.report_name != null)
                {
                    return false;
                }
            }
            else if (!report_name.Equals(rhs.report_name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a human-readable version of this.
        /// </summary>
        /// <returns>the string representation of this.</returns>
        public override String ToString()
        {
            // single_read is left out, so two definitions that are not Equal can print the same.
            return String.Format(
                "[category={0}, name={1}, report_name={2}, pid={3}",
                category, name, report_name, pid);
        }
    }
}
