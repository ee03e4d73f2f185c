/*
 * One archive row kept as display strings, for the window's grid and for saving. The sixteen-value
 * constructor fills every column, and the two-value one fills only Date and Energy. ToCSV and
 * ToTXT both write Date and Energy unconditionally, then each later field only when it is neither
 * null nor empty. So a row's field count depends on which values it holds, and a value that is
 * skipped leaves no empty slot behind it.
 */
using System.Linq;
using System.Text;

namespace ArchReader
{
    class MyTable
    {
        #region Constructors
        /// <summary>
        /// Takes the sixteen values by position, in the same order that ToCSV and ToTXT write them.
        /// WorkForm passes cells c[0] through c[15] in this order, so any change to the parameter
        /// order must be matched there.
        /// </summary>
        public MyTable(string Date, string Energy, string WaterVolume, string ReverseVolume, string TempIn, string TempOut, string Impulse1, string Impulse2, string Impulse3, string Impulse4, string DeviceTemp, string Errors, string Resets, string ColdVolume, string HotVolume, string HighFlowVolume)
        {
            this.Date = Date;
            this.Energy = Energy;
            this.WaterVolume = WaterVolume;
            this.ReverseVolume = ReverseVolume;
            this.TempIn = TempIn;
            this.TempOut = TempOut;
            this.Impulse1 = Impulse1;
            this.Impulse2 = Impulse2;
            this.Impulse3 = Impulse3;
            this.Impulse4 = Impulse4;
            this.DeviceTemp = DeviceTemp;
            this.Errors = Errors;
            this.Resets = Resets;
            this.ColdVolume = ColdVolume;
            this.HotVolume = HotVolume;
            this.HighFlowVolume = HighFlowVolume;
        }
        /// <summary>
        /// The other fields stay null, so both output methods write only these two. For example,
        /// Date "d" with Energy "5" gives "d;5;" from ToCSV.
        /// </summary>
        public MyTable(string Date, string Energy)
        {
            this.Date = Date;
            this.Energy = Energy;
        }
        #endregion

        #region Properties
        public string Date { get; set; }
        public string Energy { get; set; }
        public string WaterVolume { get; set; }

        public string ReverseVolume { get; set; }
        public string TempIn { get; set; }
        public string TempOut { get; set; }
        public string Impulse1 { get; set; }
        public string Impulse2 { get; set; }
        public string Impulse3 { get; set; }
        public string Impulse4 { get; set; }
        public string DeviceTemp { get; set; }
        public string Errors { get; set; }
        public string Resets { get; set; }
        public string ColdVolume { get; set; }
        public string HotVolume { get; set; }
        public string HighFlowVolume { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Builds one line with ";" after every written field, so the line always ends in a
        /// semicolon. Date and Energy are appended even when null, and StringBuilder.Append of a
        /// null string adds nothing, so two nulls still give ";;". With Date "d", Energy "12.5",
        /// WaterVolume "3" and the rest empty, the result is "d;12.5;3;".
        /// </summary>
        public string ToCSV()
        {
            StringBuilder csv = new StringBuilder("");
            csv.Append(this.Date);
            csv.Append(";");
            csv.Append(this.Energy);
            csv.Append(";");
            // Null and "" are treated alike. The field is dropped entirely rather than written as
            // an empty column, so every value after it moves one position left.
            if(this.WaterVolume!=null && this.WaterVolume!="")
            {
                csv.Append(this.WaterVolume);
                csv.Append(";");
            }
            if (this.ReverseVolume != null && this.ReverseVolume != "")
            {
                csv.Append(this.ReverseVolume);
                csv.Append(";");
            }
            if (this.TempIn != null && this.TempIn != "")
            {
                csv.Append(this.TempIn);
                csv.Append(";");
            }
            if (this.TempOut != null && this.TempOut != "")
            {
                csv.Append(this.TempOut);
                csv.Append(";");
            }
            if (this.Impulse1 != null && this.Impulse1 != "")
            {
                csv.Append(this.Impulse1);
                csv.Append(";");
            }
            if (this.Impulse2 != null && this.Impulse2 != "")
            {
                csv.Append(this.Impulse2);
                csv.Append(";");
            }
            if (this.Impulse3 != null && this.Impulse3 != "")
            {
                csv.Append(this.Impulse3);
                csv.Append(";");
            }
            if (this.Impulse4 != null && this.Impulse4 != "")
            {
                csv.Append(this.Impulse4);
                csv.Append(";");
            }
            if (this.DeviceTemp != null && this.DeviceTemp != "")
            {
                csv.Append(this.DeviceTemp);
                csv.Append(";");
            }
            if (this.Errors != null && this.Errors != "")
            {
                csv.Append(this.Errors);
                csv.Append(";");
            }
            if (this.Resets != null && this.Resets != "")
            {
                csv.Append(this.Resets);
                csv.Append(";");
            }
            if (this.ColdVolume != null && this.ColdVolume != "")
            {
                csv.Append(this.ColdVolume);
                csv.Append(";");
            }
            if (this.HotVolume != null && this.HotVolume != "")
            {
                csv.Append(this.HotVolume);
                csv.Append(";");
            }
            if (this.HighFlowVolume != null && this.HighFlowVolume != "")
            {
                csv.Append(this.HighFlowVolume);
                csv.Append(";");
            }
            return csv.ToString();
        }
        /// <summary>
        /// Builds fixed-width, right-aligned columns with no separator: 30 characters for Date and
        /// 22 for each other field. For example, Energy "12.5" becomes 18 spaces followed by
        /// "12.5". A value longer than its width is not cut, so it pushes the columns after it to
        /// the right. A null Date or Energy still takes its full width as spaces.
        /// </summary>
        public string ToTXT()
        {
            StringBuilder txt = new StringBuilder("");
            txt.AppendFormat("{0,30}", this.Date);
            txt.AppendFormat("{0,22}", this.Energy);
            // The tests are in the reverse order from ToCSV, but the rule is the same: a null or
            // empty field is skipped and adds no padding.
            if(this.WaterVolume !="" && this.WaterVolume!=null)
            {
                txt.AppendFormat("{0,22}", this.WaterVolume);
            }
            if (this.ReverseVolume != "" && this.ReverseVolume != null)
            {
                txt.AppendFormat("{0,22}", this.ReverseVolume);
            }
            if (this.TempIn != "" && this.TempIn != null)
            {
                txt.AppendFormat("{0,22}", this.TempIn);
            }
            if (this.TempOut != "" && this.TempOut != null)
            {
                txt.AppendFormat("{0,22}", this.TempOut);
            }
            if (this.Impulse1 != "" && this.Impulse1 != null)
            {
                txt.AppendFormat("{0,22}", this.Impulse1 );
            }
            if (this.Impulse2 != "" && this.Impulse2 != null)
            {
                txt.AppendFormat("{0,22}", this.Impulse2);
            }
            if (this.Impulse3 != "" && this.Impulse3 != null)
            {
                txt.AppendFormat("{0,22}", this.Impulse3);
            }
            if (this.Impulse4 != "" && this.Impulse4 != null)
            {
                txt.AppendFormat("{0,22}", this.Impulse4);
            }
            if (this.DeviceTemp != "" && this.DeviceTemp != null)
            {
                txt.AppendFormat("{0,22}", this.DeviceTemp);
            }
            if (this.Errors != "" && this.Errors != null)
            {
                txt.AppendFormat("{0,22}", this.Errors);
            }
            if (this.Resets != "" && this.Resets != null)
            {
                txt.AppendFormat("{0,22}", this.Resets);
            }
            if (this.ColdVolume != "" && this.ColdVolume != null)
            {
                txt.AppendFormat("{0,22}", this.ColdVolume);
            }
            if (this.HotVolume != "" && this.HotVolume != null)
            {
                txt.AppendFormat("{0,22}", this.HotVolume);
            }
            if (this.HighFlowVolume != "" && this.HighFlowVolume != null)
            {
                txt.AppendFormat("{0,22}", this.HighFlowVolume);
            }
            return txt.ToString();
        }
        #endregion
    }
}
