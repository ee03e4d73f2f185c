/*
 * Models one device parameter as a 16-bit code, a declared value kind and a raw byte buffer, and
 * turns it into request payloads. A value enters through one of the SetValue overloads, each of
 * which converts it to bytes with BitConverter or ASCII encoding. It leaves either through the
 * implicit conversions back to uint, float, byte[] or string, or through GetPayloadForWrite. The
 * value kind chosen in the constructor, not the stored bytes, decides the write layout: a fixed
 * 2+8 bytes for numbers, and 2+length for arrays and strings. A value must be set before any
 * conversion or write payload is requested, because the buffer starts out null.
 */
using System;
using System.Text;

namespace HeatMeter
{
    public class ParamType
    {
        /// <summary>
        /// Width of the value slot in a numeric write payload; a 4-byte uint or float fills only
        /// the first half, and the rest stays zero.
        /// </summary>
        const uint PARAM_VALUE_SIZE = 8;
        /// <summary>
        /// Width of the parameter code that leads every payload, matching the UInt16 cast in both
        /// payload builders.
        /// </summary>
        const int PARAM_NUM_SIZE = 2;

        /// <summary>
        /// Parameter codes as sent on the wire; both payload builders cast them to UInt16, so every
        /// member must fit in 16 bits, as 0xE7F1 does.
        /// </summary>
        public enum Code
        {
            NETWORK_ADDRESS = 0x0002,
            FIRMWARE_VERSION = 0x0005,
            ERRORS = 0x0006,
            MCU_RESETS = 0x0007,
            RS485_BAUDRATE = 0x0008,
            BATTERY_VOLTAGE = 0x000A,
            TOTAL_WORK_HOURS_RIAZAN = 0x000C,
            ERROR_WORK_HOURS_RIAZAN = 0x000D,
            WATER_DIRECTION = 0x0011,
            VOLUME_PER_TURN = 0x0013,
            TOTAL_WORK_HOURS = 0x0018,
            ERROR_WORK_HOURS = 0x0019,
            PULSE_VALUE_IN1 = 0x0020,
            PULSE_DURATION_IN1 = 0x0021,
            PAUSE_DURATION_IN1 = 0x0022,
            PULSE_VALUE_IN2 = 0x0023,
            PULSE_DURATION_IN2 = 0x0024,
            PAUSE_DURATION_IN2 = 0x0025,
            PULSE_VALUE_OUT = 0x0026,
            PAUSE_DURATION_OUT = 0x0027,
            INPUT_EXIST = 0x0030,
            OUTPUT_TYPE_CONFIGURATION = 0x0031,
            RESISTANCE_IN = 0x0033,
            RESISTANCE_OUT = 0x0034,
            DEVICE_TYPE = 0x0040,
            INTEFRACE_MODULE_TYPE = 0x0041,
            NFC_EXIST = 0x0042,
            TIME_ZONE = 0x0043,
            UNITS_TYPE = 0x0044,
            DISPLAY_LANG = 0x0045,
            DELTA_TEMP_MIN = 0x0046,
            HOT_WATER_TEMP_MIN = 0x0047,
            NOMINAL_DIAMETER = 0x0048,
            Q_MONINAL=0x0049,
            PRODUCTION_YEAR = 0x004A,
            VERIFICATION_DATE = 0x004B,
            M_BUS_ADDRESS = 0x004C,
            OUT_PULE_GEN_NOW = 0x004D,
            FLOW_SENSOR_TYPE = 0x004E,
            IMPELLER_HYST = 0x004F,
            Q_P = 0x0060,
            K_LINEAR_0 = 0x0061,
            K_LINEAR_1 = 0x0062,
            K_LINEAR_2 = 0x0063,
            K_LINEAR_3 = 0x0064,
            K_LINEAR_4 = 0x0065,
            K_LINEAR_5 = 0x0066,
            K_LINEAR_6 = 0x0067,
            ARCHIVE_DIRECT_ACCESS = 0x0070,
            JOURNAL_DIRECT_ACCESS = 0x0071,
            RESET_RAM = 0xE7F1,

            //LORA
            LORA_MODULE_COMMAND_REGISTER =0x0100,
            LORA_MODULE_FIRM_VER = 0x0101,
            LORA_MODULE_WORK_MODE = 0x0102,
            LORA_MODULE_RSSI = 0x0103,
            LORA_MODULE_ADR_EN = 0x0110,
            LORA_MODULE_ACK_EN = 0x0111,
            LORA_MODULE_RECEIVE_DELAI_RX1 = 0x0112,
            LORA_MODULE_JOIN_ACCEPT_DELAY = 0x0113,
            LORA_MODULE_NUMBER_OF_REPEATS = 0x0114,
            LORA_MODULE_ACTIVATION_TYPE = 0x0120,
            LORA_MODULE_DEV_ADDR = 0x0121,

            LORA_MODULE_NWK_SKEY = 0x0122,
            LORA_MODULE_APP_SKEY = 0x0123,
            LORA_MODULE_DEV_EUI = 0x0125,
            LORA_MODULE_APP_EUI = 0x0126,
            LORA_MODULE_APP_KEY = 0x0127,

            LORA_MODULE_FREQUENCY_0 = 0x0150,
            LORA_MODULE_FREQUENCY_1 = 0x0151,
            LORA_MODULE_FREQUENCY_2 = 0x0152,
            LORA_MODULE_FREQUENCY_3 = 0x0153,
            LORA_MODULE_FREQUENCY_4 = 0x0154,
            LORA_MODULE_FREQUENCY_5 = 0x0155,
            LORA_MODULE_FREQUENCY_6 = 0x0156,
            LORA_MODULE_FREQUENCY_7 = 0x0157,
            LORA_MODULE_FREQUENCY_8 = 0x0158,
            LORA_MODULE_FREQUENCY_9 = 0x0159,
            LORA_MODULE_FREQUENCY_10 = 0x015A,
            LORA_MODULE_FREQUENCY_11 = 0x015B,
            LORA_MODULE_FREQUENCY_12 = 0x015C,
            LORA_MODULE_FREQUENCY_13 = 0x015D,
            LORA_MODULE_FREQUENCY_14 = 0x015E,
            LORA_MODULE_FREQUENCY_15 = 0x015F,
            LORA_MODULE_FREQUENCY_16 = 0x0160,
            LORA_MODULE_FREQUENCY_17 = 0x0161,
            LORA_MODULE_FREQUENCY_18 = 0x0162,
            LORA_MODULE_FREQUENCY_19 = 0x0163,
            LORA_MODULE_FREQUENCY_20 = 0x0164,
            LORA_MODULE_FREQUENCY_21 = 0x0165,
            LORA_MODULE_FREQUENCY_22 = 0x0166,
            LORA_MODULE_FREQUENCY_23 = 0x0167,
            LORA_MODULE_FREQUENCY_24 = 0x0168,
            LORA_MODULE_FREQUENCY_25 = 0x0169,
            LORA_MODULE_FREQUENCY_26 = 0x016A,
            LORA_MODULE_FREQUENCY_27 = 0x016B,
            LORA_MODULE_FREQUENCY_28 = 0x016C,
            LORA_MODULE_FREQUENCY_29 = 0x016D,
            LORA_MODULE_FREQUENCY_30 = 0x016E,
            LORA_MODULE_FREQUENCY_31 = 0x016F,
            LORA_MODULE_FREQUENCY_32 = 0x0170,
            LORA_MODULE_FREQUENCY_33 = 0x0171,
            LORA_MODULE_FREQUENCY_34 = 0x0172,
            LORA_MODULE_FREQUENCY_35 = 0x0173,
            LORA_MODULE_FREQUENCY_36 = 0x0174,
            LORA_MODULE_FREQUENCY_37 = 0x0175,
            LORA_MODULE_FREQUENCY_38 = 0x0176,
            LORA_MODULE_FREQUENCY_39 = 0x0177,
            LORA_MODULE_FREQUENCY_40 = 0x0178,
            LORA_MODULE_FREQUENCY_41 = 0x0179,
            LORA_MODULE_FREQUENCY_42 = 0x017A,
            LORA_MODULE_FREQUENCY_43 = 0x017B,
            LORA_MODULE_FREQUENCY_44 = 0x017C,
            LORA_MODULE_FREQUENCY_45 = 0x017D,
            LORA_MODULE_FREQUENCY_46 = 0x017E,
            LORA_MODULE_FREQUENCY_47 = 0x017F,
            LORA_MODULE_FREQUENCY_48 = 0x0180,
            LORA_MODULE_FREQUENCY_49 = 0x0181,
            LORA_MODULE_FREQUENCY_50 = 0x0182,
            LORA_MODULE_FREQUENCY_51 = 0x0183,
            LORA_MODULE_FREQUENCY_52 = 0x0184,
            LORA_MODULE_FREQUENCY_53 = 0x0185,
            LORA_MODULE_FREQUENCY_54 = 0x0186,
            LORA_MODULE_FREQUENCY_55 = 0x0187,
            LORA_MODULE_FREQUENCY_56 = 0x0188,
            LORA_MODULE_FREQUENCY_57 = 0x0189,
            LORA_MODULE_FREQUENCY_58 = 0x018A,
            LORA_MODULE_FREQUENCY_59 = 0x018B,
            LORA_MODULE_FREQUENCY_60 = 0x018C,
            LORA_MODULE_FREQUENCY_61 = 0x018D,
            LORA_MODULE_FREQUENCY_62 = 0x018E,
            LORA_MODULE_FREQUENCY_63 = 0x018F,
            LORA_MODULE_FREQUENCY_64 = 0x0190,
            LORA_MODULE_FREQUENCY_65 = 0x0191,
            LORA_MODULE_FREQUENCY_66 = 0x0192,
            LORA_MODULE_FREQUENCY_67 = 0x0193,
            LORA_MODULE_FREQUENCY_68 = 0x0194,
            LORA_MODULE_FREQUENCY_69 = 0x0195,
            LORA_MODULE_FREQUENCY_70 = 0x0196,
            LORA_MODULE_FREQUENCY_71 = 0x0197,
            LORA_MODULE_FREQUENCY_72 = 0x0198,
            LORA_MODULE_FREQUENCY_73 = 0x0199,
            LORA_MODULE_FREQUENCY_74 = 0x019A,
            LORA_MODULE_FREQUENCY_75 = 0x019B,
            LORA_MODULE_FREQUENCY_76 = 0x019C,
            LORA_MODULE_FREQUENCY_77 = 0x019D,
            LORA_MODULE_FREQUENCY_78 = 0x019E,
            LORA_MODULE_FREQUENCY_79 = 0x019F,
            LORA_MODULE_FREQUENCY_RX2 = 0x01A0,
            //end of LORA

            //NB-iot
            NBIOT_MODULE_INFO = 0x0170,

            NBIOT_SERVER_TYPE = 0x0171,
            NBIOT_CONNECTION_TYPE = 0x0172,
            NBIOT_MESSAGE_FORMAT = 0x0173,
            NBIOT_CONNECTION_APN = 0x0174,
            NBIOT_SERVER_ADDRESS = 0x0175,
            NBIOT_SERVER_PORT = 0x0176,
            NBIOT_SERVER_LOGIN = 0x0177,
            NBIOT_SERVER_PASSWORD = 0x0178,
            NBIOT_SERVER_TOKEN_1 = 0x0179,
            NBIOT_SERVER_TOKEN_2 = 0x017A,
   
        }
        /// <summary>
        /// Selects the write layout in GetPayloadForWrite; any value outside 1 to 4 makes that
        /// method throw.
        /// </summary>
        public enum ValueTypes
        {
            VALUE_TYPE_FLOAT = 1,
            VALUE_TYPE_INT = 2,
            VALUE_TYPE_ARRAY = 3,
            VALUE_TYPE_STRING = 4
        }
        public Code ParamCode { get; set; }
        public ValueTypes ValueType { get; set; }
        /// <summary>
        /// Raw value bytes, null until a SetValue overload runs; nothing ties their format to
        /// ValueType, so a float stored under VALUE_TYPE_INT still goes out as its IEEE bits.
        /// </summary>
        private byte[] ParamValue { get; set; }
        public void SetValue(uint val)
        {
            // Four bytes in the machine's byte order, low byte first on little-endian hosts: 9600
            // (0x2580) becomes 80 25 00 00.
            ParamValue = BitConverter.GetBytes(val);
        }
        public void SetValue(float val)
        {
            ParamValue = BitConverter.GetBytes(val);
        }
        public void SetValue(byte[] val)
        {
            // Keeps the caller's array reference, so later changes to that array show up in the
            // next payload or conversion.
            ParamValue = val;
        }
        public void SetValue(string val)
        {
            // ASCII gives one byte per character, and characters outside ASCII are replaced with
            // '?'.
            ParamValue = Encoding.ASCII.GetBytes(val);
        }
        public static implicit operator uint(ParamType val)
        {
            // Reads the first four bytes; a buffer shorter than four bytes makes BitConverter
            // throw, and a null buffer fails too.
            return BitConverter.ToUInt32(val.ParamValue, 0);
        }
        public static implicit operator float(ParamType val)
        {
            // Reinterprets the first four bytes as an IEEE single, so it returns the set value
            // only if the buffer holds float bits, as SetValue(float) writes them.
            return BitConverter.ToSingle(val.ParamValue, 0);
        }
        public static implicit operator byte[] (ParamType val)
        {
            // Returns the stored array itself, not a copy.
            return val.ParamValue;
        }
        public static implicit operator string(ParamType val)
        {
            // Decodes all stored bytes as UTF-8; text stored through SetValue(string) is pure
            // ASCII, which UTF-8 reads unchanged.
            UTF8Encoding uee = new UTF8Encoding(); 
            return uee.GetString(val.ParamValue, 0, val.ParamValue.Length);
        }
        /// <summary>
        /// Leaves the value unset, so callers must call SetValue before converting or building a
        /// write payload.
        /// </summary>
        public ParamType(Code paramCode, ValueTypes valueType)
        {
            ParamCode = paramCode;
            ValueType = valueType;
        }
        /// <summary>
        /// Builds the write request body: the code in two bytes, then the value. Example for code
        /// 0x0008 with uint 9600 on a little-endian host: 08 00 80 25 00 00 00 00 00 00, ten bytes
        /// with the unused value bytes left zero.
        /// </summary>
        public byte[] GetPayloadForWrite()
        {
            byte[] PayloadByteArray;
            switch (ValueType)
            {
                case (ValueTypes.VALUE_TYPE_FLOAT):
                case (ValueTypes.VALUE_TYPE_INT):
                    {
                        // Fixed size of 10 bytes whatever the value's length; a stored buffer
                        // longer than 8 bytes makes CopyTo throw.
                        PayloadByteArray = new byte[PARAM_NUM_SIZE + PARAM_VALUE_SIZE];
                        BitConverter.GetBytes((UInt16)ParamCode).CopyTo(PayloadByteArray, 0);
                        ParamValue.CopyTo(PayloadByteArray, PARAM_NUM_SIZE);
                        return PayloadByteArray;
                    }
                case (ValueTypes.VALUE_TYPE_ARRAY):
                case (ValueTypes.VALUE_TYPE_STRING):
                    {
                        // Sized exactly to the data, so a 5-character string gives a 7-byte
                        // payload.
                        PayloadByteArray = new byte[ParamValue.Length + PARAM_NUM_SIZE];
                        BitConverter.GetBytes((UInt16)ParamCode).CopyTo(PayloadByteArray, 0);
                        ParamValue.CopyTo(PayloadByteArray, PARAM_NUM_SIZE);
                        return PayloadByteArray;
                    }
                default:
                    throw new Exception("Unknown the parameter type in the GetPayloadByteArray.");
            }
        }
        /// <summary>
        /// A read request carries only the two code bytes, low byte first on little-endian hosts,
        /// and needs no value to be set.
        /// </summary>
        public byte[] GetPayloadForRead()
        {
            return (BitConverter.GetBytes((UInt16)ParamCode));
        }
    }
}
