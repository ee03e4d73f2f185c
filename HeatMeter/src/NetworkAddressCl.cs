/*
 * Reads a meter's network address with a fixed request frame and writes a new one as a
 * parameter-write request. UpdateFromDevice bypasses the Protocol framing: it sends a constant
 * 11-byte frame and decodes the packed-BCD address in the reply into NetworkAddress. SendToDevice
 * frames a payload carrying NetworkAddress. It checks the reply through the overridden
 * CheckReceivedMess, which compares the reply address with NetworkAddress rather than with the
 * address of the last request. Each exchange first hands the port to ComPort, since PComCl forgets
 * it after closing.
 */
using System;
using System.Text;
using System.IO.Ports;

namespace HeatMeter
{
    public class NetworkAddressCl : Protocol
    {
        //Внутренние переменные класса. Значения по умолчанию 255
        UInt32 NetworkAddress = 255;
        #region Получение/задание параметров кодами пользователя

        public UInt32 GetNetworkAddress()
        {
            return NetworkAddress;
        }

        public void SetNetworkAddress(UInt32 _data)
        {
            NetworkAddress = _data;
        }
        #endregion

        #region Работа прибора над объектами класса - взаимодействие с ПУ

        /// <summary>
        /// _addr is the address the device answers to now and goes into the frame header; the value
        /// being written travels in the payload.
        /// </summary>
        public void SendToDevice(UInt32 _addr, SerialPort curentPort)
        {
            ComPort.PortConfSet(curentPort);
            byte[] tempUseFulData = this.GetUsefulDataForSend();
            int tempUseFulDataSize = this.GetSizeUsefulDataForSend();
            byte[] tempMessBuf = base.GetMess(_addr, FunctionCode.ParamWrite, tempUseFulData, tempUseFulDataSize);
            byte[] tempReceivedMess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(tempMessBuf, (byte)(LENGTH_SERVICE_DATA + tempUseFulDataSize), tempReceivedMess);
            byte[] UsefulDataForReceive = new byte[MAX_MESSAGE_SIZE];
            this.GetUsefulDataFromReceivedMess(tempReceivedMess,UsefulDataForReceive);
            // Any non-zero value in the first two reply payload bytes is treated as a failed
            // write.
            if (0 != BitConverter.ToUInt16(UsefulDataForReceive, 0))
            {
                throw new ErrorException("Ответ прибора: не удалось записать серийный номер", Errors.PROTOCOL_PARAMETR_WRITE);
            }
        }

        private byte[] GetUsefulDataForSend()
        {
            // The payload is 10 bytes long, with LENGTH_SERVICE_DATA used as its size. It holds
            // the 2-byte parameter code, then the 4 bytes of NetworkAddress in BitConverter order,
            // then 4 zero bytes.
            byte[] data = new byte[LENGTH_SERVICE_DATA];
            data[0] = BitConverter.GetBytes((UInt16)ParamTypesList.SerialNumber.ParamCode)[0];
            data[1] = BitConverter.GetBytes((UInt16)ParamTypesList.SerialNumber.ParamCode)[1];
            data[2] = BitConverter.GetBytes(this.NetworkAddress)[0];
            data[3] = BitConverter.GetBytes(this.NetworkAddress)[1];
            data[4] = BitConverter.GetBytes(this.NetworkAddress)[2];
            data[5] = BitConverter.GetBytes(this.NetworkAddress)[3];
            data[6] = 0;
            data[7] = 0;
            data[8] = 0;
            data[9] = 0;
            return data;
        }
        private int GetSizeUsefulDataForSend()
        {
            return LENGTH_SERVICE_DATA;
        }


        //Процедура получения сетевого адреса прибора (если прибор уже соединен с ПК)
        public void UpdateFromDevice(SerialPort curentPort)
        {
            ComPort.PortConfSet(curentPort);

            // вызов конструктора сообщения
            byte[] tempMessBuf = this.ConstuctMessGetSN();
            byte[] tempReceivedMess = new byte[MAX_MESSAGE_SIZE];
            // One byte over the service length gives the 11 bytes built by ConstuctMessGetSN;
            // PComCl also uses this count to recognise and skip the echo.
            int tempUseFulDataSize = 1;
            ComPort.SendAndReceiveMessage(tempMessBuf, (byte)(LENGTH_SERVICE_DATA + tempUseFulDataSize), tempReceivedMess);
            ConvertReceivedDataToSN(tempReceivedMess);
        }

        private void ConvertReceivedDataToSN(byte[] _data)
        {
            // The first four reply bytes must repeat the fixed leading bytes of the request,
            // otherwise the reply is rejected before any CRC work.
            if (!(_data[0] == 0xF0 && _data[1] == 0x0F && _data[2] == 0x0F) ||
                !(_data[3] == 0xF0))
            {
                throw new ErrorException("Не верный ответ на запрос серийного номера", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            // The received CRC is read before getCRC runs, because getCRC writes its own result
            // into bytes 8 and 9 of the same buffer.
            UInt16 tempCRC = BitConverter.ToUInt16(_data, 8);
            // With size 10, getCRC hashes bytes 0 to 7, which covers the four leading bytes and
            // the four address bytes.
            if (tempCRC != this.getCRC(_data, 10))
            {
                throw new ErrorException("Не верный CRC в ответе на запрос серийного номера", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            // Bytes 4 to 7 hold eight packed-BCD digits, byte 4 most significant, and each high
            // nibble is weighted ten times its low nibble. Example: bytes 0x12 0x34 0x56 0x78 give
            // 12345678.
            NetworkAddress = (uint)((_data[7] & 0x0F) + 10 * ((_data[7] & 0xF0) >> 4));
            NetworkAddress += (uint)((_data[6] & 0x0F) * 100 + 10 * ((_data[6] & 0xF0) >> 4) * 100);
            NetworkAddress += (uint)((_data[5] & 0x0F) * 10000 + 1000 * ((_data[5] & 0xF0) >> 4) * 100);
            NetworkAddress += (uint)((_data[4] & 0x0F) * 1000000 + 100000 * ((_data[4] & 0xF0) >> 4) * 100);
        }

        /// <summary>
        /// Returns a new 11-byte array on each call; because it does not go through GetMess,
        /// ServiceData is left as it was.
        /// </summary>
        private byte[] ConstuctMessGetSN()
        {
            //СВорачиваем блок в сообщение
            byte[] tempData = new byte[LENGTH_SERVICE_DATA + 1];
            tempData[0] = 0xF0;
            tempData[1] = 0x0F;
            tempData[2] = 0x0F;
            tempData[3] = 0xF0;

            tempData[4] = 0x00;
            tempData[5] = 0x00;
            tempData[6] = 0x00;
            tempData[7] = 0x00;
            tempData[8] = 0x00;
            tempData[9] = 0xA5;
            tempData[10] = 0x44;
            return tempData;
        }

        /// <summary>
        /// Same steps as the base GetUsefulDataFromReceivedMess but copies into a caller buffer.
        /// The payload size is the length byte minus 10, and a buffer too small makes Array.Copy
        /// fail, which is reported as PROTOCOL_CHECK_CORRECTION.
        /// </summary>
        public void GetUsefulDataFromReceivedMess(byte[] _inputMess, byte[] _usefulData)
        {
            this.CheckReceivedMess(_inputMess);
            int sizeOfUseFulBlock = _inputMess[5] - LENGTH_SERVICE_DATA;
            try
            {
                Array.Copy(_inputMess, LENGTH_HEDER, _usefulData, 0, sizeOfUseFulBlock);
            }
            catch (Exception)
            {
                throw new ErrorException(Errors.PROTOCOL_CHECK_CORRECTION);
            }
        }

        /// <summary>
        /// Follows Protocol.CheckReceivedMess check for check; the difference is that the address
        /// is tested against NetworkAddress.
        /// </summary>
        public override void CheckReceivedMess(byte[] _inputBuff)
        {
            if (_inputBuff[5] < LENGTH_SERVICE_DATA)
            {
                throw new ErrorException(Errors.PROTOCOL_CHECK_CORRECTION);
            }
            ServiceDataType tempSD = new ServiceDataType();
            try
            {
                tempSD.serialNumber = (uint)((_inputBuff[3] & 0x0F) + 10 * ((_inputBuff[3] & 0xF0) >> 4));
                tempSD.serialNumber += (uint)((_inputBuff[2] & 0x0F) * 100 + 10 * ((_inputBuff[2] & 0xF0) >> 4) * 100);
                tempSD.serialNumber += (uint)((_inputBuff[1] & 0x0F) * 10000 + 1000 * ((_inputBuff[1] & 0xF0) >> 4) * 100);
                tempSD.serialNumber += (uint)((_inputBuff[0] & 0x0F) * 1000000 + 100000 * ((_inputBuff[0] & 0xF0) >> 4) * 100);
                tempSD.functionCode = _inputBuff[4];
                tempSD.length = _inputBuff[5];
                // ID and CRC sit in the last four bytes of the frame and are located from the
                // length byte, not from how many bytes actually arrived.
                tempSD.ID = BitConverter.ToUInt16(_inputBuff, tempSD.length - 4);
                tempSD.CRC16 = BitConverter.ToUInt16(_inputBuff, tempSD.length - 2);
            }
            catch (Exception)
            {
                throw new ErrorException("При проверке принятого сообщения: неверный формат данных", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            // tempSD.CRC16 was read above because this call overwrites the last two frame bytes
            // with the computed CRC.
            if (tempSD.CRC16 != this.getCRC(_inputBuff, tempSD.length))
            {
                throw new ErrorException("При проверке принятого сообщения: не сошлось CRC пакета", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            if (tempSD.serialNumber != NetworkAddress)
            {
                throw new ErrorException("При проверке принятого сообщения: не совпал адрес устройства", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            if (tempSD.functionCode != ServiceData.functionCode)
            {
                // WrongFuncCodeProcess throws on every path, so its more specific exception
                // reaches the caller instead of the one on the next line.
                WrongFuncCodeProcess(_inputBuff);
                throw new ErrorException("При проверке принятого сообщения: не совпал код функции", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            if (tempSD.ID != ServiceData.ID)
            {
                throw new ErrorException("При проверке принятого сообщения: не совпал ID", Errors.PROTOCOL_CHECK_CORRECTION);
            }
        }

        #endregion
    }
}
