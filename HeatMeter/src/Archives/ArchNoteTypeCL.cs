using System;
using HeatMeter;

namespace HeatMeter.Archives
{
    /// <summary>
    /// Note archive definition
    /// </summary>
    public class ArchNoteTypeCL
    {
        /// <summary>
        /// Time and date archive note
        /// </summary>
        public DateTime TimeDate { get; set; }
        /// <summary>
        /// Value archive note
        /// </summary>
        public float Data { get; set; }
    }
}
