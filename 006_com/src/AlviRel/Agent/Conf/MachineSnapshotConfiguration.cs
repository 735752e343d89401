using AlviRel.Log;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace AlviRel.Agent.Conf {
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class MachineSnapshotConfiguration : IMessage<MachineSnapshotConfiguration>, IMessage, IEquatable<MachineSnapshotConfiguration>, IDeepCloneable<MachineSnapshotConfiguration>, IBufferMessage {
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.MachineSnapshotConfiguration");
        private static readonly MessageParser<MachineSnapshotConfiguration> _parser = new MessageParser<MachineSnapshotConfiguration>(() => new MachineSnapshotConfiguration());

        private UnknownFieldSet _unknownFields;

        public const int EnabledFieldNumber = 1;
        private bool enabled_;
        public const int TimeWindowFieldNumber = 2;
        private int timeWindow_;
        public const int SamplesPerWindowFieldNumber = 3;
        private int samplesPerWindow_;
        public const int ViolationsPerWindowFieldNumber = 4;
        private int violationsPerWindow_;
        public const int MaxPercentCpuFieldNumber = 5;
        private int maxPercentCpu_;
        public const int MaxPercentMemoryFieldNumber = 6;
        private int maxPercentMemory_;
        public const int MaxQueueItemAgeFieldNumber = 7;
        private int maxQueueItemAge_;
        public const int PeriodicCollectionFieldNumber = 8;
        private int periodicCollection_;

        public MachineSnapshotConfiguration(Conf.Types.MachineAgentTypeMachine_Snapshot snapshotConfig) : this() {
            if (snapshotConfig == null) {
                return;
            }
            Enabled = snapshotConfig.Enabled;
            if (snapshotConfig.Samples_Per_WindowSpecified) {
                var samples = snapshotConfig.Samples_Per_Window;
                if (samples < 1) {
                    Log.Warn($"samples-per-window={samples} cannot be smaller than 1. Will use default value of {SamplesPerWindow}.");
                } else {
                    SamplesPerWindow = samples;
                }
            }
            if (snapshotConfig.Window_SizeSpecified) {
                var window = snapshotConfig.Window_Size;
                if (window < 5) {
                    Log.Warn($"window-size={window} cannot be smaller than 5. Will use default value of {TimeWindow}.");
                } else {
                    TimeWindow = window;
                }
            }
            if (snapshotConfig.Violations_Per_WindowSpecified) {
                ViolationsPerWindow = snapshotConfig.Violations_Per_Window;
            }
            if (snapshotConfig.Max_Percent_CpuSpecified) {
                var cpu = snapshotConfig.Max_Percent_Cpu;
                if (cpu < 20 || cpu > 100) {
                    Log.Warn($"max-percent-cpu={cpu} must be between 20 and 100. Will use default value of {MaxPercentCpu}.");
                } else {
                    MaxPercentCpu = cpu;
                }
            }
            if (snapshotConfig.Max_Percent_MemorySpecified) {
                var mem = snapshotConfig.Max_Percent_Memory;
                if (mem < 20 || mem > 100) {
                    Log.Warn($"max-percent-memory={mem} must be between 20 and 100. Will use default of {MaxPercentMemory}.");
                } else {
                    MaxPercentMemory = mem;
                }
            }
            if (snapshotConfig.Max_Queue_Item_AgeSpecified) {
                var age = snapshotConfig.Max_Queue_Item_Age;
                if (age <= 0) {
                    Log.Warn($"max-queue-item-age={age} must be greater than 0. Will use default value of {MaxQueueItemAge}.");
                } else {
                    MaxQueueItemAge = age;
                }
            }
            if (snapshotConfig.Periodic_CollectionSpecified) {
                var interval = snapshotConfig.Periodic_Collection;
                if (interval < 60) {
                    Log.Warn($"periodic-collection={interval} cannot be smaller than 60. Will use default value of {PeriodicCollection}.");
                } else {
                    PeriodicCollection = interval;
                }
            }
            if ((TimeWindow / SamplesPerWindow) < 1) {
                Log.Warn("sampling rate for machine snapshot i.e window-size/samples-per-window cannot be smaller than 1s. Setting samples-per-window to be the same as window-size.");
                SamplesPerWindow = TimeWindow;
            }
            if (ViolationsPerWindow > SamplesPerWindow) {
                Log.Warn($"violations-per-window={ViolationsPerWindow} should not exceed samples-per-window={SamplesPerWindow} otherwise policy violation will never occur. Setting violations-per-window to be the same as samples-per-window.");
                ViolationsPerWindow = SamplesPerWindow;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<MachineSnapshotConfiguration> Parser {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            get { return ConfigurationProtocolBuffersReflection.Descriptor.MessageTypes[18]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MachineSnapshotConfiguration() {
            OnConstruction();
        }

        private void OnConstruction() {
            Enabled = true;
            TimeWindow = 600;
            SamplesPerWindow = 60;
            ViolationsPerWindow = 6;
            MaxPercentCpu = 80;
            MaxPercentMemory = 80;
            MaxQueueItemAge = 100;
            PeriodicCollection = 600;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MachineSnapshotConfiguration(MachineSnapshotConfiguration other) : this() {
            enabled_ = other.enabled_;
            timeWindow_ = other.timeWindow_;
            samplesPerWindow_ = other.samplesPerWindow_;
            violationsPerWindow_ = other.violationsPerWindow_;
            maxPercentCpu_ = other.maxPercentCpu_;
            maxPercentMemory_ = other.maxPercentMemory_;
            maxQueueItemAge_ = other.maxQueueItemAge_;
            periodicCollection_ = other.periodicCollection_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MachineSnapshotConfiguration Clone() {
            return new MachineSnapshotConfiguration(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Enabled {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int TimeWindow {
            get { return timeWindow_; }
            set { timeWindow_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int SamplesPerWindow {
            get { return samplesPerWindow_; }
            set { samplesPerWindow_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int ViolationsPerWindow {
            get { return violationsPerWindow_; }
            set { violationsPerWindow_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int MaxPercentCpu {
            get { return maxPercentCpu_; }
            set { maxPercentCpu_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int MaxPercentMemory {
            get { return maxPercentMemory_; }
            set { maxPercentMemory_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int MaxQueueItemAge {
            get { return maxQueueItemAge_; }
            set { maxQueueItemAge_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int PeriodicCollection {
            get { return periodicCollection_; }
            set { periodicCollection_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as MachineSnapshotConfiguration);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(MachineSnapshotConfiguration other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Enabled != other.Enabled) return false;
            if (TimeWindow != other.TimeWindow) return false;
            if (SamplesPerWindow != other.SamplesPerWindow) return false;
            if (ViolationsPerWindow != other.ViolationsPerWindow) return false;
            if (MaxPercentCpu != other.MaxPercentCpu) return false;
            if (MaxPercentMemory != other.MaxPercentMemory) return false;
            if (MaxQueueItemAge != other.MaxQueueItemAge) return false;
            if (PeriodicCollection != other.PeriodicCollection) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (Enabled) hash ^= Enabled.GetHashCode();
            if (TimeWindow != 0) hash ^= TimeWindow.GetHashCode();
            if (SamplesPerWindow != 0) hash ^= SamplesPerWindow.GetHashCode();
            if (ViolationsPerWindow != 0) hash ^= ViolationsPerWindow.GetHashCode();
            if (MaxPercentCpu != 0) hash ^= MaxPercentCpu.GetHashCode();
            if (MaxPercentMemory != 0) hash ^= MaxPercentMemory.GetHashCode();
            if (MaxQueueItemAge != 0) hash ^= MaxQueueItemAge.GetHashCode();
            if (PeriodicCollection != 0) hash ^= PeriodicCollection.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            output.WriteRawTag(8);
            output.WriteBool(Enabled);
            if (TimeWindow != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(TimeWindow);
            }
            if (SamplesPerWindow != 0) {
                output.WriteRawTag(24);
                output.WriteInt32(SamplesPerWindow);
            }
            if (ViolationsPerWindow != 0) {
                output.WriteRawTag(32);
                output.WriteInt32(ViolationsPerWindow);
            }
            if (MaxPercentCpu != 0) {
                output.WriteRawTag(40);
                output.WriteInt32(MaxPercentCpu);
            }
            if (MaxPercentMemory != 0) {
                output.WriteRawTag(48);
                output.WriteInt32(MaxPercentMemory);
            }
            if (MaxQueueItemAge != 0) {
                output.WriteRawTag(56);
                output.WriteInt32(MaxQueueItemAge);
            }
            if (PeriodicCollection != 0) {
                output.WriteRawTag(64);
                output.WriteInt32(PeriodicCollection);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            size += 1 + 1;
            if (TimeWindow != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(TimeWindow);
            }
            if (SamplesPerWindow != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(SamplesPerWindow);
            }
            if (ViolationsPerWindow != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(ViolationsPerWindow);
            }
            if (MaxPercentCpu != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(MaxPercentCpu);
            }
            if (MaxPercentMemory != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(MaxPercentMemory);
            }
            if (MaxQueueItemAge != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(MaxQueueItemAge);
            }
            if (PeriodicCollection != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(PeriodicCollection);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(MachineSnapshotConfiguration other) {
            if (other == null) {
                return;
            }
            Enabled = other.Enabled;
            if (other.TimeWindow != 0) {
                TimeWindow = other.TimeWindow;
            }
            if (other.SamplesPerWindow != 0) {
                SamplesPerWindow = other.SamplesPerWindow;
            }
            if (other.ViolationsPerWindow != 0) {
                ViolationsPerWindow = other.ViolationsPerWindow;
            }
            if (other.MaxPercentCpu != 0) {
                MaxPercentCpu = other.MaxPercentCpu;
            }
            if (other.MaxPercentMemory != 0) {
                MaxPercentMemory = other.MaxPercentMemory;
            }
            if (other.MaxQueueItemAge != 0) {
                MaxQueueItemAge = other.MaxQueueItemAge;
            }
            if (other.PeriodicCollection != 0) {
                PeriodicCollection = other.PeriodicCollection;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        Enabled = input.ReadBool();
                        break;
                    case 16:
                        TimeWindow = input.ReadInt32();
                        break;
                    case 24:
                        SamplesPerWindow = input.ReadInt32();
                        break;
                    case 32:
                        ViolationsPerWindow = input.ReadInt32();
                        break;
                    case 40:
                        MaxPercentCpu = input.ReadInt32();
                        break;
                    case 48:
                        MaxPercentMemory = input.ReadInt32();
                        break;
                    case 56:
                        MaxQueueItemAge = input.ReadInt32();
                        break;
                    case 64:
                        PeriodicCollection = input.ReadInt32();
                        break;
                }
            }
        }
    }
}
