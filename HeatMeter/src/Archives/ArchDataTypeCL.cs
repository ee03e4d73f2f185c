/*
 * Holds one archive record: a timestamp and readings that are nullable, where null means the value
 * is not present. StringFormat turns the record into sixteen strings in a fixed order: time,
 * energy, water, reverse volume, the two temperatures, four impulse channels, device temperature,
 * errors, resets, then cold, hot and high-flow volume. The impulse channels and device temperature
 * are scaled by caller multipliers. The error mask becomes a 16-digit binary string, and 65535 in
 * errors or resets becomes NaN.
 */
using System;
using System.Collections.Generic;

namespace HeatMeter.Archives
{
    /// <summary>
    /// Class describes archive of PA11
    /// </summary>
    public class ArchDataTypeCL
    {
        /// <summary>
        /// TimeDate keeps default(DateTime). ColdVolume, HotVolume and HighFlowVolume are not
        /// assigned here but, as nullable auto-properties, start null like the rest.
        /// </summary>
        public ArchDataTypeCL()
        {
            this.Water = null;
            this.ReverseVolume = null;
            this.Energy = null;
            this.TemperatureIn = null;
            this.TemperatureOut = null;
            this.Impulse1 = null;
            this.Impulse2 = null;
            this.Impulse3 = null;
            this.Impulse4 = null;
            this.DeviceTemperature = null;
            this.Errors = null;
            this.Resets = null;
        }

        /// <summary>
        /// Same as the default constructor, except that the timestamp is set.
        /// </summary>
        public ArchDataTypeCL(DateTime time)
        {
            this.TimeDate = time;
            this.Water = null;
            this.ReverseVolume = null;
            this.Energy = null;
            this.TemperatureIn = null;
            this.TemperatureOut = null;
            this.Impulse1 = null;
            this.Impulse2 = null;
            this.Impulse3 = null;
            this.Impulse4 = null;
            this.DeviceTemperature = null;
            this.Errors = null;
            this.Resets = null;
        }
        #region Properties
        /// <summary>
        /// Time of note
        /// </summary>
        public DateTime TimeDate { get; set; }
        /// <summary>
        /// Water
        /// </summary>
        public Nullable<float> Water { get; set; }
        /// <summary>
        /// Backflow volume
        /// </summary>
        public Nullable<float> ReverseVolume { get; set; }
        /// <summary>
        /// Energy
        /// </summary>
        public Nullable<float> Energy { get; set; }
        /// <summary>
        /// Feed temperature
        /// </summary>
        public Nullable<float> TemperatureIn { get; set; }
        /// <summary>
        /// Return temperature
        /// </summary>
        public Nullable<float> TemperatureOut { get; set; }
        /// <summary>
        /// Impulse channel 1
        /// </summary>
        public Nullable<float> Impulse1 { get; set; }
        /// <summary>
        /// Impulse channel 2
        /// </summary>
        public Nullable<float> Impulse2 { get; set; }
        /// <summary>
        /// Impulse channel 3
        /// </summary>
        public Nullable<float> Impulse3 { get; set; }
        /// <summary>
        /// Impulse channel 4
        /// </summary>
        public Nullable<float> Impulse4 { get; set; }
        /// <summary>
        /// Internal temperature meter
        /// </summary>
        public Nullable<float> DeviceTemperature { get; set; }
        /// <summary>
        /// Error mask
        /// </summary>
        public Nullable<UInt16> Errors { get; set; }
        /// <summary>
        /// Number of equip reseting
        /// </summary>
        public Nullable<UInt16> Resets { get; set; }
        /// <summary>
        /// Cold volume
        /// </summary>
        public Nullable<float> ColdVolume { get; set; }
        /// <summary>
        /// Hot volume
        /// </summary>
        public Nullable<float> HotVolume { get; set; }
        /// <summary>
        /// High flow volume
        /// </summary>
        public Nullable<float> HighFlowVolume { get; set; }

        #endregion Properties

        public String[] StringFormat()
        {
            // Multipliers of 1 leave the impulse and device-temperature values unchanged.
            return StringFormat(1f, 1f, 1f, 1f, 1f);
        }

        public String[] StringFormat(float _firstChannelMultiply,
            float _secondChannelMultiply, float _thirdChannelMultiply,
            float _fourthChannelMultiply, float _interTempMultiply)
        {
            // A null Nullable gives "" from ToString, and a lifted multiplication with null stays
            // null, so every missing reading becomes an empty cell. For example, Impulse1 = 2.5
            // with multiplier 10 gives "25", while a null Impulse1 gives "". TimeDate uses the
            // current culture's format.
            List<String> archiveRow = new List<string>();
            archiveRow.Add(TimeDate.ToString());
            archiveRow.Add(Energy.ToString());
            archiveRow.Add(Water.ToString());
            archiveRow.Add(ReverseVolume.ToString());
            archiveRow.Add(TemperatureIn.ToString());
            archiveRow.Add(TemperatureOut.ToString());
            archiveRow.Add((Impulse1 * _firstChannelMultiply).ToString());
            archiveRow.Add((Impulse2 * _secondChannelMultiply).ToString());
            archiveRow.Add((Impulse3 * _thirdChannelMultiply).ToString());
            archiveRow.Add((Impulse4 * _fourthChannelMultiply).ToString());
            archiveRow.Add((DeviceTemperature * _interTempMultiply).ToString());
            // Null gives "", and 65535 gives the culture's NaN text. Any other value is written in
            // binary, left-padded to 16 digits, so 5 becomes "0000000000000101".
            archiveRow.Add(Errors == null
                ? Errors.ToString()
                : this.Errors == 65535
                    ? float.NaN.ToString()
                    : System.Convert.ToString((Int32)this.Errors, 2)
                      .PadLeft(16, '0'));
            // Same rules as Errors, but in decimal: 3 gives "3", 65535 gives NaN text, and null
            // gives "".
            archiveRow.Add(Resets == null
                ? Resets.ToString()
                : Resets == 65535
                    ? float.NaN.ToString()
                    : Resets.Value.ToString());
            // The last three volumes have no multiplier; a null value yields an empty cell.
            archiveRow.Add(ColdVolume.ToString());
            archiveRow.Add(HotVolume.ToString());
            archiveRow.Add(HighFlowVolume.ToString());
            return archiveRow.ToArray();
        }
    }
}
