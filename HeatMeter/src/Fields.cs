/*
 * Collects the constants and fields that describe heat-meter protocol packets: channel bit masks,
 * function codes, expected request and response lengths, and archive type codes. It also holds one
 * mutable record per packet, with header data, time stamps, archive range and parameter values.
 * The nested structs hold only constants, while the outer class instance carries the values of a
 * single exchange.
 */
using System;

namespace HeatMeter
{
    /// <summary>
    /// Поля различных пакетов.
    /// </summary>
    public class Fields
    {
        /// <summary>
        /// Маски каналов (при запросе значений)
        /// </summary>
        public struct ChennelMask
        {
            /// <summary>
            /// Each channel is one bit of a 16-bit mask, so several channels are asked for together
            /// by OR-ing them, e.g. TemperatureIn | TemperatureOut = 4 | 8 = 12. The highest bit
            /// used is Resets_Errors = 1 &lt;&lt; 12 = 4096.
            /// </summary>
            public const UInt16 ResistanceIn = 1 << 0;
            public const UInt16 ResistanceOut = 1 << 1;
            public const UInt16 TemperatureIn = 1 << 2;
            public const UInt16 TemperatureOut = 1 << 3;
            public const UInt16 TemperatureDif = 1 << 4;
            public const UInt16 Power = 1 << 5;
            public const UInt16 Energy = 1 << 6;
            public const UInt16 WaterVolume = 1 << 7;
            public const UInt16 WaterConsumption = 1 << 8;
            public const UInt16 PulseInput1 = 1 << 9;
            public const UInt16 PulseInput2 = 1 << 10;
            public const UInt16 DeviceTemperature = 1 << 11;
            public const UInt16 Resets_Errors = 1 << 12;
        };
        /// <summary>
        /// Структура с функциями кодами
        /// </summary>
        public struct FunctionCode
        {
            /// <summary>
            /// Codes 0x02 and 0x09 are not defined here. A request carries one of these codes, and
            /// FunctionCode in ServiceDataType holds it.
            /// </summary>
            public const byte CurentValuesRead = 0x01;
            public const byte CurentValuesWrite = 0x03;
            public const byte TimeRead = 0x04;
            public const byte TimeWrite = 0x05;
            public const byte ArchivesRead = 0x06;
            public const byte ValuePerImpRead = 0x07;
            public const byte ValuePerImpWrite = 0x08;

            public const byte ParamRead = 0x0A;
            public const byte ParamWrite = 0x0B;
        }
        public struct LengthMess
        {
            /// <summary>
            /// Длинна сообщений запроса
            /// </summary>
            public struct Request
            {
                /// <summary>
                /// Lengths are written as a base plus a payload. Base 10 equals the bytes of
                /// ServiceDataType (4 + 1 + 1 + 2 + 2). For example, TimeWrite = 10 + 6 = 16, where
                /// 6 is the six one-byte fields of ProtocolTimeType.
                /// </summary>
                public const byte CurentValuesRead = 18;
                public const byte CurentValuesWrite = (18 + 4);
                public const byte TimeRead = 10;
                public const byte TimeWrite = (10 + 6);
                public const byte ArchivesRead = (18 + 10);
                public const byte ValuePerImpRead = 14;
                public const byte ValuePerImpWrite = (14 + 4);
                public const byte ParamRead = 10 + 2;
                public const byte ParamWrite = 10 + 10;
            }
            /// <summary>
            /// Длинна ответов
            /// </summary>
            public struct Respond
            {
                /// <summary>
                /// Expected lengths of device answers, on the same base-plus-payload scheme.
                /// ParamRead = 10 + 8 = 18 bytes, while a ParamWrite answer is 10 + 2 = 12.
                /// </summary>
                public const byte CurentValuesRead = 18;
                public const byte CurentValuesWrite = (10 + 4);
                public const byte TimeRead = (10 + 6);
                public const byte TimeWrite = (10 + 4);
                public const byte ValuePerImpWrite = (10 + 4);
                public const byte ParamRead = 10 + 8;
                public const byte ParamWrite = 10 + 2;
            }
        }

        /// <summary>
        /// Cтруктура с кодами архивов
        /// </summary>
        public struct TypeArchive
        {
            /// <summary>
            /// The archive kinds as numeric codes: 1 hourly, 2 daily, 3 monthly. ArchType below
            /// holds one of them.
            /// </summary>
            public const UInt16 Hourly = 0x0001;
            public const UInt16 Daily = 0x0002;
            public const UInt16 Monthly = 0x0003;
        }

        /// <summary>
        /// Структура времени устройства
        /// </summary>
        public struct ProtocolTimeType
        {
            /// <summary>
            /// Each time part fits in one byte, so the year is held as a number from 0 to 255
            /// rather than a full four-digit year.
            /// </summary>
            public byte Year;
            public byte Month;
            public byte Day;
            public byte Hour;
            public byte Minute;
            public byte Second;
        }

        /// <summary>
        /// Служебная информация лежащая в хэдере или в конце пакета которая не входит в useful data.
        /// </summary>
        public struct ServiceDataType
        {
            /// <summary>
            /// These five fields total 10 bytes, the same 10 that every length in LengthMess starts
            /// from.
            /// </summary>
            public UInt32 serialNumber;
            public byte functionCode;
            public byte length;
            public UInt16 ID;
            public UInt16 CRC16;
        }
        public ServiceDataType ServiceData = new ServiceDataType();

        /// <summary>
        /// MaskChannel is 32 bits wide, so the 16-bit ChennelMask constants widen into it without
        /// loss.
        /// </summary>
        public UInt32 MaskChannel;
        public float MaskValue;

        public ProtocolTimeType ProtTime = new ProtocolTimeType();

        /// <summary>
        /// ArchTimeStart and ArchTimeEnd bound the archive range of an ArchivesRead request,
        /// alongside ArchType.
        /// </summary>
        public ProtocolTimeType ArchTimeStart = new ProtocolTimeType();
        public ProtocolTimeType ArchTimeEnd = new ProtocolTimeType();
        public UInt16 ArchType;

        public float ChValPerImp;

        public UInt16 ParamNum;

        /// <summary>
        /// The integer and the float parameter value live in separate fields. Setting one overload
        /// of ParamSet leaves the other value unchanged.
        /// </summary>
        protected UInt32 ParamValInt;
        protected float ParamValFloat;
        public void ParamSet(UInt32 data)
        {
            this.ParamValInt = data;
        }
        public void ParamSet(float data)
        {
            this.ParamValFloat = data;
        }
        /// <summary>
        /// Returns the float stored by ParamSet(float), despite the Int in its name.
        /// </summary>
        public float ParamGetInt()
        {
            return this.ParamValFloat;
        }
        /// <summary>
        /// Returns the UInt32 stored by ParamSet(UInt32).
        /// </summary>
        public UInt32 ParamGetFloat()
        {
            return this.ParamValInt;
        }


        public byte PacketLength;
    }
}
