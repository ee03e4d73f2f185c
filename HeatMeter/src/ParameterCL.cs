/*
 * Binds a ParamType to a cached ParamValueCL and exchanges that parameter with a device over a
 * serial port, using the framing inherited from Protocol. UpdateFromDevice sends the two-byte
 * code, then stores the reply bytes in the cache, plus their decoded number for float or int
 * parameters. SendToDevice sends the code and the value held in the ParamType, then treats a
 * non-zero two-byte status in the reply as a refused write.
 */
using System;
using System.IO.Ports;


namespace HeatMeter
{
    public class ParameterCL:Protocol
    {
        public const int PARAM_NUM_SIZE_IN_BYTES = 2;
        public const int PARAM_VALUE_SIZE_IN_BYTES = 8;
        public const int PARAM_ARRAY_VALUE_SIZE_IN_BYTES = 16;

        private struct Access
        {
            public const UInt16 READ = 1;
            public const UInt16 WRITE = 2;
            /// <summary>
            /// Bit flags, so READ_WRITE is 1 | 2 = 3.
            /// </summary>
            public const UInt16 READ_WRITE = READ | WRITE;
        }
        public struct InputsConfiguration
        {
            public const byte NotExist = 0;
            public const byte Exist = 1;
        }
        public struct OutputConfiguration
        {
            public const byte NoOutput = 0;
            public const byte RS485Only = 1;
            public const byte M_BUSOnly = 2;
            public const byte PulseOutOnly = 3;
            public const byte PulseOut_RS485 = 4;
        }
        public struct WaterDirection
        {
            public const byte FlowPipe = 1;
            public const byte ReturnPipe = 0;
        }
        private ParamType Parameter;
        private ParamValueCL ParamValue = new ParamValueCL();

        /// <summary>
        /// Each constructor writes the start value into both the cache and the ParamType, so the
        /// first SendToDevice sends it.
        /// </summary>
        public ParameterCL(ParamType param,float startVal)
        {
            Parameter = param;
            ParamValue = new ParamValueCL();
            ParamValue.SetValue(startVal);
            Parameter.SetValue(startVal);
        }

        public ParameterCL(ParamType param, UInt32 startVal)
        {
            Parameter = param;
            ParamValue = new ParamValueCL();
            ParamValue.SetValue(startVal);
            Parameter.SetValue(startVal);
        }
        public ParameterCL(ParamType param, byte[] startVal)
        {
            Parameter = param;
            ParamValue = new ParamValueCL();
            ParamValue.SetValue(startVal);
            Parameter.SetValue(startVal);
        }

        /// <summary>
        /// Only the cache changes here; the ParamType keeps its constructor value, and that value
        /// is what SendToDevice writes.
        /// </summary>
        public void SetValue(uint data)
        {
            ParamValue.SetValue(data);
        }
        public void SetValue(float data)
        {
            ParamValue.SetValue(data);
        }
        public void SetValue(byte[] data)
        {
            ParamValue.SetValue(data);
        }
        public ParamValueCL GetValue()
        {
            return ParamValue;
        }

        public void UpdateFromDevice(UInt32 _addr, SerialPort curentPort)
        {
            // The port is configured on every call, before the message is built and sent.
            ComPort.PortConfSet(curentPort);
            byte[] payload = Parameter.GetPayloadForRead();
            byte[] MessToSend = GetMess(_addr, FunctionCode.ParamRead, payload, payload.Length);
            byte[] receivedMess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(MessToSend, (byte)(payload.Length + LENGTH_SERVICE_DATA), receivedMess);
            byte[] usefulData = GetUsefulDataFromReceivedMess(receivedMess);
            // The raw bytes are stored first, so the array slot is filled for every type; float
            // and int then also get a number decoded from the first four reply bytes, while a
            // string parameter has only its bytes cached.
            ParamValue.SetValue(usefulData);
            if (Parameter.ValueType == ParamType.ValueTypes.VALUE_TYPE_FLOAT)
                ParamValue.SetValue(BitConverter.ToSingle(usefulData, 0));
            else if (Parameter.ValueType == ParamType.ValueTypes.VALUE_TYPE_INT)
                ParamValue.SetValue(BitConverter.ToUInt32(usefulData, 0));
            else if (Parameter.ValueType == ParamType.ValueTypes.VALUE_TYPE_ARRAY)
                ParamValue.SetValue(usefulData);
        }
        public void SendToDevice(UInt32 _addr, SerialPort curentPort)
        {
            ComPort.PortConfSet(curentPort);
            byte[] payload = Parameter.GetPayloadForWrite();
            byte[] MessToSend = GetMess(_addr, FunctionCode.ParamWrite, payload, payload.Length);
            byte[] receivedMess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(MessToSend, (byte)(payload.Length + LENGTH_SERVICE_DATA), receivedMess);
            byte[] usefulData = GetUsefulDataFromReceivedMess(receivedMess);
            // The first two reply bytes are read as a status, and anything other than zero aborts
            // with Errors.PROTOCOL_PARAMETR_WRITE.
            UInt16 erCode = BitConverter.ToUInt16(usefulData, 0);
            if (erCode != 0x0000)
            {
                throw new ErrorException("Не удалось записать. В устройстве защита от записи", Errors.PROTOCOL_PARAMETR_WRITE);
            }
        }
    }
}
