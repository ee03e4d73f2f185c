/*
 * Holds one parameter value in four separate typed slots, one per SetValue overload, and hands
 * each back through the matching implicit conversion. The slots do not affect each other, so
 * reading a type that was never set returns zero or null.
 */
namespace HeatMeter
{
    public class ParamValueCL
    {
        private uint ValueUInt;
        private float ValueFloat;
        private byte[] ValueArray;
        private string ValueString;

        public void SetValue(uint val)
        {
            ValueUInt = val;
        }
        public void SetValue(float val)
        {
            ValueFloat = val;
        }
        public void SetValue(byte[] val)
        {
            ValueArray = val;
        }
        public void SetValue(string val)
        {
            ValueString = val;
        }
        public static implicit operator uint(ParamValueCL val)
        {
            return val.ValueUInt;
        }
        public static implicit operator float(ParamValueCL val)
        {
            return val.ValueFloat;
        }
        public static implicit operator byte[] (ParamValueCL val)
        {
            return val.ValueArray;
        }
        public static implicit operator string(ParamValueCL val)
        {
            return val.ValueString;
        }
    }
}
