/*
 * Wraps the properties of one partition read through the VDS advanced disk interface. There is one
 * subclass for GPT layouts and one for MBR layouts, and each reads its own branch of the
 * partProp.Info data held by the Partition base class.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Storage.Vds.Interop;

namespace Microsoft.Storage.Vds.Advanced { 
    public class GptPartition : Partition
    {
        /// <summary>
        /// Kept apart from partProp because the caller passes the name to the constructor
        /// separately.
        /// </summary>
        private string partitionName;

        public GptPartition(PartitionProperties partitionProperties, string partitionName,
                            IVdsAdvancedDisk advancedDisk)
            : base(partitionProperties, advancedDisk)
        {
            this.partitionName = partitionName;
        }

        // Attributes on the partition
        public ulong Attributes
        {
            get { return this.partProp.Info.Gpt.Attributes; }
        }

        // GPT partition type
        public Guid GptPartitionType
        {
            get { return this.partProp.Info.Gpt.PartitionType; }
        }

        // GPT partition Unique ID
        public Guid Id
        {
            get { return this.partProp.Info.Gpt.PartitionId; }
        }

        // Get the Name of this partition
        public string Name
        {
            get { return partitionName; }
        }
    }
    public class MbrPartition : Partition
    {
        public MbrPartition(PartitionProperties partitionProperties, IVdsAdvancedDisk advancedDisk)
            : base(partitionProperties, advancedDisk)
        {
        }

        public bool BootIndicator
        {
            // True only when the stored byte is exactly 1; every other value gives false.
            get { return (this.partProp.Info.Mbr.BootIndicator == 1); }
        }

        public byte MbrPartitionType
        {
            get { return this.partProp.Info.Mbr.PartitionType; }
        }
    }
}
