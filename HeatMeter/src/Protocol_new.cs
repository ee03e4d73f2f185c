/*
 * Builds request packets in one reused buffer and checks the meter's replies against the last
 * request. GetMess records the serial number, function code, total length and a random ID in
 * ServiceData. It then fills MessBuf in a fixed order: header, payload, then ID and CRC.
 * CheckReceivedMess decodes a reply and compares it with that ServiceData, so GetMess must run
 * first on the same instance. GetUsefulDataFromReceivedMess strips the framing from a checked
 * reply, and WrongFuncCodeProcess and ErrorToString turn device error bytes into codes or text.
 */
using System;

namespace HeatMeter
{
    //! Класс протокола верхнего уровня.
    /*!
        Класс описывает формат пакета, определяет правило его передачи и приема, вычисления контрольной суммы и формата пакета для прогаммирования коммуникационых модулей OM xxx.
        Класс наследуется классами, формирующими конкретные команды для устройства и реализует API этих команд.
        Класс является базовым для всех классов, реализующих работу с телокоммуникационными устройствами .
    */
    public class Protocol_new
    {
        #region Типы и константы
        protected const int LENGTH_MESS_MAX = 256; // Максимальная длинна пакета.
        protected const int LENGTH_HEDER = 6;// Размер заголовка
        protected const int LENGTH_ENDER = 4;// Размер окончания
        /// <summary>
        /// Ten framing bytes surround every payload: six header bytes (four BCD serial, function
        /// code, length) and four ender bytes (two ID, two CRC). A 4-byte payload therefore gives a
        /// length byte of 14.
        /// </summary>
        protected const int LENGTH_SERVICE_DATA = LENGTH_HEDER + LENGTH_ENDER;
        protected const int BIT_IN_MAX_MESSAGE = 2048;
        protected const int MAX_MESSAGE_SIZE = 256;

        /// Коды функций
        public struct FunctionCode
        {

            public const byte CurentValuesRead = 1;//чтение последних считанных с датчиков счетчика 
            public const byte CurentValuesWrite = 3;//Запись последних считанных с датчиков счетчика 

            public const byte TimeRead = 4;//чтение текущего времени и даты
            public const byte TimeWrite = 5;//Запись текущего времени и даты
            public const byte ArchivesRead = 38;//чтение архивов

            public const byte ValuePerImpRead = 7;//чтение энергии на импульс
            public const byte ValuePerImpWrite = 8;//Запись энергии на импульс

            public const byte ParamRead = 10;// чтение конфигурационных параметров
            public const byte ParamWrite = 11;// Запись конфигурационных параметров

        }
        //Структура сервисной части сообщения
        public struct ServiceDataType
        {
            public UInt32 serialNumber; //серийный номер (4 байта, BCD): «00 00 31 00» = 3100
            public Byte functionCode;	//код функции
            public Byte length;//	длина сообщения в байтах
            public UInt16 ID; //2 байта. Идентификатор запроса
            public UInt16 CRC16;

        }

        //Коды ошибок связи
        protected enum ProtocolErrorCode : int
        {
            /// <summary>
            /// The device puts these values in the first payload byte of a reply whose function
            /// code is 0, and WrongFuncCodeProcess maps them onto Errors.
            /// </summary>
            DEVICE_ANSWER_WRONG_F_CODE = 1,     //Неверный код функции (указанный устройством, как ошибочный)
            DEVICE_ANSWER_BIT_MASK_ERROR = 2,     //Не верная битовая маска
            DEVICE_ANSWER_WRONG_REQUEST_LENGTH = 3,     //Неправильная длина запроса
            DEVICE_ANSWER_PARAM_ABSENT = 4, //Запрашиваемый параметр отсутствует
            DEVICE_ANSWER_WRITE_PROTECTION_ON = 5,	//Установлена защита записи прибора
            DEVICE_ANSWER_WRITE_DATA_OUT_RANGE = 6,	//Данные за пределами допустимого интервала
            DEVICE_ANSWER_ABSENT_ARCH_TYPE = 7,//Неверный индекс типа архива
            DEVICE_ANSWER_EXESS_ARCH_NOTES = 8//Количество запрашиваемых записей больше максимально возможного
        }

        /// Коды ошибок устройства
        public enum DeviceError : int
        {
            /// <summary>
            /// One flag per bit, so several can be set at once; ErrorToString tests the same bits
            /// 0..7.
            /// </summary>
            ERROR_LOW_BAT = 0x01,
            ERROR_DEV_OPEN = 0x02,
            ERROR_DEV_TEMP = 0x04,
            ERROR_EEPROM = 0x08,	//Устройтво сброшено(ошибка при работе с EEPROM, например при зачитывании сигнатуры)
            ERROR_DEV_RESET = 0x10,//Устройтво сброшено(без потери конфигурации)
            ERROR_TEMP_1 = 0x20,	//Значение температуры(1) за пределами допустимого
            ERROR_TEMP_2 = 0x40,	//Значение температуры(2) за пределами допустимого
            ERROR_TEMP_DELTA = 0x80	// Ошибка измерения температуры в трёх случаях: 
                                    //1) температура на подаче / температура на обратке <0
                                    //2) температура на подаче / температура на обратке <1
                                    //3) Разность значений в обоих каналах > 180 (очень много по характеристикам самих датчиков)
        }

        #endregion
        protected PComCl ComPort = new PComCl();
        /// <summary>
        /// Holds the last built request, and CheckReceivedMess compares each reply's serial,
        /// function code and ID with it. It must not change between sending a request and checking
        /// its reply.
        /// </summary>
        protected ServiceDataType ServiceData;
        private void SetServiceData(ServiceDataType _serviceData)
        {
            ServiceData = _serviceData;
        }
        protected ServiceDataType GetServiceData()
        {
            return ServiceData;
        }

        /// <summary>
        /// Staging copy of the caller's payload, which keeps old bytes between calls; only the
        /// first SizeOfUsefulData bytes go into MessBuf.
        /// </summary>
        private byte[] UsefulData = new byte[MAX_MESSAGE_SIZE];
        private int SizeOfUsefulData = 0;
        private void SetUsefulData(byte[] _data, int _sizeOfData)
        {
            // A payload over 245 bytes is cut to 245, the room left once the 10 service bytes are
            // added, since the length byte holds at most 255.
            if (_sizeOfData > MAX_MESSAGE_SIZE - 1 - LENGTH_SERVICE_DATA) //Максимальная длина пакета 255
                _sizeOfData = MAX_MESSAGE_SIZE - 1 - LENGTH_SERVICE_DATA; // 255-10=245

            SizeOfUsefulData = _sizeOfData;
            if ((_data != null) && ((SizeOfUsefulData) != 0))
                Array.Copy(_data, UsefulData, _sizeOfData);
        }


        /// <summary>
        /// GetMess returns this same array every time, so a later call overwrites a packet the
        /// caller still holds. Bytes past the length byte keep whatever an earlier, longer packet
        /// left there.
        /// </summary>
        private byte[] MessBuf = new byte[LENGTH_MESS_MAX];
 
        /// <summary>
        /// _addr is the serial as a plain decimal such as 3100, which is BCD-encoded later, and
        /// _field is the function code. The whole 256-byte buffer is returned, but only the first
        /// MessBuf[5] bytes form the packet.
        /// </summary>
        public byte[] GetMess(uint _addr, byte _field, byte[] _usefulData, int _sizeOfUsefulData)
        {
            SetUsefulData(_usefulData, _sizeOfUsefulData);
            ServiceData.serialNumber = _addr;
            ServiceData.functionCode = _field;
            ServiceData.length = (byte)(LENGTH_SERVICE_DATA + SizeOfUsefulData);
            Random rnd = new Random();
            // The ID is in 0..255 and the reply must echo it, so the high ID byte written into the
            // packet is always 0.
            ServiceData.ID = (UInt16)rnd.Next(256);
            ServiceData.CRC16 = 0;
            SetServiceData(ServiceData);
            // Order matters: MakeEnder reads the length from MessBuf[5], which MakeHeder writes,
            // and its CRC must cover the payload already copied in.
            MakeHeder();
            SetUsefulDataToMess();
            MakeEnder();
            return MessBuf;
        }

        /// <summary>
        /// CRC-16 with start value 0xFFFF and reflected polynomial 0xA001 (the Modbus parameters),
        /// computed over the first size - 2 bytes. It also writes the result into the last two
        /// bytes, low byte first, so a received buffer's CRC gets overwritten. For size 14, bytes
        /// 0..11 are covered and the CRC lands in bytes 12 and 13.
        /// </summary>
        protected UInt16 getCRC(byte[] packege, byte size)
        {
            UInt16 b;
            byte i, j;
            byte buffer_count = 0;

            byte length = (byte)(size - 2);
            byte[] buffer = packege;
            b = 0xFFFF;

            while (length-- > 0)
            {
                b ^= buffer[buffer_count++];
                for (i = 0; i < 8; i++)
                {
                    j = (byte)(b & (1));
                    b = (UInt16)(b >> 1);
                    if (j == 1) b = (UInt16)(b ^ 0xA001);
                }
            }
            UInt16 crc = b;
            packege[size - 2] = (Convert.ToByte(b % 256));
            b = (UInt16)(b >> 8);
            packege[size - 1] = (Convert.ToByte(b % 256));
            return crc;
        }

        /// <summary>
        /// Packs the decimal serial into BCD, two digits per byte, with the highest pair in byte 0.
        /// For 3100: 3100%10=0 and 310%10=0 make byte 3 0x00, then 31%10=1 and 3%10=3 make byte 2
        /// 0x31. Only eight digits fit, and any higher ones are dropped.
        /// </summary>
        private Byte[] MakeHeder()
        {
            UInt32 preConvertNumber = ServiceData.serialNumber;
            MessBuf[3] = (Byte)(preConvertNumber % (byte)10);
            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[3] = (Byte)(MessBuf[3] + 16 * (preConvertNumber % 10));
            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[2] = (Byte)(preConvertNumber % (byte)10);
            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[2] = (Byte)(MessBuf[2] + 16 * (preConvertNumber % 10));
            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[1] = (Byte)(preConvertNumber % (byte)10);

            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[1] = (Byte)(MessBuf[1] + 16 * (preConvertNumber % 10));

            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[0] = (Byte)(preConvertNumber % (byte)10);
            preConvertNumber = (UInt32)(preConvertNumber / 10);
            MessBuf[0] = (Byte)(MessBuf[0] + 16 * (preConvertNumber % 10));
            MessBuf[4] = ServiceData.functionCode;
            MessBuf[5] = ServiceData.length;
            return MessBuf;
        }

        private byte[] SetUsefulDataToMess()
        {
            Array.Copy(UsefulData, 0, MessBuf, LENGTH_HEDER, SizeOfUsefulData);
            return MessBuf;
        }


        private byte[] MakeEnder()
        {
            // The ID goes to length - 4 and length - 3 in machine byte order, low byte first on
            // little-endian PCs. It must be written before getCRC, because the CRC covers it.
            MessBuf[MessBuf[5] - LENGTH_ENDER] = BitConverter.GetBytes(ServiceData.ID)[0];
            MessBuf[MessBuf[5] - LENGTH_ENDER + 1] = BitConverter.GetBytes(ServiceData.ID)[1];
            ServiceData.CRC16 = getCRC(MessBuf, MessBuf[5]);

            return MessBuf;
        }

        public virtual Errors CheckReceivedMess(byte[] _inputBuff)
        {
            ServiceDataType preRecData = default(ServiceDataType); //буффер для полученных данных чек.чисел
            // A length below 10 cannot hold header and ender. Index 5 is read outside the try, so
            // a buffer shorter than six bytes throws to the caller instead.
            if (_inputBuff[5] < LENGTH_SERVICE_DATA)
                return Errors.PROTOCOL_CHECK_CORRECTION;
            try
            {
                // Reverses the BCD packing; LENGTH_SERVICE_DATA equals 10 and serves as the tens
                // weight. For bytes 00 00 31 00, byte 2 gives 1*100 + 3*1000 = 3100.
                preRecData.serialNumber = (UInt32)(((_inputBuff[3]) % 16) + LENGTH_SERVICE_DATA * (_inputBuff[3] / 16));
                preRecData.serialNumber += (UInt32)(((_inputBuff[2]) % 16) * 100 + 1000 * (_inputBuff[2] / 16));
                preRecData.serialNumber += (UInt32)(((_inputBuff[1]) % 16) * 10000 + 100000 * (_inputBuff[1] / 16));
                preRecData.serialNumber += (UInt32)(((_inputBuff[0]) % 16) * 1000000 + 10000000 * (_inputBuff[0] / 16));

                //получаем код функции
                preRecData.functionCode = _inputBuff[4];

                //получаем длину посылки
                preRecData.length = _inputBuff[5];
                // A length byte pointing past the buffer's end makes these reads throw, and the
                // catch returns PROTOCOL_CHECK_CORRECTION.
                preRecData.ID = BitConverter.ToUInt16(_inputBuff, preRecData.length - LENGTH_ENDER);
                preRecData.CRC16 = BitConverter.ToUInt16(_inputBuff, preRecData.length - 2);
            }
            catch (Exception)
            {
                return Errors.PROTOCOL_CHECK_CORRECTION;
            }

            // The received CRC was read above first because getCRC overwrites those two bytes with
            // the computed value.
            if (preRecData.CRC16 != getCRC(_inputBuff, preRecData.length)) //проверим контрольную сумму
                return Errors.PROTOCOL_CHECK_CORRECTION;
            if (preRecData.serialNumber != ServiceData.serialNumber)
                return Errors.PROTOCOL_CHECK_CORRECTION;
            // The function code is checked before the ID, so a device error reply is classified
            // even when its ID differs.
            if (preRecData.functionCode != ServiceData.functionCode)
                return WrongFuncCodeProcess(_inputBuff);
            if (preRecData.ID != ServiceData.ID)
                return Errors.PROTOCOL_CHECK_CORRECTION;

            return Errors.NO_ERROR;
        }



        /// <summary>
        /// A mismatched code means a device error answer only when the reply's code is 0; then byte
        /// 6 holds a ProtocolErrorCode, and unknown values are reported as PARAM_ABSENT. Any other
        /// code counts as a corrupt reply.
        /// </summary>
        protected Errors WrongFuncCodeProcess(byte[] _inputBuff)
        {
            if (_inputBuff[4] == 0)
            {
                switch (_inputBuff[6])
                {
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_WRONG_F_CODE:
                        return Errors.DEVICE_ANSWER_WRONG_F_CODE;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_BIT_MASK_ERROR:
                        return Errors.DEVICE_ANSWER_BIT_MASK_ERROR;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_WRONG_REQUEST_LENGTH:
                        return Errors.DEVICE_ANSWER_WRONG_REQUEST_LENGTH;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_PARAM_ABSENT:
                        return Errors.DEVICE_ANSWER_PARAM_ABSENT;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_WRITE_PROTECTION_ON:
                        return Errors.DEVICE_ANSWER_WRITE_PROTECTION_ON;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_WRITE_DATA_OUT_RANGE:
                        return Errors.DEVICE_ANSWER_WRITE_DATA_OUT_RANGE;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_ABSENT_ARCH_TYPE:
                        return Errors.DEVICE_ANSWER_ABSENT_ARCH_TYPE;
                    case (int)ProtocolErrorCode.DEVICE_ANSWER_EXESS_ARCH_NOTES:
                        return Errors.DEVICE_ANSWER_EXESS_ARCH_NOTES;
                    default:
                        return Errors.DEVICE_ANSWER_PARAM_ABSENT;
                }
            }
            else
            {
                return Errors.PROTOCOL_CHECK_CORRECTION;
            }
        }


        /// <summary>
        /// Возвращает полезную информацию из входящего буффера.
        /// </summary>
        /// <param name="_inputMess">Входящий буффер</param>
        /// <returns>Массив байтов</returns>
        public virtual byte[] GetUsefulDataFromReceivedMess(byte[] _inputMess)
        {
            Errors Error = CheckReceivedMess(_inputMess);
            if (Error != Errors.NO_ERROR)
                throw new ErrorException("Get useful data from received mess: invalid received message. ", Error);

            // The payload size is the length byte minus 10, so a length of 10 yields an empty
            // array, and a length of 14 returns bytes 6..9.
            int size = _inputMess[5] - LENGTH_SERVICE_DATA;//Расчетная длинна полезной информации, исключая сервисные данные и окончания
            byte[] ret = new byte[size];
            try
            {
                Array.Copy(_inputMess, LENGTH_HEDER, ret, 0, size);//копируем полезную информацию в новый мессесадж
            }
            catch (Exception e)
            {
                throw new ErrorException("Get useful data from received mess: can not copy useful data to the new array. " + e.Message + " " + (e.InnerException != null ? e.InnerException.Message : ""), Errors.PROTOCOL_CHECK_CORRECTION);
            }

            return ret;
        }
        public bool StopTransmiting()
        {
             if (ComPort.StopTransmiting() != Errors.NO_ERROR)
                 return false;
            return true;
        }
        /// <summary>
        /// Each set bit in 0..7 adds one line; for example, 0x21 gives the low battery line and
        /// then the flow pipe line. Zero gives "No errors". Because s starts as null, a value with
        /// only bits above 7 set returns null.
        /// </summary>
        public static string ErrorToString(UInt32 err)
        {
            string s = null;
            if (err == 0x0000)
                s += "No errors\n";
            if ((err & (UInt32)1) != 0)
                s += "Low battery\n";
            if ((err & (1 << 1)) != 0)
                s += "Device case open\n";
            if ((err & (1 << 2)) != 0)
                s += "Device temperature out of range\n";
            if ((err & (1 << 3)) != 0)
                s += "Device EEPROM error\n";
            if ((err & (1 << 4)) != 0 )
                s += "Device was reseted\n";
            if ((err & (1 << 5)) != 0)
                s += "Temperature of flow pipe out of range\n";
            if ((err & (1 << 6)) != 0)
                s += "Temperature of return pipe out of range\n";
            if ((err & (1 << 7)) != 0)
                s += "Temperature difference are negative or less then minimum\n";

            return s;
        }

    }
}
