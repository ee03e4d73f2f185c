/*
 * Holds one device read: a single channel bit, an archive type and a time window. The fields are
 * public and writable, which lets MultiRequest reset EndTime on each channel's last window.
 */
using System;

namespace HeatMeter.Archives
{
    public class SingleRequest
    {
        public ArchivesCl.ChennelMask MaskChannel;
        public ArchivesCl.ArchiveTypes Type;
        public DateTime StartTime;
        public DateTime EndTime;

        public SingleRequest(ArchivesCl.ArchiveTypes type, ArchivesCl.ChennelMask maskChannel, DateTime startTime, DateTime endTime)
        {
            Type = type;
            MaskChannel = maskChannel;
            StartTime = startTime;
            EndTime = endTime;
        }
    }
}
