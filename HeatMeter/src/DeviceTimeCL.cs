/*
 * Reads and writes a meter's clock over a serial port using the frame format inherited from
 * Protocol. The time is held in DeviceTime: UpdateFromDevice overwrites it from the device's
 * reply, and SendToDevice encodes it as six bytes, so SetTime must come before SendToDevice. Both
 * calls first hand the port to ComPort, because PComCl drops its port reference after every
 * exchange.
 */
using System;
using System.IO.Ports;
namespace HeatMeter
{
    public class DeviceTimeCL : Protocol
    {
        /// <summary>
        /// Stays DateTime.MinValue until SetTime or a successful UpdateFromDevice changes it.
        /// </summary>
        private DateTime DeviceTime = DateTime.MinValue;
        const int DEVICE_TIME_SIZE_IN_BYTES = 6;
        public void SetTime(DateTime data)
        {
            DeviceTime = data;
        }

        public DateTime GetTime()
        {
            return DeviceTime;
        }

        //Обработка объекта по отношению к прибору
        #region Обработка объекта по отношению к прибору

        public void UpdateFromDevice(UInt32 _addr, SerialPort curentPort)
        {
            ComPort.PortConfSet(curentPort);
            byte[] tempUseFulData = this.GetUsefulDataForUpdate();
            int tempUseFulDataSize = this.GetSizeUsefulDataForUpdate();
            // A read request carries no payload: null data with size 0 gives a frame of just the
            // 10 service bytes.
            byte[] tempMessBuf = base.GetMess(_addr, FunctionCode.TimeRead, tempUseFulData, tempUseFulDataSize);
            byte[] tempReceivedMess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(tempMessBuf, (byte)(LENGTH_SERVICE_DATA + tempUseFulDataSize), tempReceivedMess);
            byte[] UsefulDataForReceive = this.GetUsefulDataFromReceivedMess(tempReceivedMess);
            // Payload bytes are the year offset from 2000, then month, day, hour, minute and
            // second. A byte such as month 0 makes the DateTime constructor throw
            // ArgumentOutOfRangeException and leaves DeviceTime unchanged.
            DeviceTime = new DateTime(UsefulDataForReceive[0] + 2000, UsefulDataForReceive[1], UsefulDataForReceive[2], UsefulDataForReceive[3], UsefulDataForReceive[4], UsefulDataForReceive[5]);

        }
        public void SendToDevice(UInt32 _addr, SerialPort curentPort)
        {
            ComPort.PortConfSet(curentPort);
            byte[] tempUseFulData = this.GetUsefulDataForSend();
            int tempUseFulDataSize = this.GetSizeUsefulDataForSend();
            byte[] tempMessBuf = base.GetMess(_addr, FunctionCode.TimeWrite, tempUseFulData, tempUseFulDataSize);
            byte[] tempReceivedMess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(tempMessBuf, (byte)(LENGTH_SERVICE_DATA + tempUseFulDataSize), tempReceivedMess);
            byte[] UsefulDataForReceive = this.GetUsefulDataFromReceivedMess(tempReceivedMess);
            // The first two reply payload bytes, read with BitConverter, decide the outcome: a
            // zero value is reported as a failed write.
            if (0 == BitConverter.ToUInt16(UsefulDataForReceive, 0))
            {
                throw new ErrorException("Ответ прибора: не удалось записать время", Errors.PROTOCOL_PARAMETR_WRITE);
            }
        }


        private byte[] GetUsefulDataForUpdate()
        {
            return null;
        }

        private int GetSizeUsefulDataForUpdate()
        {
           return 0;
        }

        private byte[] GetUsefulDataForSend()
        {
            byte[] data = new byte[DEVICE_TIME_SIZE_IN_BYTES];
            // Year % 2000 followed by the byte cast round-trips only years 2000 through 2255; year
            // 2000 + n is sent as n.
            data[0] = (byte)(DeviceTime.Year % 2000);
            data[1] = (byte)DeviceTime.Month;
            data[2] = (byte)(DeviceTime.Day);
            data[3] = (byte)DeviceTime.Hour;
            data[4] = (byte)DeviceTime.Minute;
            data[5] = (byte)DeviceTime.Second;
            return data;
        }

        private int GetSizeUsefulDataForSend()
        {
            return DEVICE_TIME_SIZE_IN_BYTES;
        }
        #endregion
    }
}
