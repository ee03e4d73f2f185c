/*
 * Frames a request in this class's own 256-byte dataBuff, while communication goes through a
 * PComCl supplied by the caller. ServiceDataMess calls HeadMessageMake and then EndMessageMake,
 * and stores the length in PacketLength. HeadMessageMake clears the buffer and writes the BCD
 * serial, function code and length from ServiceData. EndMessageMake then puts the CRC into the
 * last two bytes that the length marks.
 */
using System;
namespace HeatMeter
{
    public class Values : Fields
    {
        public PComCl ComPort = new PComCl();
        /// <summary>
        /// Cleared completely on every HeadMessageMake, so nothing from an earlier request is left
        /// in the packet.
        /// </summary>
        byte[] dataBuff = new byte[256];

        //Конструктор для класса Values
        public Values(PComCl newCom)
        {
            // Replaces the port made by the field initializer, so instances built with the same
            // argument share one port.
            ComPort = newCom;
        }





        //Подготовить буфер для отправки запроса 
        void HeadMessageMake()
        {
            // очистим буфер данных
            Array.Clear(dataBuff, 0, dataBuff.Length);

            //Рассчитываем номер из серийного номера
            uint preConvertNumber = ServiceData.serialNumber;
            // Same BCD packing as the base header: 3100 becomes 00 00 31 00, with the units digit
            // in the low nibble of byte 3.
            dataBuff[3] = (byte)(preConvertNumber % 10);

            preConvertNumber /= 10;
            dataBuff[3] = (byte)(dataBuff[3] + (16 * (preConvertNumber % 10)));
            preConvertNumber /= 10;
            dataBuff[2] = (byte)(preConvertNumber % 10);

            preConvertNumber /= 10;
            dataBuff[2] = (byte)(dataBuff[2] + (16 * (preConvertNumber % 10)));

            preConvertNumber /= 10;
            dataBuff[1] = (byte)(preConvertNumber % 10);

            preConvertNumber /= 10;
            dataBuff[1] = (byte)(dataBuff[1] + (16 * (preConvertNumber % 10)));

            preConvertNumber /= 10;
            dataBuff[0] = (byte)(preConvertNumber % 10);

            preConvertNumber /= 10;
            dataBuff[0] = (byte)(dataBuff[0] + (16 * (preConvertNumber % 10)));

            //Записываем оставшуюся часть заголовка
            dataBuff[4] = ServiceData.functionCode;
            // EndMessageMake takes the CRC position from this byte, so the header must be written
            // before the CRC.
            dataBuff[5] = ServiceData.length;
        }


        void EndMessageMake()
        {
            // Вычисление контрольной суммы
            ServiceData.CRC16 = getCRC(dataBuff, dataBuff[5]);
        }


        //Запись сервисных(технологических) данных в dataBuff

        void ServiceDataMess()
        {
            //Запись начала пакета	
            HeadMessageMake();

            //Запись конца пакета везде одинаково
            EndMessageMake();

            //Здесь же записываем размер пакета в структуру - так как метод универсален, то мы не знаем размер сообщения, но он есть в DataBuff
            PacketLength = ServiceData.length;
        }





        /* ========================================================= */
        //Подсчет контрольной суммы в соответствии с алгоритмом CRC 
        ushort getCRC(byte[] packege, byte size)
        {
            UInt16 b;
            byte i, j;
            byte buffer_count = 0;

            // Same CRC as in Protocol_new: for a length of 10 it covers bytes 0..7 and writes the
            // result to bytes 8 and 9, low byte first.
            byte length = (byte)(size - 2);
            b = 0xFFFF;

            while (length-- > 0)
            {
                b ^= packege[buffer_count++];
                for (i = 0; i < 8; i++)
                {
                    // пересылка младшего бита
                    j = (byte)(b & 1);
                    // сдвиг всего слова на один бит вправо
                    b = (ushort)(b >> 1);
                    // если бит, который мы сдвигаем равен единице, то выполняем XOR 
                    // с константой 0xA001 (вспомните двоичную систему) в противном 
                    // случае возвращемся к началу цикла
                    if (j == 1) b = (ushort)(b ^ 0xA001);
                }
            }
            //здесь - перевод из целого числа в 2 байта
            ushort crc = b;
            packege[size - 2] = (Convert.ToByte(b % 256));
            b = (ushort)(b >> 8);
            packege[size - 1] = (Convert.ToByte(b % 256));
            return crc;
        }

    }
}
