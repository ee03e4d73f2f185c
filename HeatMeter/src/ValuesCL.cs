using System;
using System.IO.Ports;
using System.Collections.Generic;

namespace HeatMeter
{
    public class ValuesCL : Protocol
    {
        protected const int MASK_CH_SIZE_IN_BYTES = 4;
        protected const int VALUE_SIZE_IN_BYTES = 4;
        private UInt32 ChennelMaskOfValues = 0;
        private List<ValueTypeCL> values = new List<ValueTypeCL>();
        private UInt16 ResetNum = 0;
        private UInt16 ErrorsFlags = 0;

        ///<summary>Возвращает номер перезагрузки последниего обновления
        ///</summary>
        ///<remarks>
        ///При использовании после вызова сеттера будет возвращено прошлое значение
        ///</remarks>
        public UInt16 GetResetNumber()
        {
            return ResetNum;
        }

        ///<summary>Возвращает флаги ошибок последниего обновления
        ///</summary>
        ///<remarks>
        ///При использовании после вызова сеттера будет возвращено прошлое значение
        ///</remarks>
        public UInt16 GetErrorsFlags()
        {
            return ErrorsFlags;
        }

        ///<summary>Возвращает список значений параметров последнего обновления
        ///</summary>
        ///<remarks>
        ///При использовании после вызова сеттера будет возвращено прошлое значение
        ///</remarks>
        public List<ValueTypeCL> Get()
        {
            return values;
        }

        ///<summary> Перечисление каналов
        ///</summary>
        public enum ValuesChannelMask
        {
            ResistanceIn = 1 << 0,
            ResistanceOut = 1 << 1,
            TemperatureIn = 1 << 2,
            TemperatureOut = 1 << 3,
            TemperatureDif = 1 << 4,
            Power = 1 << 5,
            Energy = 1 << 6,
            WaterVolume = 1 << 7,
            WaterConsumption = 1 << 8,
            PulseInput1 = 1 << 9,
            PulseInput2 = 1 << 10,
            DeviceTemperature = 1 << 11,
            Resets_Errors = 1 << 12,
            WaterVolumeBelowTempThreshold = 1 << 15,
            WaterVolumeAboveTempThreshold = 1 << 16,
            WaterVolumeReverse = 1 << 17,
            WaterVolumeAboveQmax = 1 << 18,
            PrecentWater0Qmin = 1 << 19,
            PrecentWaterQminQp = 1 << 20,
            PrecentWaterQpQn = 1 << 21,
            PrecentWaterQnQmax = 1 << 22,
        }

        ///<summary>Возвращает маску запрошенных при последним обновлении каналов
        ///</summary>
        ///<remarks>
        ///Если не установить маску каналов, то она будет всегда 0
        ///Маска не устанавливается при использовании UpdateFromDevice(), а только SetMask
        ///</remarks>
        public ValuesChannelMask GetMask()
        {
            return (ValuesChannelMask)ChennelMaskOfValues;
        }
        ///<summary>Устанавливает маску для записи в прибор
        ///</summary>
        ///<remarks>
        ///Маска не устанавливается при вызове UpdateFromDevice(), а только SetMask
        ///</remarks>
        public void SetMask(ValuesChannelMask _data)
        {
            ChennelMaskOfValues = (UInt32)_data;
        }
        ///<summary>Устанавливает маску для записи в прибор
        ///</summary>
        ///<remarks>
        ///Маска не устанавливается при вызове UpdateFromDevice(), а только SetMask
        ///</remarks>
        public void SetMask(UInt32 _data)
        {
            ChennelMaskOfValues = _data;
        }
        ///<summary> Обновляет общие параметры выбранных каналов по их маске
        ///</summary>
        public void UpdateFromDevice(UInt32 _addr, SerialPort curentPort)
        {
            UInt32 _mask = 0;

            //установка конфигурации COM-порта
            ComPort.PortConfSet(curentPort);

            //Формирование кадра запроса
            byte[] usefulData = GetUsefulDataForUpdate();
            int _usefullDataSize = GetSizeUsefulDataForUpdate();
            byte[] mess = GetMess(_addr, FunctionCode.CurentValuesRead, usefulData, _usefullDataSize);

            //Прием ответа
            byte[] read_mess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(mess, (byte)(_usefullDataSize + LENGTH_SERVICE_DATA), read_mess);
            byte[] usefulReceivedData = GetUsefulDataFromReceivedMess(read_mess);

            //Разбор полученного кадра
            values.Clear();
            int index = 0;
            _mask = ChennelMaskOfValues;
            for (ushort i = 0; i < 32; i++)
                if (((_mask & (1 << i)) != 0))
                    if ((1 << i) == Fields.ChennelMask.Resets_Errors)
                    {
                        ResetNum = BitConverter.ToUInt16(usefulReceivedData, 4 * (index));
                        ErrorsFlags = BitConverter.ToUInt16(usefulReceivedData, 4 * (index++) + 2);
                    }
                    else
                        values.Add(new ValueTypeCL(BitConverter.ToSingle(usefulReceivedData, 4 * (index++)), (UInt32)1 << (i)));
        }

        ///<summary> Обновляет регулируемый параметр и значение для записи
        ///</summary>
        public void SendToDevice(UInt32 _addr, SerialPort curentPort, ValuesChannelMask Mask_Ch, float value)
        {
            //установка конфигурации COM-порта
            ComPort.PortConfSet(curentPort);

            //Формирование кадра запроса
            byte[] usefulData = GetUsefulDataForSend(Mask_Ch, value);
            int _usefullDataSize = GetSizeUsefulDataForSend();

            byte[] mess = GetMess(_addr, FunctionCode.CurentValuesWrite, usefulData, _usefullDataSize);

            //Прием ответа
            byte[] read_mess = new byte[MAX_MESSAGE_SIZE];
            ComPort.SendAndReceiveMessage(mess, (byte)(_usefullDataSize + LENGTH_SERVICE_DATA), read_mess);
            byte[] usefulReceivedData = GetUsefulDataFromReceivedMess(read_mess);

            //Проверка ответа
            UInt32 maskOfWrittenData = BitConverter.ToUInt32(usefulReceivedData, 0);

            if (maskOfWrittenData != (UInt32)Mask_Ch)
            {
                throw new ErrorException("Возможно не удалось записать. Устройство вернуло неверную маску записываемого параметра.", Errors.PROTOCOL_PARAMETR_WRITE);
            }
        }

        //формирование только полезных данных кадра
        private byte[] GetUsefulDataForUpdate()
        {
            byte[] usefulData = new byte[MASK_CH_SIZE_IN_BYTES];
            usefulData[0] = BitConverter.GetBytes(ChennelMaskOfValues)[0];
            usefulData[1] = BitConverter.GetBytes(ChennelMaskOfValues)[1];
            usefulData[2] = BitConverter.GetBytes(ChennelMaskOfValues)[2];
            usefulData[3] = BitConverter.GetBytes(ChennelMaskOfValues)[3];

            return usefulData;
        }

        private int GetSizeUsefulDataForUpdate()
        {
            return MASK_CH_SIZE_IN_BYTES;
        }

        //формирование только полезных данных кадра
        private byte[] GetUsefulDataForSend(ValuesChannelMask Mask_Ch, float value)
        {
            byte[] usefulData = new byte[MASK_CH_SIZE_IN_BYTES + VALUE_SIZE_IN_BYTES];
            //упаковка маски канала для обновления
            usefulData[0] = BitConverter.GetBytes((UInt32)Mask_Ch)[0];
            usefulData[1] = BitConverter.GetBytes((UInt32)Mask_Ch)[1];
            usefulData[2] = BitConverter.GetBytes((UInt32)Mask_Ch)[2];
            usefulData[3] = BitConverter.GetBytes((UInt32)Mask_Ch)[3];
            //упаковка устанавливаемого значения
            usefulData[4] = BitConverter.GetBytes(value)[0];
            usefulData[5] = BitConverter.GetBytes(value)[1];
            usefulData[6] = BitConverter.GetBytes(value)[2];
            usefulData[7] = BitConverter.GetBytes(value)[3];

            return usefulData;
        }

        private int GetSizeUsefulDataForSend()
        {
            return MASK_CH_SIZE_IN_BYTES + VALUE_SIZE_IN_BYTES;
        }

    }
    public class ValueTypeCL
    {

        ///<summary> Значения параметра
        ///</summary>
        public float Value
        {
            get;
            set;
        }

        ///<summary> Маска канала параметра
        ///</summary>
        public UInt32 MaskChannel
        {
            get;
            set;
        }

        ///<summary> Значения параметра
        ///</summary>
        public ValueTypeCL(float value, UInt32 maskChannel)
        {
            this.Value = value;
            this.MaskChannel = maskChannel;
        }
    }
}
