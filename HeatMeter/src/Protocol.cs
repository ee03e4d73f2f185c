/*
 * Builds and checks the frames of the meter protocol shared by the device classes that derive from
 * it. GetMess stores the payload, records the request's address, function code, total length,
 * random ID and CRC in ServiceData, and assembles the frame in the shared MessBuf.
 * CheckReceivedMess later compares a reply against that ServiceData, so a reply must be checked
 * before the next GetMess on the same object. A frame is a 4-byte packed-BCD address, a function
 * code byte, a total-length byte, the payload, a 2-byte ID and a 2-byte CRC-16. ErrorToString
 * turns the DeviceError bit mask into text.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;

namespace HeatMeter
{
    //-----------------------------------------------------------------------------
    public class Protocol
    {
        //-----------------------------------------------------------------------------
        #region Структуры и перечисления класса

        public struct FunctionCode
        {
            // Запрос текущих значений
            public const byte CurentValuesRead = 1;
            // Запись текущих значений
            public const byte CurentValuesWrite = 3;
            // Запрос даты и времени
            public const byte TimeRead = 4;
            // Запись даты и времени
            public const byte TimeWrite = 5;
            // Получение архивов
            public const byte ArchivesRead = 6;
            // Получение информации о значение на 1 импульс
            public const byte ValuePerImpRead = 7;
            // Задание значения на 1 импульс
            public const byte ValuePerImpWrite = 8;
            // Запрос параметров погрешности
            public const byte ParamRead = 10;
            // Запись параметров погрешности
            public const byte ParamWrite = 11;
        };
        //Коды ошибок протокола
        protected enum ProtocolErrorCode
        {
            // Отсутствует запрашиваемый код функции
            DEVICE_ANSWER_WRONG_F_CODE = 1,
            // Ошибка в битовой маске запроса
            DEVICE_ANSWER_BIT_MASK_ERROR,
            // Ошибочная длинна запроса
            DEVICE_ANSWER_WRONG_REQUEST_LENGTH,
            // Отсутствует параметр
            DEVICE_ANSWER_PARAM_ABSENT,
            // Запись заблокирована, требуется авторизация
            DEVICE_ANSWER_WRITE_PROTECTION_ON, 
            // Записываемое значение (параметр) находится вне допустимого диапазона
            DEVICE_ANSWER_WRITE_DATA_OUT_RANGE,
            // Отсутствует запрашиваемый тип архива
            DEVICE_ANSWER_ABSENT_ARCH_TYPE,
            // Превышение максимального количества архивных значений за один пакет
            DEVICE_ANSWER_EXESS_ARCH_NOTES
        };
        //Битовые флаги ошибок, которые прибор может поднимать на дисплей и передавать на ВУ
        public enum DeviceError
        {
            // Низкое напряжение батареи
            ERROR_LOW_BAT = 1 << 0,
            // Ошибка вскрытия прибора
            ERROR_DEV_OPEN = 1 << 1,
            // Ошибка температуры внутри прибора
            ERROR_DEV_TEMP = 1 << 2,
            // Ошибка чтения EEPROM
            ERROR_EEPROM = 1 << 3,
            // Ошибка перезагрузки прибора
            ERROR_DEV_RESET = 1 << 4,
            // Ошибка датчика температуры #1
            ERROR_TEMP_1 = 1 << 5,
            // Ошибка датчика температуры #2
            ERROR_TEMP_2 = 1 << 6,
            // Ошибка разности температур
            ERROR_TEMP_DELTA = 1 << 7
        };
        //Структура описывающая сервисную информацияю сообщения
        //serialNumber - сетевой адресс прибора
        //functionCode - код запроса/ответа
        //length - длина сообщения
        //ID - идентификатор пакета
        //CRC16 - контрольная сумма сообщения

        public struct ServiceDataType
        {
            /// <summary>
            /// Decimal address; MakeHeder sends only its lowest eight digits, as packed BCD.
            /// </summary>
            public UInt32 serialNumber;
            public byte functionCode;
            /// <summary>
            /// Total frame length in bytes, header and ender included, so a frame can be at most
            /// 255 bytes.
            /// </summary>
            public byte length;
            /// <summary>
            /// Random value from 0 to 255 chosen for each request; the reply must carry the same
            /// value.
            /// </summary>
            public UInt16 ID;
            /// <summary>
            /// Stays 0 until MakeEnder stores the computed CRC.
            /// </summary>
            public UInt16 CRC16;
        }

        #endregion
        //-----------------------------------------------------------------------------
        //Кол-во байт в ответе/запросе: длина максимального сообщения
        protected const int LENGTH_MESS_MAX = 256;
        //Кол-во байт в ответе/запросе: длина заголовка
        protected const int LENGTH_HEDER = 6;
        //Кол-во байт в запросе/ответе: длина концовки
        protected const int LENGTH_ENDER = 4;
        //Кол-во байт в ответе/запросе: длина сервисных данных
        protected const int LENGTH_SERVICE_DATA = (LENGTH_HEDER+LENGTH_ENDER);

        protected const int BIT_IN_MAX_MESSAGE = 2048;
        /// <summary>
        /// Size of the UsefulData and MessBuf arrays. SetUsefulData caps the payload at 245 bytes
        /// so that header, payload and ender fit in 255 bytes.
        /// </summary>
        protected const int MAX_MESSAGE_SIZE = 256;


        /// <summary>
        /// The last request built by GetMess; CheckReceivedMess compares replies against it.
        /// </summary>
        protected ServiceDataType ServiceData;

        //-----------------------------------------------------------------------------
        //Внутренние функции класса
        private void SetServiceData(ServiceDataType _serviceData)
        {
            ServiceData = _serviceData;
        }
        protected ServiceDataType GetServiceData()
        {
            return ServiceData;
        }

        private void SetUsefulData(byte[] _data, int _sizeOfData)
        {
            // Oversized payloads are cut: 300 bytes become 245, which keeps the length byte at 10
            // + 245 = 255.
            if (_sizeOfData>MAX_MESSAGE_SIZE - 1 - LENGTH_SERVICE_DATA)
                _sizeOfData = MAX_MESSAGE_SIZE - 1 - LENGTH_SERVICE_DATA;
            SizeOfUsefulData = _sizeOfData;
            // With null data or size 0, nothing is copied and only the size is recorded.
            if(_data!=null && SizeOfUsefulData!=0)
                Array.Copy(_data, UsefulData, _sizeOfData);
        }

        #region Функции класса
        /// <summary>
        /// Returns MessBuf itself, so the next GetMess on this object overwrites the bytes returned
        /// here; only the first length bytes form the frame.
        /// </summary>
        public byte[] GetMess(uint _addr, byte _field, byte[] _usefulData, int _sizeOfUsefulData)
        {
            SetUsefulData(_usefulData, _sizeOfUsefulData);
            ServiceDataType serviceBlock;
            serviceBlock.serialNumber = _addr;
            serviceBlock.functionCode = _field;
            serviceBlock.length = (byte)(LENGTH_SERVICE_DATA + SizeOfUsefulData);
            Random r = new Random();
            // A new Random is created on each call, and the ID is one of 256 values.
            serviceBlock.ID = (UInt16)r.Next(256);
            serviceBlock.CRC16 = 0x0000;
            //Устанавливаем в класс
            SetServiceData(serviceBlock);
            //производим конструирование сообщения из переменных
            MakeHeder();
            // The header must be written before MakeEnder, which finds the ender position from
            // MessBuf[5].
            SetUsefulDataToMess();
            MakeEnder();

            return MessBuf;
        }

        /// <summary>
        /// Reflected CRC-16 over the first size-2 bytes, with register start 0xFFFF and polynomial
        /// 0xA001. Besides returning the CRC, it writes the low byte into packege[size-2] and the
        /// high byte into packege[size-1], so callers checking a reply must read the received CRC
        /// first.
        /// </summary>
        protected UInt16 getCRC(byte[] packege, byte size)
        {
            uint reg = 0xFFFF; uint res;
            byte s, n;

            byte i = 0;
            // Example: size 12 hashes bytes 0 to 9 and writes the CRC into bytes 10 and 11.
            byte ds = (byte)(size - 2);

            for (; ds > 0; ds--)
            {
                reg ^= packege[i++];
                for (s = 0; s < 8; s++)
                {
                    n = (byte)(reg & 0x0001);
                    reg >>= 1;
                    if (n == 1) reg ^= 0xA001;
                }
            }

            res = reg;
            packege[size - 2] = Convert.ToByte(reg % 256); reg = reg >> 8;
            packege[size - 1] = Convert.ToByte(reg % 256);

            return (ushort)res;
        }

        /// <summary>
        /// Packs the decimal address two digits per byte, with the ones digit in the low nibble of
        /// byte 3 and the most significant pair in byte 0. Example: 255 gives bytes 00 00 02 55;
        /// digits above the eighth are dropped.
        /// </summary>
        private byte[] MakeHeder()
        {
            uint sn = ServiceData.serialNumber;
            MessBuf[3] = (byte)(sn % 10); sn = sn / 10;
            MessBuf[3] = (byte)(MessBuf[3] + ((sn % 10) << 4)); sn = sn / 10;
            MessBuf[2] = (byte)(sn % 10); sn = sn / 10;
            MessBuf[2] = (byte)(MessBuf[2] + ((sn % 10) << 4)); sn = sn / 10;
            MessBuf[1] = (byte)(sn % 10); sn = sn / 10;
            MessBuf[1] = (byte)(MessBuf[1] + ((sn % 10) << 4)); sn = sn / 10;
            MessBuf[0] = (byte)(sn % 10); sn = sn / 10;
            MessBuf[0] = (byte)(MessBuf[0] + ((sn % 10) << 4));
            MessBuf[4] = ServiceData.functionCode;
            MessBuf[5] = ServiceData.length;

            return MessBuf;
        }

        private byte[] SetUsefulDataToMess()
        {
            //Устанавливаем в выходной массив полезные данные
            Array.Copy(UsefulData, 0, MessBuf, LENGTH_HEDER, this.SizeOfUsefulData);
            //возвращаем собранное сообщение
            return MessBuf;
        }

        private byte[] MakeEnder()
        {
            // The ID goes at length-4 and length-3 in BitConverter byte order, and getCRC then
            // fills length-2 and length-1. For length 12 that puts the ID at bytes 8 and 9 and the
            // CRC at bytes 10 and 11.
            MessBuf[MessBuf[5] - 4] = BitConverter.GetBytes(ServiceData.ID)[0];
            MessBuf[MessBuf[5] - 3] = BitConverter.GetBytes(ServiceData.ID)[1];
            ServiceData.CRC16 = this.getCRC(MessBuf, MessBuf[5]);
            return MessBuf;
        }
        #endregion


        #region Проверка ответа

        /// <summary>
        /// Checks minimum length, CRC, address, function code and ID, in that order, against the
        /// last request in ServiceData; the first failing check throws.
        /// </summary>
        public virtual void CheckReceivedMess(byte[] _inputBuff)
        {

            // A frame shorter than the 10 service bytes cannot hold both header and ender.
            if (_inputBuff[5] < LENGTH_SERVICE_DATA)
            {
                throw new ErrorException("При проверке принятого сообщения: длинна сообщения меньше допустимого значения", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            ServiceDataType tempSD = new ServiceDataType();
            try
            {
                // Decodes the packed-BCD address the same way MakeHeder encodes it; for example,
                // bytes 00 00 02 55 give 255.
                tempSD.serialNumber  = (uint)((_inputBuff[3] & 0x0F) + 10 * ((_inputBuff[3] & 0xF0) >> 4));
                tempSD.serialNumber += (uint)((_inputBuff[2] & 0x0F) * 100 + 10 * ((_inputBuff[2] & 0xF0) >> 4) * 100);
                tempSD.serialNumber += (uint)((_inputBuff[1] & 0x0F) * 10000 + 1000 * ((_inputBuff[1] & 0xF0) >> 4) * 100);
                tempSD.serialNumber += (uint)((_inputBuff[0] & 0x0F) * 1000000 + 100000 * ((_inputBuff[0] & 0xF0) >> 4) * 100);
                tempSD.functionCode = _inputBuff[4];
                tempSD.length = _inputBuff[5];
                tempSD.ID = BitConverter.ToUInt16(_inputBuff, tempSD.length - 4);
                tempSD.CRC16 = BitConverter.ToUInt16(_inputBuff, tempSD.length - 2);
            }
            catch (Exception)
            {
                throw new ErrorException("При проверке принятого сообщения: неверный формат данных", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            // The received CRC was read above because getCRC overwrites those two bytes of
            // _inputBuff.
            if (tempSD.CRC16 != getCRC(_inputBuff, tempSD.length))
            {
                throw new ErrorException("При проверке принятого сообщения: не сошлось CRC пакета", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            if (tempSD.serialNumber != ServiceData.serialNumber)
            {
                throw new ErrorException("При проверке принятого сообщения: не совпал адрес устройства", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            if (tempSD.functionCode != ServiceData.functionCode)
            {
                // WrongFuncCodeProcess throws on every path, so its more specific exception
                // replaces the one on the next line.
                this.WrongFuncCodeProcess(_inputBuff);
                throw new ErrorException("При проверке принятого сообщения: не совпал код функции", Errors.PROTOCOL_CHECK_CORRECTION);
            }
            if (tempSD.ID != ServiceData.ID)
            {
                throw new ErrorException("При проверке принятого сообщения: не совпал ID", Errors.PROTOCOL_CHECK_CORRECTION);
            }
        }

        /// <summary>
        /// A reply with function code 0 carries a ProtocolErrorCode in its first payload byte at
        /// offset 6, which is mapped to the matching Errors value; for example, 5 becomes
        /// DEVICE_ANSWER_WRITE_PROTECTION_ON. Any other function code, or an unknown reason, still
        /// throws.
        /// </summary>
        protected void WrongFuncCodeProcess(byte[] _inputBuff)
        {

            ProtocolErrorCode tempReason;

            if (_inputBuff[4] == 0)
            {
                tempReason = (ProtocolErrorCode)_inputBuff[LENGTH_HEDER];
                switch (tempReason)
                {
                    case ProtocolErrorCode.DEVICE_ANSWER_WRONG_F_CODE:
                        throw new ErrorException("Ответ устройства: отсутствует запрашиваемый код функции", Errors.DEVICE_ANSWER_WRONG_F_CODE);
                    case ProtocolErrorCode.DEVICE_ANSWER_BIT_MASK_ERROR:
                        throw new ErrorException("Ответ устройства: ошибка в битовой маске запроса", Errors.DEVICE_ANSWER_BIT_MASK_ERROR);
                    case ProtocolErrorCode.DEVICE_ANSWER_WRONG_REQUEST_LENGTH:
                        throw new ErrorException("Ответ устройства: ошибочная длинна запроса", Errors.DEVICE_ANSWER_WRONG_REQUEST_LENGTH);
                    case ProtocolErrorCode.DEVICE_ANSWER_PARAM_ABSENT:
                        throw new ErrorException("Ответ устройства: отсутствует параметр", Errors.DEVICE_ANSWER_PARAM_ABSENT);
                    case ProtocolErrorCode.DEVICE_ANSWER_WRITE_PROTECTION_ON:
                        throw new ErrorException("Ответ устройства: запись заблокирована, требуется авторизация", Errors.DEVICE_ANSWER_WRITE_PROTECTION_ON);
                    case ProtocolErrorCode.DEVICE_ANSWER_WRITE_DATA_OUT_RANGE:
                        throw new ErrorException("Ответ устройства: записываемое значение (параметр) находится вне допустимого диапазона", Errors.DEVICE_ANSWER_WRITE_DATA_OUT_RANGE);
                    case ProtocolErrorCode.DEVICE_ANSWER_ABSENT_ARCH_TYPE:
                        throw new ErrorException("Ответ устройства: отсутствует запрашиваемый тип архива", Errors.DEVICE_ANSWER_ABSENT_ARCH_TYPE);
                    case ProtocolErrorCode.DEVICE_ANSWER_EXESS_ARCH_NOTES:
                        throw new ErrorException("Ответ устройства: превышение максимального количества архивных значений за один пакет", Errors.DEVICE_ANSWER_EXESS_ARCH_NOTES);
                    default:
                        throw new ErrorException("Устройство вернуло ошибку неизвестного типа", Errors.UNKNOWN_ERROR);
                }
            }
            throw new ErrorException("При проверке принятого сообщения: не совпал код функции", Errors.PROTOCOL_CHECK_CORRECTION);
       }

        /// <summary>
        /// Validates the reply, then returns a new array holding its payload: length byte minus 10
        /// bytes, copied from offset 6. A reply without payload gives an empty array.
        /// </summary>
        public virtual byte[] GetUsefulDataFromReceivedMess(byte[] _inputMess)
        {
            this.CheckReceivedMess(_inputMess);
            int sizeOfUseFulBlock = _inputMess[5] - LENGTH_SERVICE_DATA;
            byte[] tempUsefulData = new byte[sizeOfUseFulBlock];
            try
            {
                Array.Copy(_inputMess, LENGTH_HEDER, tempUsefulData, 0, sizeOfUseFulBlock);
            }
            catch (Exception ex)
            {
                throw new ErrorException("Get useful data from received mess: can not copy useful data to the new array. " + ex.Message + " " + ex.InnerException.Message, Errors.PROTOCOL_CHECK_CORRECTION);
            }
            return tempUsefulData;
        }
        /// <summary>
        /// Closes the port held by ComPort; this throws if no exchange is prepared, because PComCl
        /// has no port then.
        /// </summary>
        public void StopTransmiting()
        {
            ComPort.StopTransmiting();
        }
        #endregion

        //-----------------------------------------------------------------------------
        public static string ErrorToString(uint err)
        {
            // Starts as null, so a non-zero mask with none of the eight known bits set returns
            // null instead of text.
            string str = null;

            if( err == 0)
                str += "No errors\n";
            // Each set bit appends one line; for example, 0x21 yields the low-battery line and the
            // flow-pipe line.
            if ((err & (uint)Protocol.DeviceError.ERROR_LOW_BAT) != 0)
                str += "Low battery\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_DEV_OPEN) != 0)
                str += "Device case open\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_DEV_TEMP) != 0)
                str += "Device temperature out of range\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_EEPROM) != 0)
                str += "Device EEPROM error\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_DEV_RESET) != 0)
                str += "Device was reseted\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_TEMP_1) != 0)
                str += "Temperature of flow pipe out of range\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_TEMP_2) != 0)
                str += "Temperature of return pipe out of range\n";
            if ((err & (uint)Protocol.DeviceError.ERROR_TEMP_DELTA) != 0)
                str += "Temperature difference are negative or less then minimum\n";

            return str;
        }
        //-----------------------------------------------------------------------------
        protected PComCl ComPort = new PComCl();
        //-----------------------------------------------------------------------------
        private byte[] UsefulData = new byte[MAX_MESSAGE_SIZE];
        /// <summary>
        /// Set by SetUsefulData and read by SetUsefulDataToMess to know how many payload bytes to
        /// copy.
        /// </summary>
        private int SizeOfUsefulData = 0;
        /// <summary>
        /// Working buffer reused by every GetMess; bytes beyond the current length keep values from
        /// earlier frames.
        /// </summary>
        private byte[] MessBuf = new byte[MAX_MESSAGE_SIZE];
        //-----------------------------------------------------------------------------
    }
}
