/*
 * Builds request frames for the meter in one 256-byte buffer and checks replies against the
 * current ServiceData. Each public builder sets the length and function code in ServiceData,
 * writes its payload from byte 6, then calls ServiceDataMess, which writes the BCD serial header,
 * zeroes the buffer from length-4 on and appends the CRC. A frame is laid out as bytes 0-3 serial,
 * byte 4 function, byte 5 total length, then the payload, two bytes at length-4 that
 * CheckCorrectionMess reads as an ID, and the CRC in the last two bytes. Every builder returns the
 * same dataBuff array, so a later build overwrites a frame a caller still holds.
 */
using System;

namespace HeatMeter
{
    class CreatePacket : Fields
    {
        /// <summary>
        /// Holds one frame at a time; the frame's size is kept in byte 5 and PacketLength, not in
        /// the array length.
        /// </summary>
        byte[] dataBuff = new byte[256];
        /// <summary>
        /// Формирует хедер для сообщения
        /// </summary>
        /// <param name="curMess">Служебная информация основного сообщения</param>
        private void HeadMessageMake(ServiceDataType curMess)
        {
            // Zeroes from index length-4 to the end, so the payload written by the builder
            // survives while the ID slot, the CRC slot and bytes left by a longer earlier frame
            // are cleared; for length 14 that is indices 10 to 255.
            Array.Clear(dataBuff, curMess.length - 4, dataBuff.Length - curMess.length + 4);
            // Packs the low eight decimal digits as BCD with the most significant pair in byte 0,
            // so 12345678 gives 12 34 56 78; any higher digits are dropped.
            UInt32 buf = curMess.serialNumber;
            dataBuff[3] = (byte)(buf % 10);
            buf = buf / 10;
            dataBuff[3] = (byte)(dataBuff[3] + ((buf % 10) << 4));
            buf = buf / 10;
            dataBuff[2] = (byte)(buf % 10);
            buf = buf / 10;
            dataBuff[2] = (byte)(dataBuff[2] + ((buf % 10) << 4));
            buf = buf / 10;
            dataBuff[1] = (byte)(buf % 10);
            buf = buf / 10;
            dataBuff[1] = (byte)(dataBuff[1] + ((buf % 10) << 4));
            buf = buf / 10;
            dataBuff[0] = (byte)(buf % 10);
            buf = buf / 10;
            dataBuff[0] = (byte)(dataBuff[0] + ((buf % 10) << 4));
            dataBuff[4] = curMess.functionCode;
            // EndMessageMake takes the CRC position from this byte, so the header has to be
            // written first.
            dataBuff[5] = curMess.length;
        }
        /// <summary>
        /// Формирует хвост для сообщения
        /// </summary>
        /// <param name="curMess">Служебная информация основного сообщения</param>
        private void EndMessageMake(ServiceDataType curMess)
        {
            // Ignores curMess and uses ServiceData; getCRC also writes the checksum into the last
            // two bytes of the frame.
            ServiceData.CRC16 = getCRC(dataBuff, dataBuff[5]);
        }

        /// <summary>
        /// The order matters: the header supplies the length byte that the checksum step reads, and
        /// the checksum must come last because it covers the header.
        /// </summary>
        private void ServiceDataMess()
        {
            HeadMessageMake(ServiceData);
            EndMessageMake(ServiceData);
            PacketLength = ServiceData.length;
        }


        /// <summary>
        /// Вычисляет 2 байта контрольной суммы сообщения
        /// </summary>
        /// <param name="packege">массив с сообщением в котором будет заменена контрольная сумма на правильную</param>
        /// <param name="size">размер сообщения</param>
        /// <returns>Реальная контрольная сумма из сообщения</returns>
        private UInt16 getCRC(byte[] packege, byte size)
        {
            // Modbus-style CRC-16 that starts at 0xFFFF, shifts right and XORs 0xA001 whenever the
            // dropped bit is 1. It covers bytes 0 to size-3 and overwrites bytes size-2 and
            // size-1, low byte first; for size 14 it sums 12 bytes and writes bytes 12 and 13. A
            // size below 2 wraps the byte counter and ends in an index out of range.
            UInt16 CRC_G, CRC1;
            byte CRC_H;
            byte arrayCounter = 0;
            int i;
            byte Size = (byte)(size - 2);
            CRC_G = 0xffff;
            while (Size-- != 0)
            {
                CRC_G ^= packege[arrayCounter++];
                for (i = 0; i < 8; i++)
                {
                    CRC_H = (byte)(CRC_G & 1);
                    CRC_G = (UInt16)(CRC_G >> 1);
                    if (CRC_H == 1)
                        CRC_G ^= 0xa001;
                }
            }
            CRC1 = CRC_G;
            packege[size - 2] = Convert.ToByte(CRC_G % 0x100);
            CRC_G = (UInt16)(CRC_G >> 8);
            packege[size - 1] = Convert.ToByte(CRC_G % 0x100);
            return CRC1;
        }
        /// <summary>
        /// Проверяет пришло ли корректное сообщение
        /// </summary>
        /// <param name="data">Массив с пришедшим сообщением</param>
        /// <returns>Истина - сообщение корректно, Ложь - не корректно</returns>
        private bool CheckCorrectionMess(byte[] data)
        {
            ServiceDataType SrvDT = new ServiceDataType();

            // Reads the four serial bytes as one big-endian binary number, so 12 34 56 78 gives
            // 0x12345678.
            SrvDT.serialNumber = (UInt32)(data[0] * 16777216 + data[1] * 65536 + data[2] * 256 + data[3]);
            SrvDT.functionCode = data[4];
            SrvDT.length = data[5];
            // BitConverter reads in the machine's byte order, low byte first on the usual
            // little-endian platforms, which matches how getCRC writes the CRC.
            SrvDT.ID = BitConverter.ToUInt16(data, SrvDT.length - 4);
            // The received CRC has to be read before getCRC runs, because getCRC overwrites these
            // two bytes of data with the computed value.
            SrvDT.CRC16 = BitConverter.ToUInt16(data, SrvDT.length - 2);
            if (SrvDT.CRC16 != getCRC(data, SrvDT.length))
                return false;
            // A reply passes only when its serial, function code and ID all equal those in
            // ServiceData.
            if (SrvDT.serialNumber != ServiceData.serialNumber)
                return false;
            if (SrvDT.functionCode != ServiceData.functionCode)
                return false;
            if (SrvDT.ID != ServiceData.ID)
                return false;
            return true;
        }

        #region МЕТОДЫ ФОРМИРОВАНИЯ PACKET'ОВ

        /// <summary>
        /// Сборка сообщения запроса на получение архивов
        /// </summary>
        public byte[] ArchGetMess()
        {
            // 28 bytes: 6 header, 4 mask, 2 archive type, two 6-byte times, a 2-byte ID slot and
            // the CRC.
            ServiceData.length = 28;
            ServiceData.functionCode = 0x06;
            // The payload goes in before ServiceDataMess, because HeadMessageMake keeps the bytes
            // below length-4 and the CRC must cover them.
            dataBuff[6] = BitConverter.GetBytes(MaskChannel)[0];
            dataBuff[7] = BitConverter.GetBytes(MaskChannel)[1];
            dataBuff[8] = BitConverter.GetBytes(MaskChannel)[2];
            dataBuff[9] = BitConverter.GetBytes(MaskChannel)[3];
            dataBuff[10] = BitConverter.GetBytes(ArchType)[0];
            dataBuff[11] = BitConverter.GetBytes(ArchType)[1];
            // Years are sent as an offset from 2000, so 2024 goes out as 24; each time field takes
            // one byte.
            dataBuff[12] = (byte)(ArchTimeStart.Year - 2000);
            dataBuff[13] = ArchTimeStart.Month;
            dataBuff[14] = ArchTimeStart.Day;
            dataBuff[15] = ArchTimeStart.Hour;
            dataBuff[16] = ArchTimeStart.Minute;
            dataBuff[17] = ArchTimeStart.Second;
            dataBuff[18] = (byte)(ArchTimeEnd.Year - 2000);
            dataBuff[19] = ArchTimeEnd.Month;
            dataBuff[20] = ArchTimeEnd.Day;
            dataBuff[21] = ArchTimeEnd.Hour;
            dataBuff[22] = ArchTimeEnd.Minute;
            dataBuff[23] = ArchTimeEnd.Second;
            ServiceDataMess();
            return dataBuff;
        }

        /// <summary>
        /// Сборка сообщения установки значения счетчика импульсов
        /// </summary>
        public byte[] ValInChSetMess()
        {
            // 18 bytes: the header, a 4-byte mask at 6-9, a 4-byte value at 10-13, the ID slot at
            // 14-15 and the CRC at 16-17.
            ServiceData.length = 18;
            ServiceData.functionCode = 0x08;
            dataBuff[6] = BitConverter.GetBytes(MaskChannel)[0];
            dataBuff[7] = BitConverter.GetBytes(MaskChannel)[1];
            dataBuff[8] = BitConverter.GetBytes(MaskChannel)[2];
            dataBuff[9] = BitConverter.GetBytes(MaskChannel)[3];
            dataBuff[10] = BitConverter.GetBytes(MaskValue)[0];
            dataBuff[11] = BitConverter.GetBytes(MaskValue)[1];
            dataBuff[12] = BitConverter.GetBytes(MaskValue)[2];
            dataBuff[13] = BitConverter.GetBytes(MaskValue)[3];
            ServiceDataMess();
            return dataBuff;
        }

        /// <summary>
        /// Сборка сообщения запроса на получение значения из счетчика импульсов
        /// </summary>
        public byte[] ValInChGetMess()
        {
            // 14 bytes: the header, the mask at 6-9, the ID slot at 10-11 and the CRC at 12-13.
            ServiceData.length = 14;
            ServiceData.functionCode = 0x07;
            dataBuff[6] = BitConverter.GetBytes(MaskChannel)[0];
            dataBuff[7] = BitConverter.GetBytes(MaskChannel)[1];
            dataBuff[8] = BitConverter.GetBytes(MaskChannel)[2];
            dataBuff[9] = BitConverter.GetBytes(MaskChannel)[3];
            ServiceDataMess();
            return dataBuff;
        }
        #endregion
    }
}
