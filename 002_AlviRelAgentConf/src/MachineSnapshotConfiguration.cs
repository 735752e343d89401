/*
 * Holds the machine snapshot settings as a protobuf-net contract and builds them from a parsed
 * configuration element. The converting constructor starts from the field initializers and copies
 * each optional value only when its Specified flag is set. When a value falls outside its allowed
 * range, it logs a warning and keeps the default. After the per-field checks it applies two
 * cross-field rules: the window must allow at least one unit per sample, and the violation count
 * is capped at the sample count. The properties are plain get/set wrappers, so these rules hold
 * only for instances built through the converting constructor.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using AlviRel.Agent.Conf.Types;
using NLog;

namespace AlviRel.Agent.Conf
{
    [Serializable()]
    [ProtoContract(Name = @"MachineSnapshotConfiguration")]
    public class MachineSnapshotConfiguration : global::ProtoBuf.IExtensible
    {
        private static Logger _log = AgentInformation.GetClassLogger();
        /// <summary>
        /// A null argument leaves every field at its initializer value, including enabled = true,
        /// and logs nothing.
        /// </summary>
        public MachineSnapshotConfiguration(MachineAgentTypeMachinesnapshot snapshotConfig)
        {
            if (snapshotConfig != null)
            {
                enabled = snapshotConfig.enabled;

                // Only values of 1 or more replace the default of 60, and the warning reports the
                // default that stays in place.
                if (snapshotConfig.samplesperwindowSpecified)
                {
                    int t_samples_per_window = snapshotConfig.samplesperwindow;
                    if (t_samples_per_window < 1)
                    {
                        _log.Warn("samples_per_window={0} cannot be less than 1. Restoring back to default {1}.", t_samples_per_window, samples_per_window);
                    }
                    else
                    {
                        samples_per_window = t_samples_per_window;
                    }
                }

                if (snapshotConfig.windowsizeSpecified)
                {
                    int t_time_window = snapshotConfig.windowsize;
                    // Window sizes under 5 are rejected, so the window stays at least 5 whichever
                    // value ends up in it.
                    if (t_time_window < 5)
                    {
                        _log.Warn("time_window={0} cannot be less than 5 seconds. Restoring back to default {1}.", t_time_window, time_window);
                    }
                    else
                    {
                        time_window = t_time_window;
                    }
                }

                // Unlike the other counts, this value gets no range check here; only the upper
                // clamp against samples_per_window at the end applies to it.
                if (snapshotConfig.violationsperwindowSpecified)
                {
                    violations_per_window = snapshotConfig.violationsperwindow;
                }

                if (snapshotConfig.maxpercentcpuSpecified)
                {
                    int t_max_percent_cpu = snapshotConfig.maxpercentcpu;
                    // Both ends are inclusive: 20 and 100 are accepted, while 19 or 101 keep the
                    // default of 80.
                    if (t_max_percent_cpu < 20 || t_max_percent_cpu > 100)
                    {
                        _log.Warn("max_percent_cpu={0} should be between 20 and 100. Restoring back to default {1}.", t_max_percent_cpu, max_percent_cpu);
                    }
                    else
                    {
                        max_percent_cpu = t_max_percent_cpu;
                    }
                }

                if (snapshotConfig.maxpercentmemorySpecified)
                {
                    int t_max_percent_memory = snapshotConfig.maxpercentmemory;
                    if (t_max_percent_memory < 20 || t_max_percent_memory > 100)
                    {
                        _log.Warn("max_percent_memory={0} should be between 20 and 100. Restoring back to default {1}.", t_max_percent_memory, max_percent_memory);
                    }
                    else
                    {
                        max_percent_memory = t_max_percent_memory;
                    }
                }

                if (snapshotConfig.maxqueueitemageSpecified)
                {
                    int t_max_queue_item_age = snapshotConfig.maxqueueitemage;
                    // Zero is rejected as well as negative values, so the smallest accepted age is
                    // 1.
                    if (t_max_queue_item_age <= 0)
                    {
                        _log.Warn("max_queue_item_age={0} cannot be negatgive. Restoring back to default {1}.", t_max_queue_item_age, max_queue_item_age);
                    }
                    else
                    {
                        max_queue_item_age = t_max_queue_item_age;
                    }
                }

                if (snapshotConfig.periodiccollectionSpecified)
                {
                    int t_periodic_collection = snapshotConfig.periodiccollection;
                    // Anything below 60 keeps the default of 600.
                    if (t_periodic_collection < 60)
                    {
                        _log.Warn("periodic_collection={0} cannot be less than 60 seconds. Restoring back to default {1}.", t_periodic_collection, periodic_collection);
                    }
                    else
                    {
                        periodic_collection = t_periodic_collection;
                    }
                }

                // Both operands were validated above, so samples_per_window is at least 1 and the
                // integer division cannot fault. With time_window 600 and samples_per_window 1000
                // the quotient is 0, so samples_per_window becomes 600.
                if ((time_window / samples_per_window) < 1)
                {
                    _log.Error("File Snapshots Configuration: Collection window size divided by samples collected per window must be at least 1. Disabling event triggering.");
                    samples_per_window = time_window;
                }
                // Runs after the previous step, so it compares against the possibly lowered sample
                // count. With violations 100 and samples 60, violations becomes 60.
                if (violations_per_window > samples_per_window)
                {
                    _log.Warn("violations_per_window={0} cannot be greater than samples_per_window={1}. Setting violations_per_window = samples_per_window", violations_per_window, samples_per_window);
                    violations_per_window = samples_per_window;
                }
            }
        }

        /// <summary>
        /// Leaves every property at its initializer, which is also the state a serializer starts
        /// from before reading fields.
        /// </summary>
        public MachineSnapshotConfiguration()
        {
        }

        /// <summary>
        /// Each property below pairs a field initializer with an equal DefaultValue attribute.
        /// protobuf-net skips writing a value equal to DefaultValue, and a field missing on read
        /// keeps the initializer, so changing one without the other changes what a round trip
        /// yields.
        /// </summary>
        private bool _enabled = true;
        [ProtoMember(1, IsRequired = false, Name = @"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(true)]
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        private int _time_window = 600;
        /// <summary>
        /// Proto field numbers 1 to 8 identify the values on the wire and must stay stable.
        /// TwosComplement writes ints as standard varints rather than zigzag.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"time_window", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(600)]
        public int time_window
        {
            get { return _time_window; }
            set { _time_window = value; }
        }

        private int _samples_per_window = 60;
        [ProtoMember(3, IsRequired = false, Name = @"samples_per_window", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(60)]
        public int samples_per_window
        {
            get { return _samples_per_window; }
            set { _samples_per_window = value; }
        }

        private int _violations_per_window = 6;
        [ProtoMember(4, IsRequired = false, Name = @"violations_per_window", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(6)]
        public int violations_per_window
        {
            get { return _violations_per_window; }
            set { _violations_per_window = value; }
        }

        private int _max_percent_cpu = 80;
        [ProtoMember(5, IsRequired = false, Name = @"max_percent_cpu", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(80)]
        public int max_percent_cpu
        {
            get { return _max_percent_cpu; }
            set { _max_percent_cpu = value; }
        }

        private int _max_percent_memory = 80;
        [ProtoMember(6, IsRequired = false, Name = @"max_percent_memory", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(80)]
        public int max_percent_memory
        {
            get { return _max_percent_memory; }
            set { _max_percent_memory = value; }
        }

        private int _max_queue_item_age = 100;
        [ProtoMember(7, IsRequired = false, Name = @"max_queue_item_age", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(100)]
        public int max_queue_item_age
        {
            get { return _max_queue_item_age; }
            set { _max_queue_item_age = value; }
        }

        private int _periodic_collection = 600;
        [ProtoMember(8, IsRequired = false, Name = @"periodic_collection", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(600)]
        public int periodic_collection
        {
            get { return _periodic_collection; }
            set { _periodic_collection = value; }
        }
        /// <summary>
        /// Holds fields read from the wire that this contract does not declare, so they survive a
        /// read and re-write. protobuf-net reaches it through GetExtensionObject, which creates it
        /// only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
