using System;

namespace SnapEngineApp
{
    /// <summary>
    /// One row of the snapshot grid. The grid generates its columns from these properties, in
    /// this order, and the forms look cells up by their names.
    /// </summary>
    public class Snapshot
    {
        public Guid SnapshotId { get; set; }
        public Guid SnapshotSetId { get; set; }
        public int SnapshotsCount { get; set; }
        public string SnapshotDeviceObject { get; set; }
        public string OriginalVolumeName { get; set; }
        public string OriginatingMachine { get; set; }
        public string ServiceMachine { get; set; }
        public string ExposedName { get; set; }
        public string ExposedPath { get; set; }
        public int SnapshotAttributes { get; set; }
        public long CreationTimestamp { get; set; }
    }
}
