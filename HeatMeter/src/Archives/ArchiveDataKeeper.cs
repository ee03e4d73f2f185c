/*
 * Decodes archive packets from a heat meter and keeps the values in two forms, then renders them
 * as fixed-width text, semicolon-separated CSV or table rows. AddArchData reads one channel per
 * packet: a channel id, a start time and a run of floats, and stamps each value one hour, day or
 * month after the one before. Each value goes to a flat list of time/value notes and also into a
 * merged record for its timestamp, shared across channels. The exporters scan the merged records
 * to find which channels ever carry a value and print only those columns, headed by SerialNumber.
 * The wrapper exporters overwrite that number before formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;


namespace HeatMeter.Archives {
    /// <summary>
    /// An instance keeps adding data across AddArchData calls until Clear is called. Nothing
    /// removes duplicates from LastData, so feeding the same packet twice doubles its notes there.
    /// In AllData the second pass only overwrites the same fields of the same records.
    /// </summary>
    public class ArchiveDataKeeper {
        /// <summary>
        /// Printed in the headers of the text, CSV and table exports. It is set by a constructor or
        /// by the wrapper exporters, never by AddArchData, so packet parsing leaves it unchanged.
        /// </summary>
        public UInt32 SerialNumber { get; set; }
        /// <summary>
        /// One merged record per distinct timestamp, in the order each timestamp first appears, not
        /// sorted. If an hourly packet starting at 12:00 is added before one starting at 10:00, the
        /// 12:00 records come first and every export keeps that order.
        /// </summary>
        List<ArchDataTypeCL> AllData = new List<ArchDataTypeCL>();
        /// <summary>
        /// A flat list of notes from every channel ever added, mixed together in arrival order. It
        /// keeps only a time and a number, so the channel each note came from is not recorded.
        /// </summary>
        List<ArchNoteTypeCL> LastData = new List<ArchNoteTypeCL>();

        public ArchiveDataKeeper(uint _sn) { SerialNumber = _sn; }

        /// <summary>
        /// With the default 0, the D8 headers in the 2-13 text and both CSV exports print the
        /// serial number as eight zeros.
        /// </summary>
        public ArchiveDataKeeper() { SerialNumber = 0; }

        /// <summary>
        /// Очищает все объекты в ArchiveDataKeeper
        /// </summary>
        public void Clear(){
            // Empties both lists but keeps SerialNumber, so a keeper reused for another meter
            // keeps the old number until it is set again.
            LastData.Clear();
            AllData.Clear();
        }

        /// <summary>
        /// возвращает последние данные архива
        /// </summary>
        /// <returns></returns>
        public List<ArchNoteTypeCL> GetLast() {
            // Returns the live internal list, not a copy, so a caller that adds or removes items
            // changes what the keeper and the float[] conversion see.
            return LastData;
        }

        /// <summary>
        /// Возвращает все данные в архиве
        /// </summary>
        /// <returns></returns>
        public List<ArchDataTypeCL> GetAll() {
            // Also returns the live list. Sorting or editing it from outside directly changes the
            // row order and content of every export, because they all iterate this same list.
            return AllData;
        }

        /// <summary>
        /// Приведение ArchiveDataKeeper к float[]
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static implicit operator float[](ArchiveDataKeeper value) {
            // The array is sized from LastData alone; AllData is ignored. Since LastData mixes
            // channels, a keeper fed a 3-value temperature packet and a 2-value energy packet
            // yields 5 floats in that order. A null keeper throws on this access.
            float[] temp = new float[value.LastData.Count];
            int i = 0;
            foreach(ArchNoteTypeCL note in value.LastData){
                // Only the value is copied; the timestamp of each note is dropped.
                temp[i++] = note.Data;
            }
            return temp;
        }

        /// <summary>
        /// Приведение float[] к ArchiveDataKeeper
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static implicit operator ArchiveDataKeeper(float[] value) {
            // The new keeper has serial number 0 and an empty AllData. Every exporter, which reads
            // AllData only, therefore returns an empty result for a keeper built this way.
            var temp = new ArchiveDataKeeper();
            foreach(float note in value){
                // Every element gets the clock time at the moment of conversion rather than a
                // meter time, so all notes from one array carry nearly the same stamp.
                temp.LastData.Add(new ArchNoteTypeCL(){ TimeDate = DateTime.Now, Data = note });
            }
            return temp; // возвращает
        }

        /// <summary>
        /// Разделяет массив байт его на отдельные архивные записи и добавляет их в ArchiveDataKeeper
        /// </summary>
        /// <param name="_data"></param>Последовательность байт, которую нужно разобрать на архивные значения
        /// <param name="_archType"></param>Тип архива
        /// <returns>При удачном завершении возвращает NO_ERROR В противном случае ARCHIVE_UNKNOWN</returns>
        public Errors AddArchData(byte[] _data, ArchivesCl.ArchiveTypes _archType) {
            // The packet is a 10-byte header plus whole 4-byte floats. A 22-byte packet holds
            // (22-10)/4 = 3 values and passes. A 21-byte one fails here. Exactly 10 bytes passes
            // with zero values, so nothing is added and NO_ERROR is returned.
            if (_data.Length < 10 || (_data.Length - 10) % 4 != 0) return Errors.ARCHIVE_UNKNOWN;
            ArchivesCl.ChennelMask eChennel;
            // Bytes 0 to 3 are read as a UInt32 in the machine's byte order and must equal one of
            // the listed channel values. Any other number is rejected here, before any list is
            // touched.
            switch (BitConverter.ToUInt32(_data, 0)) {
                case (UInt32)ArchivesCl.ChennelMask.TemperatureIn:
                    eChennel = ArchivesCl.ChennelMask.TemperatureIn;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.TemperatureOut:
                    eChennel = ArchivesCl.ChennelMask.TemperatureOut;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.Energy:
                    eChennel = ArchivesCl.ChennelMask.Energy;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.WaterVolume:
                    eChennel = ArchivesCl.ChennelMask.WaterVolume;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.ReverseVolume:
                    eChennel = ArchivesCl.ChennelMask.ReverseVolume;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.PulseInput1:
                    eChennel = ArchivesCl.ChennelMask.PulseInput1;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.PulseInput2:
                    eChennel = ArchivesCl.ChennelMask.PulseInput2;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.PulseInput3:
                    eChennel = ArchivesCl.ChennelMask.PulseInput3;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.PulseInput4:
                    eChennel = ArchivesCl.ChennelMask.PulseInput4;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.DeviceTemperature:
                    eChennel = ArchivesCl.ChennelMask.DeviceTemperature;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.Resets_Errors:
                    eChennel = ArchivesCl.ChennelMask.Resets_Errors;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.ColdVolume:
                    eChennel = ArchivesCl.ChennelMask.ColdVolume;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.HotVolume:
                    eChennel = ArchivesCl.ChennelMask.HotVolume;
                    break;
                case (UInt32)ArchivesCl.ChennelMask.HighFlowVolume:
                    eChennel = ArchivesCl.ChennelMask.HighFlowVolume;
                    break;
                default:
                    return Errors.ARCHIVE_UNKNOWN;
            }
            //------------------------------------------------------------------//
            DateTime firstDateTime; // дата и время архива
            // Bytes 4 to 9 give year offset, month, day, hour, minute and second. A year byte of 0
            // to 255 maps to years 2000 to 2255. An impossible combination such as month 0 or
            // second 60 makes the DateTime constructor throw, and that is reported as
            // ARCHIVE_UNKNOWN, still with no data added.
            try {
                firstDateTime = new DateTime(
                    _data[4] + 2000, // Год
                    _data[5],        // Месяц
                    _data[6],        // День
                    _data[7],        // Час
                    _data[8],        // Минута
                    _data[9]         // Секунда
                );
            }
            catch (Exception ){ return Errors.ARCHIVE_UNKNOWN; }
            //------------------------------------------------------------------//
            Func<DateTime, DateTime> addTime;
            // The archive type sets the step between consecutive values. An unknown type is
            // rejected here, which is the last exit taken before any value is stored.
            switch (_archType) {
                case ArchivesCl.ArchiveTypes.Hourly:
                    addTime = tempTime => tempTime.AddHours(1);
                    break;
                case ArchivesCl.ArchiveTypes.Daily:
                    addTime = tempTime => tempTime.AddDays(1);
                    break;
                case ArchivesCl.ArchiveTypes.Monthly:
                    // AddMonths clamps the day to the length of the target month. A monthly run
                    // starting on day 31 therefore drops to day 30 or lower in a shorter month and
                    // stays at the smaller day for all following steps.
                    addTime = tempTime => tempTime.AddMonths(1);
                    break;
                default:
                    return Errors.ARCHIVE_UNKNOWN;
            }
            // Both delegates are chosen once per packet, so the value loop below just calls them
            // and does not switch on the channel for every value.
            Action<DateTime, float> addToLast, addToAllData;
            switch (eChennel) {
                case ArchivesCl.ChennelMask.TemperatureIn:
                // Most channels share this pattern: append a note to LastData, then set one field
                // of the merged record for the same timestamp, creating the record if it is
                // missing.
                addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate =  tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).TemperatureIn = tempData;
                break;
            case ArchivesCl.ChennelMask.TemperatureOut:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).TemperatureOut = tempData;
                break;
            case ArchivesCl.ChennelMask.Energy:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).Energy = tempData;
                break;
            case ArchivesCl.ChennelMask.WaterVolume:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).Water = tempData;
                break;
            case ArchivesCl.ChennelMask.ReverseVolume:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).ReverseVolume = tempData;
                break;
            case ArchivesCl.ChennelMask.PulseInput1:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).Impulse1 = tempData;
                break;
            case ArchivesCl.ChennelMask.PulseInput2:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).Impulse2 = tempData;
                break;
            case ArchivesCl.ChennelMask.PulseInput3:
                  addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).Impulse3 = tempData;
                break;
            case ArchivesCl.ChennelMask.PulseInput4:
                addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).Impulse4 = tempData;
                break;
            case ArchivesCl.ChennelMask.DeviceTemperature:
                addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).DeviceTemperature = tempData;
                break;
            case ArchivesCl.ChennelMask.Resets_Errors:
                // For this channel the four bytes are bit fields, not a float. GetBytes then
                // ToUInt32 takes back the raw 32-bit pattern, and that integer, converted to
                // float, is stored as the note. Values above 16777216 may round in that
                // conversion.
                addToLast = (tempTime, tempData) => { 
                    LastData.Add( new ArchNoteTypeCL() { 
                        TimeDate = tempTime, Data = (float)BitConverter.ToUInt32(BitConverter.GetBytes(tempData), 0) 
                    });
                };
                addToAllData = (tempTime, tempData) => {
                    // Any 32-bit pattern that reads as a NaN float stores 65535 in both fields
                    // instead of being split. For the all-ones pattern 0xFFFFFFFF, splitting would
                    // have given the same pair.
                    if (float.IsNaN(tempData)) {
                        FindOrAddArchNote(tempTime).Errors = 65535;
                        // The second lookup finds the record the first one created or found, so
                        // both fields land in the same record.
                        FindOrAddArchNote(tempTime).Resets = 65535;
                    } else {
                        // The low 16 bits become Errors and the high 16 bits become Resets. A raw
                        // pattern 0x00030005 gives Errors 5 and Resets 3.
                        FindOrAddArchNote(tempTime).Errors = (ushort)(0xFFFF & BitConverter.ToUInt32(BitConverter.GetBytes(tempData), 0));
                        FindOrAddArchNote(tempTime).Resets = (ushort)(0xFFFF & (BitConverter.ToUInt32(BitConverter.GetBytes(tempData), 0) >> 16));
                    }
                };
                break;
            case ArchivesCl.ChennelMask.ColdVolume:
                addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).ColdVolume = tempData;
                break;
            case ArchivesCl.ChennelMask.HotVolume:
                addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).HotVolume = tempData;
                break;
            case ArchivesCl.ChennelMask.HighFlowVolume:
                addToLast = (tempTime, tempData) => LastData.Add(new ArchNoteTypeCL() { TimeDate = tempTime, Data = tempData });
                addToAllData = (tempTime, tempData) => FindOrAddArchNote(tempTime).HighFlowVolume = tempData;
                break;
            default:
                    return Errors.ARCHIVE_UNKNOWN;
            }
            //------------------------------------------------------------------//
            DateTime tempDateTime = firstDateTime; // дата и время архива

            // This matches the 10-byte header checked at the start, so i visits 10, 14, 18 and so
            // on, one float per step.
            const int HEADER_LENGTH = 10;
            for (int i = HEADER_LENGTH; i < _data.Length; i += 4) {
                float tempData;
                try {
                    // The length check already guarantees four bytes at every i, so this read
                    // stays inside the array.
                    tempData = BitConverter.ToSingle(_data, i); // значение архива
                }
                catch (Exception ) { return Errors.ARCHIVE_UNKNOWN; }
                
                // Every value is written to both lists with the same stamp. A value that repeats a
                // timestamp already in AllData overwrites that record's field for this channel and
                // leaves its other channels untouched.
                addToLast(tempDateTime, tempData); // Добавляем в архив
                addToAllData(tempDateTime, tempData); // Добавляем в архив

                // The next stamp comes from the previous one, not from the start time. For an
                // hourly packet starting at 10:00 with three values, the stamps are 10:00, 11:00
                // and 12:00.
                tempDateTime = addTime (tempDateTime);
            }
            // Also returned for a header-only packet that stored nothing.
            return Errors.NO_ERROR; // возвращает
        }

        /// <summary>
        /// Функция конвертирует все данные в массив строк для представления в таблицу. первая строка - серийный номер
        /// который мы будем подкладывать в Excel и другие программы для просмотра данных
        /// </summary>
        /// <returns></returns>
        public List<string[]> ToCells() { 
            // All multipliers are 1, so the values go to StringFormat unscaled.
            return ToCells(1, 1, 1, 1, 1); // возвращает
        }

        /// <summary>
        /// Функция конвертирует все данные в массив строк для представления в таблицу. первая строка - серийный номер
        /// который мы будем подкладывать в Excel и другие программы для просмотра данных
        /// </summary>
        /// <param name="_firstChannelMultiply"></param>множетиль для первого канала списка.
        /// <param name="_secondChannelMultiply"></param>множетиль для второго канала списка
        /// <param name="_thirdChannelMultiply"></param>множетиль для третьего канала списка
        /// <param name="_fourthChannelMultiply"></param>множетиль для четвертого канала списка
        /// <param name="_interTempMultiply"></param>множетиль для внутреннего канала температуры
        /// <returns></returns>
        public List<string[]> ToCells(float _firstChannelMultiply, float _secondChannelMultiply, 
            float _thirdChannelMultiply, float _fourthChannelMultiply, float _interTempMultiply) {

            List<string[]> archs = new List<string[]>(); // результат
            // The first row has only two cells, a label and the number, so the rows of the result
            // have different lengths.
            archs.Add(new string[] { "Серийный номер", SerialNumber.ToString() }); 

            foreach (ArchDataTypeCL attr in AllData){
                // One row per merged record, in AllData order. How each record becomes cells is
                // decided entirely by its StringFormat method.
                archs.Add(attr.StringFormat(_firstChannelMultiply, _secondChannelMultiply,
                    _thirdChannelMultiply, _fourthChannelMultiply, _interTempMultiply));
            }
            return archs; // возвращает
        }

        /// <summary>
        /// Конвертирует архивные данные в текст
        /// </summary>
        /// <returns></returns>
        public StringBuilder ToText() {
            StringBuilder result = new StringBuilder();


            // Fourteen presence flags, one per channel that ArchDataTypeCL carries. They decide
            // which columns the header, data and footer rows contain, so all three parts stay the
            // same width.
            bool isWater = false, isEnergy = false, isTempIn = false, isReverseVolume = false, isTempOut = false,
            isImpulse1 = false, isImpulse2 = false, isImpulse3 = false, isImpulse4 = false, isDeviceTemperature = false,
            isErrors = false, isColdVolume = false, isHotVolume = false, isHighFlowVolume = false;

            // A channel is present if at least one record has a value for it. Records that lack it
            // still get the column, with a blank cell.
            foreach (ArchDataTypeCL attr in AllData) {
                if (attr.Water != null)             isWater             = true; // наличие канала воды
                if (attr.ReverseVolume != null)     isReverseVolume     = true; // наличие канала Обратный объем воды
                if (attr.Energy != null)            isEnergy            = true; // наличие канала энергии
                if (attr.TemperatureIn != null)     isTempIn            = true; // наличие канала температуры входя
                if (attr.TemperatureOut != null)    isTempOut           = true; // наличие канала температуры выхода
                if (attr.Impulse1 != null)          isImpulse1          = true; // наличие канала первого импульсного дискрета
                if (attr.Impulse2 != null)          isImpulse2          = true; // наличие канала второго импульсного дискрета
                if (attr.Impulse3 != null)          isImpulse3          = true; // наличие канала третьего импульсного дискрета
                if (attr.Impulse4 != null)          isImpulse4          = true; // наличие канала четвертого импульсного дискрета
                if (attr.DeviceTemperature != null) isDeviceTemperature = true; // наличие канала температуры электроники
                if (attr.Errors != null)            isErrors            = true; // наличие канала ошибок
                if (attr.ColdVolume != null)        isColdVolume        = true; // наличие канала Объем холодной воды
                if (attr.HotVolume !=null)          isHotVolume         = true; // наличие канала Объем горячей воды
                if (attr.HighFlowVolume != null)    isHighFlowVolume    = true; // наличие канала Объем при большом потоке
            }
            // With no records, or records where every channel is null, an empty builder is
            // returned with no header at all.
            if (!(isWater || isEnergy || isTempIn || isReverseVolume || isTempOut || isImpulse1 || isImpulse2 ||
                isImpulse3 || isImpulse4 || isDeviceTemperature || isErrors || isColdVolume || isHotVolume ||
                isHighFlowVolume)) return result; // если нету значений

            // 14 characters plus the 5 below make 19, the width of the time column in the data
            // rows, so the headings line up over 23-character value columns.
            result.AppendFormat("{0,14}", "Время");         // шапка
            result.AppendFormat("{0,5}", ""); 
            if (isWater) result.AppendFormat("{0,23}", "Объем воды"); 
            if (isReverseVolume) result.AppendFormat("{0,23}", "Обратный объем воды");
            if (isEnergy) result.AppendFormat("{0,23}", "Энергия"); 
            if (isTempIn) result.AppendFormat("{0,23}", "Температура подачи"); 
            if (isTempOut) result.AppendFormat("{0,23}", "Температура обратки"); 
            if (isImpulse1) result.AppendFormat("{0,23}", "Импульсный вход 1"); 
            if (isImpulse2) result.AppendFormat("{0,23}", "Импульсный вход 2");
            if (isImpulse3) result.AppendFormat("{0,23}", "Импульсный вход 3");
            if (isImpulse4) result.AppendFormat("{0,23}", "Импульсный вход 4");
            if (isDeviceTemperature) result.AppendFormat("{0,23}", "Температура устройства"); 
            if (isErrors) result.AppendFormat("{0,23}", "Ошибки | Сбросы");
            if (isColdVolume) result.AppendFormat("{0,23}", "Объем холодной воды");
            if (isHotVolume) result.AppendFormat("{0,23}", "Объем горячей воды");
            if (isHighFlowVolume) result.AppendFormat("{0,23}", "Объем при большом потоке");
            
            // The second header row holds units. It starts with 19 spaces for the time column.
            result.Append("\n");
            result.AppendFormat("{0,19}", "");
            if (isWater) result.AppendFormat("{0,23}", "M куб.");
            if (isReverseVolume) result.AppendFormat("{0,23}", "M куб.");
            if (isEnergy) result.AppendFormat("{0,23}", "Гкал");
            if (isTempIn) result.AppendFormat("{0,23}", "С°");
            if (isTempOut) result.AppendFormat("{0,23}", "С°");
            if (isImpulse1) result.AppendFormat("{0,23}", "количество импульсов");
            if (isImpulse2) result.AppendFormat("{0,23}", "количество импульсов");
            if (isImpulse3) result.AppendFormat("{0,23}", "количество импульсов");
            if (isImpulse4) result.AppendFormat("{0,23}", "количество импульсов");
            if (isDeviceTemperature) result.AppendFormat("{0,23}", "С°");
            if (isErrors) result.AppendFormat("{0,23}", "");
            if (isColdVolume) result.AppendFormat("{0,23}", "M куб.");
            if (isHotVolume) result.AppendFormat("{0,23}", "M куб.");
            if (isHighFlowVolume) result.AppendFormat("{0,23}", "M куб.");
            result.Append("\n");
            //------------------------------  данные
            foreach (ArchDataTypeCL attr in AllData) {
                // The time uses the current culture's default date and time format, right-aligned
                // in 19 characters.
                result.AppendFormat("{0,19}", attr.TimeDate); // время
                // A null value formats as an empty string, so a record missing this channel prints
                // 23 spaces and the columns to its right stay in place.
                if (isWater) result.AppendFormat("{0,23}", attr.Water);
                if (isReverseVolume) result.AppendFormat("{0,23}", attr.ReverseVolume);
                if (isEnergy) result.AppendFormat("{0,23}", attr.Energy);
                if (isTempIn) result.AppendFormat("{0,23}", attr.TemperatureIn);
                if (isTempOut) result.AppendFormat("{0,23}", attr.TemperatureOut);
                if (isImpulse1) result.AppendFormat("{0,23}", attr.Impulse1); 
                if (isImpulse2) result.AppendFormat("{0,23}", attr.Impulse2);
                if (isImpulse3) result.AppendFormat("{0,23}", attr.Impulse3);
                if (isImpulse4) result.AppendFormat("{0,23}", attr.Impulse4);
                if (isDeviceTemperature) result.AppendFormat("{0,23}", attr.DeviceTemperature);
                // Errors is printed in binary, so Errors 5 shows as 101, padded to 15 characters,
                // then a bar and the decimal Resets. A null Errors prints only padding before the
                // bar.
                if (isErrors) result.AppendFormat("{0,15} | {1}", attr.Errors == null ? "" : Convert.ToString((int)attr.Errors, 2), attr.Resets);
                if (isColdVolume) result.AppendFormat("{0,23}", attr.ColdVolume);
                if (isHotVolume) result.AppendFormat("{0,23}", attr.HotVolume);
                if (isHighFlowVolume) result.AppendFormat("{0,23}", attr.HighFlowVolume);
                result.Append("\n");
            }

            // The rule is 19 dashes for the time column plus 23 for each present column, the same
            // widths as the header.
            result.AppendFormat("-------------------");
            if (isWater) result.AppendFormat("-----------------------");
            if (isReverseVolume) result.AppendFormat("-----------------------");
            if (isEnergy) result.AppendFormat("-----------------------");
            if (isTempIn) result.AppendFormat("-----------------------");
            if (isTempOut) result.AppendFormat("-----------------------");
            if (isImpulse1) result.AppendFormat("-----------------------");
            if (isImpulse2) result.AppendFormat("-----------------------");
            if (isImpulse3) result.AppendFormat("-----------------------");
            if (isImpulse4) result.AppendFormat("-----------------------");
            if (isDeviceTemperature) result.AppendFormat("-----------------------");
            if (isErrors) result.AppendFormat("-----------------------");
            if (isColdVolume) result.AppendFormat("-----------------------");
            if (isHotVolume) result.AppendFormat("-----------------------");
            if (isHighFlowVolume) result.AppendFormat("-----------------------");
            result.Append("\n");
            return result;
        }

        /// <summary>
        /// Конвертирует архивные данные в текст 2-13.
        /// </summary>
        /// <returns></returns>
        public StringBuilder ToText213() {
            // Builds the same table as ToText, with these changes: a serial-number line at the
            // top, Windows line endings, scaled pulse and device-temperature values, and Errors
            // without Resets.
            StringBuilder result = new StringBuilder();

            bool isWater = false, isEnergy = false, isTempIn = false, isReverseVolume = false, isTempOut = false,
                isImpulse1 = false, isImpulse2 = false, isImpulse3 = false, isImpulse4 = false, isDeviceTemperature = false,
                isErrors = false, isColdVolume = false, isHotVolume = false, isHighFlowVolume = false;

            foreach (ArchDataTypeCL attr in AllData) {
                if (attr.Water != null)              isWater             = true; // наличие канала воды
                if (attr.ReverseVolume != null)      isReverseVolume     = true; // наличие канала Обратный объем воды
                if (attr.Energy != null) isEnergy = true; // наличие канала энергии
                if (attr.TemperatureIn != null) isTempIn = true; // наличие канала температуры входя
                if (attr.TemperatureOut != null)    isTempOut           = true; // наличие канала температуры выхода
                if (attr.Impulse1 != null) isImpulse1 = true; // наличие канала первого импульсного дискрета
                if (attr.Impulse2 != null)  isImpulse2 = true; // наличие канала второго импульсного дискрета
                if (attr.Impulse3 != null) isImpulse3 = true; // наличие канала третьего импульсного дискрета
                if (attr.Impulse4 != null)    isImpulse4          = true; // наличие канала четвертого импульсного дискрета
                if (attr.DeviceTemperature != null) isDeviceTemperature = true; // наличие канала температуры электроники
                if (attr.Errors != null)             isErrors            = true; // наличие канала ошибок
                if (attr.ColdVolume != null)        isColdVolume        = true; // наличие канала Объем холодной воды
                if (attr.HotVolume != null)          isHotVolume         = true; // наличие канала Объем горячей воды
                if (attr.HighFlowVolume != null)    isHighFlowVolume    = true; // наличие канала Объем при большом потоке
            }
            if (!(isWater || isEnergy || isTempIn || isReverseVolume || isTempOut || isImpulse1 || isImpulse2 ||
                isImpulse3 || isImpulse4 || isDeviceTemperature || isErrors || isColdVolume || isHotVolume ||
                isHighFlowVolume)) return result; // если нету значений

            // D8 pads the number with zeros to eight digits, so 1234 prints as 00001234.
            result.AppendFormat("Теплосчетчик серийный номер:{0:D8}\n\n", SerialNumber);

            // The index 00 is just index 0, so this is the same 14-wide field as in ToText.
            result.AppendFormat("{00,14}", "Время");         // шапка
            result.AppendFormat("{00,5}", "");
            if (isWater) result.AppendFormat("{0,23}", "Объем воды");
            if (isReverseVolume) result.AppendFormat("{0,23}", "Обратный объем воды");
            if (isEnergy) result.AppendFormat("{0,23}", "Энергия");
            if (isTempIn) result.AppendFormat("{0,23}", "Температура подачи");
            if (isTempOut) result.AppendFormat("{0,23}", "Температура обратки");
            if (isImpulse1) result.AppendFormat("{0,23}", "Импульсный вход 1");
            if (isImpulse2) result.AppendFormat("{0,23}", "Импульсный вход 2");
            if (isImpulse3) result.AppendFormat("{0,23}", "Импульсный вход 3");
            if (isImpulse4) result.AppendFormat("{0,23}", "Импульсный вход 4");
            if (isDeviceTemperature) result.AppendFormat("{0,23}", "Температура устройства");
            if (isErrors) result.AppendFormat("{0,23}", "Ошибки");
            if (isColdVolume) result.AppendFormat("{0,23}", "Объем холодной воды");
            if (isHotVolume) result.AppendFormat("{0,23}", "Объем горячей воды");
            if (isHighFlowVolume) result.AppendFormat("{0,23}", "Объем при большом потоке");

            // Lines here end with a carriage return plus a line feed, unlike ToText, which uses a
            // bare line feed.
            result.Append("\r\n");
            result.AppendFormat("{0,19}", "");
            if (isWater) result.AppendFormat("{0,23}", "M куб.");
            if (isReverseVolume) result.AppendFormat("{0,23}", "M куб.");
            if (isEnergy) result.AppendFormat("{0,23}", "Гкал");
            // Several cells in this format use widths other than 23: 15 here, 35 and 27 for the
            // first pulse input, and a three-space prefix before energy values. Column edges
            // depend on these exact numbers, and changing one shifts every column to its right.
            if (isTempIn) result.AppendFormat("{0,15}", "С°");
            if (isTempOut) result.AppendFormat("{0,23}", "С°");
            if (isImpulse1) result.AppendFormat("{0,35}", "объем прошедшей воды");
            if (isImpulse2) result.AppendFormat("{0,23}", "объем прошедшей воды");
            if (isImpulse3) result.AppendFormat("{0,23}", "объем прошедшей воды");
            if (isImpulse4) result.AppendFormat("{0,23}", "объем прошедшей воды");
            if (isDeviceTemperature) result.AppendFormat("{0,23}", "С°");
            if (isErrors) result.AppendFormat("{0,23}", "");
            if (isColdVolume) result.AppendFormat("{0,23}", "M куб.");
            if (isHotVolume) result.AppendFormat("{0,23}", "M куб.");
            if (isHighFlowVolume) result.AppendFormat("{0,23}", "M куб.");
            result.Append("\r\n");
            //------------------------------  данные
            foreach (ArchDataTypeCL attr in AllData) {
                result.AppendFormat("{0,19}", attr.TimeDate); // время
                if (isWater) result.AppendFormat("{0,23}", attr.Water);
                if (isReverseVolume) result.AppendFormat("{0,23}", attr.ReverseVolume);
                if (isEnergy) result.AppendFormat("   {0,23}", attr.Energy);
                if (isTempIn) result.AppendFormat("{0,23}", attr.TemperatureIn);
                if (isTempOut) result.AppendFormat("{0,23}", attr.TemperatureOut);
                // Pulse values are multiplied by 0.0001 before printing, so a stored 12345 shows
                // as about 1.2345. A null stays null and prints as blank.
                if (isImpulse1) result.AppendFormat("{0,27}", attr.Impulse1 * 0.0001);
                if (isImpulse2) result.AppendFormat("{0,23}", attr.Impulse2 * 0.0001);
                if (isImpulse3) result.AppendFormat("{0,23}", attr.Impulse3 * 0.0001);
                if (isImpulse4) result.AppendFormat("{0,23}", attr.Impulse4 * 0.0001);
                // The device temperature is printed ten times the stored value, so 2.5 shows as
                // 25.
                if (isDeviceTemperature) result.AppendFormat("{0,23}", attr.DeviceTemperature * 10);
                // Only the decimal Errors value is printed; Resets is left out of this format.
                if (isErrors) result.AppendFormat("{0,23}", attr.Errors);
                if (isColdVolume) result.AppendFormat("{0,23}", attr.ColdVolume);
                if (isHotVolume) result.AppendFormat("{0,23}", attr.HotVolume);
                if (isHighFlowVolume) result.AppendFormat("{0,23}", attr.HighFlowVolume);
                result.Append("\r\n");
            }

            result.AppendFormat("-------------------");
            if (isWater) result.AppendFormat("-----------------------");
            if (isReverseVolume) result.AppendFormat("-----------------------");
            if (isEnergy) result.AppendFormat("-----------------------");
            if (isTempIn) result.AppendFormat("-----------------------");
            if (isTempOut) result.AppendFormat("-----------------------");
            if (isImpulse1) result.AppendFormat("-----------------------");
            if (isImpulse2) result.AppendFormat("-----------------------");
            if (isImpulse3) result.AppendFormat("-----------------------");
            if (isImpulse4) result.AppendFormat("-----------------------");
            if (isDeviceTemperature) result.AppendFormat("-----------------------");
            if (isErrors) result.AppendFormat("-----------------------");
            if (isColdVolume) result.AppendFormat("-----------------------");
            if (isHotVolume) result.AppendFormat("-----------------------");
            if (isHighFlowVolume) result.AppendFormat("-----------------------");
            result.Append("\r\n");
            return result;
        }

        /// <summary>
        /// Each of these wrappers permanently replaces SerialNumber before formatting, so later
        /// calls without a number reuse the one given here.
        /// </summary>
        public StringBuilder ToCSV(UInt32 _serialNumber) { 
            SerialNumber = _serialNumber;
            return ToCSV(); 
        }
        public StringBuilder ToCSV213(UInt32 _serialNumber)
        {
            SerialNumber = _serialNumber;
            return ToCSV213();
        }
        public StringBuilder Totxt(UInt32 _serialNumber) {
            SerialNumber = _serialNumber;
            return ToText();
        }
        public StringBuilder Totxt213(UInt32 _serialNumber)
        {
            SerialNumber = _serialNumber;
            return ToText213();
        }
        public List<string[]> ToCells(UInt32 _serialNumber) {
            SerialNumber = _serialNumber;
            return ToCells();
        }
        public List<string[]> ToCells(UInt32 _serialNumber, float _firstChannelMultiply, float _secondChannelMultiply,
            float _thirdChannelMultiply, float _fourthChannelMultiply, float _interTempMultiply) {
            SerialNumber = _serialNumber;
            return ToCells(_firstChannelMultiply, _secondChannelMultiply,
                    _thirdChannelMultiply, _fourthChannelMultiply, _interTempMultiply);
        }

        /// <summary>
        /// Конвертирует архивные данные в формат, разделенный точкой с запятой, который можно открыть в Excel
        /// </summary>
        /// <returns></returns>
        public StringBuilder ToCSV() {
            // Writes the same columns as ToText, but as semicolon-separated cells with no padding.
            // The values use the current culture, so a comma decimal separator does not clash with
            // the separators.
            StringBuilder result = new StringBuilder();

            bool isWater = false, isEnergy = false, isTempIn = false, isReverseVolume = false, isTempOut = false,
            isImpulse1 = false, isImpulse2 = false, isImpulse3 = false, isImpulse4 = false, isDeviceTemperature = false,
            isErrors = false, isColdVolume = false, isHotVolume = false, isHighFlowVolume = false;

            foreach (ArchDataTypeCL attr in AllData) {
                if (attr.Water != null) isWater = true; // наличие канала воды
                if (attr.ReverseVolume != null) isReverseVolume = true; // наличие канала Обратный объем воды
                if (attr.Energy != null) isEnergy = true; // наличие канала энергии
                if (attr.TemperatureIn != null)  isTempIn = true; // наличие канала температуры входя
                if (attr.TemperatureOut != null)    isTempOut           = true; // наличие канала температуры выхода
                if (attr.Impulse1 != null) isImpulse1 = true; // наличие канала первого импульсного дискрета
                if (attr.Impulse2 != null) isImpulse2 = true; // наличие канала второго импульсного дискрета
                if (attr.Impulse3 != null)  isImpulse3 = true; // наличие канала третьего импульсного дискрета
                if (attr.Impulse4 != null)  isImpulse4  = true; // наличие канала четвертого импульсного дискрета
                if (attr.DeviceTemperature != null) isDeviceTemperature = true; // наличие канала температуры электроники
                if (attr.Errors != null)             isErrors            = true; // наличие канала ошибок
                if (attr.ColdVolume != null)        isColdVolume        = true; // наличие канала Объем холодной воды
                if (attr.HotVolume != null)          isHotVolume         = true; // наличие канала Объем горячей воды
                if (attr.HighFlowVolume != null)    isHighFlowVolume    = true; // наличие канала Объем при большом потоке
            }
            if ( !(isWater || isEnergy || isTempIn || isReverseVolume || isTempOut || isImpulse1 || isImpulse2 ||
                isImpulse3 || isImpulse4 || isDeviceTemperature || isErrors || isColdVolume || isHotVolume ||
                isHighFlowVolume)) return result;
            
            // The semicolon puts the label and the zero-padded number in separate cells of the
            // first line. A blank line follows before the table.
            result.AppendFormat("Теплосчетчик серийный номер:;{0:D8}\n\n", SerialNumber);
            result.AppendFormat("{0}", "Время;");         // шапка
            if (isWater) result.AppendFormat("{0}", "Объем воды;");
            if (isReverseVolume) result.AppendFormat("{0}", "Обратный объем воды;");
            if (isEnergy) result.AppendFormat("{0}", "Энергия;");
            if (isTempIn) result.AppendFormat("{0}", "Температура подачи;");
            if (isTempOut) result.AppendFormat("{0}", "Температура обратки;");
            if (isImpulse1) result.AppendFormat("{0}", "Импульсный вход 1;");
            if (isImpulse2) result.AppendFormat("{0}", "Импульсный вход 2;");
            if (isImpulse3) result.AppendFormat("{0}", "Импульсный вход 3;");
            if (isImpulse4) result.AppendFormat("{0}", "Импульсный вход 4;");
            if (isDeviceTemperature) result.AppendFormat("{0}", "Температура устройства;");
            // Errors and Resets get two separate columns here, unlike the single combined column
            // in ToText.
            if (isErrors) result.AppendFormat("{0}", "Ошибки;");
            if (isErrors) result.AppendFormat("{0}", "Сбросы;");
            if (isColdVolume) result.AppendFormat("{0}", "Объем холодной воды;");
            if (isHotVolume) result.AppendFormat("{0}", "Объем горячей воды;");
            if (isHighFlowVolume) result.AppendFormat("{0}", "Объем при большом потоке;");

            result.AppendFormat("{0}", "\n");
            // This empty first cell sits under the time heading, so each unit falls under its own
            // channel.
            result.AppendFormat("{0}", ";");
            if (isWater) result.AppendFormat("{0}", "M куб.;");
            if (isReverseVolume) result.AppendFormat("{0}", "M куб.;");
            if (isEnergy) result.AppendFormat("{0}", "Гкал;");
            if (isTempIn) result.AppendFormat("{0}", "С°;");
            if (isTempOut) result.AppendFormat("{0}", "С°;");
            if (isImpulse1) result.AppendFormat("{0}", "количество импульсов;");
            if (isImpulse2) result.AppendFormat("{0}", "количество импульсов;");
            if (isImpulse3) result.AppendFormat("{0}", "количество импульсов;");
            if (isImpulse4) result.AppendFormat("{0}", "количество импульсов;");
            if (isDeviceTemperature) result.AppendFormat("{0}", "С°;");
            if (isErrors) result.AppendFormat("{0}", ";");
            // Two empty unit cells, one each for the Errors and Resets columns.
            if (isErrors) result.AppendFormat("{0}", ";");
            if (isColdVolume) result.AppendFormat("{0}", "M куб.;");
            if (isHotVolume) result.AppendFormat("{0}", "M куб.;");
            if (isHighFlowVolume) result.AppendFormat("{0}", "M куб.;");
            result.Append("\n");
            //------------------------------  данные
            foreach (ArchDataTypeCL attr in AllData) {
                // Every cell, including the last one in a row, ends with a semicolon, so each row
                // has a trailing empty cell.
                result.AppendFormat("{0};", attr.TimeDate); // время
                if (isWater) result.AppendFormat("{0};", attr.Water);
                if (isReverseVolume) result.AppendFormat("{0};", attr.ReverseVolume);
                if (isEnergy) result.AppendFormat("{0};", attr.Energy);
                if (isTempIn) result.AppendFormat("{0};", attr.TemperatureIn);
                if (isTempOut) result.AppendFormat("{0};", attr.TemperatureOut);
                if (isImpulse1) result.AppendFormat("{0};", attr.Impulse1);
                if (isImpulse2) result.AppendFormat("{0};", attr.Impulse2);
                if (isImpulse3) result.AppendFormat("{0};", attr.Impulse3);
                if (isImpulse4) result.AppendFormat("{0};", attr.Impulse4);
                if (isDeviceTemperature) result.AppendFormat("{0};", attr.DeviceTemperature);
                // Both values are printed in decimal. A null prints as an empty cell between the
                // semicolons.
                if (isErrors) result.AppendFormat("{0};", attr.Errors);
                if (isErrors) result.AppendFormat("{0};", attr.Resets);
                if (isColdVolume) result.AppendFormat("{0};", attr.ColdVolume);
                if (isHotVolume) result.AppendFormat("{0};", attr.HotVolume);
                if (isHighFlowVolume) result.AppendFormat("{0};", attr.HighFlowVolume);
                result.Append("\n");

            }
            // The output ends with an extra empty line after the last data row.
            result.Append("\n");
            return result;
        }
        /// <summary>
        /// Конвертирует архивные данные в формат 2-13, разделенный точкой с запятой, который можно открыть в Excel
        /// </summary>
        /// <returns></returns>
        public StringBuilder ToCSV213()
        {
            // Writes the 2-13 semicolon format. It covers only ten channels, adds two fixed
            // trailing columns and scales the pulse and device-temperature values as ToText213
            // does.
            StringBuilder result = new StringBuilder();

            // Reverse, cold, hot and high-flow volumes have no flags here, so those channels never
            // appear in this export.
            bool isWater = false, isEnergy = false, isTempIn = false, isTempOut = false,
            isImpulse1 = false, isImpulse2 = false, isImpulse3 = false, isImpulse4 = false, isDeviceTemperature = false,
            isErrors = false;

            foreach (ArchDataTypeCL attr in AllData)
            {
                if (attr.Water != null) isWater = true; // наличие канала воды
                if (attr.Energy != null) isEnergy = true; // наличие канала энергии
                if (attr.TemperatureIn != null) isTempIn = true; // наличие канала температуры входя
                if (attr.TemperatureOut != null) isTempOut = true; // наличие канала температуры выхода
                if (attr.Impulse1 != null) isImpulse1 = true; // наличие канала первого импульсного дискрета
                if (attr.Impulse2 != null) isImpulse2 = true; // наличие канала второго импульсного дискрета
                if (attr.Impulse3 != null) isImpulse3 = true; // наличие канала третьего импульсного дискрета
                if (attr.Impulse4 != null) isImpulse4 = true; // наличие канала четвертого импульсного дискрета
                if (attr.DeviceTemperature != null) isDeviceTemperature = true; // наличие канала температуры электроники
                if (attr.Errors != null) isErrors = true; // наличие канала ошибок
            }
            // Because only these ten channels count, a keeper holding only, say, cold-volume data
            // returns an empty builder here.
            if (!(isWater || isEnergy || isTempIn || isTempOut || isImpulse1 || isImpulse2 ||
                isImpulse3 || isImpulse4 || isDeviceTemperature || isErrors)) return result;

            // With no semicolon after the colon, the label and the number share the first cell.
            result.AppendFormat("Теплосчетчик серийный номер:{0:D8}\n\n", SerialNumber);
            result.AppendFormat("{0}", "Время;");         // шапка
            if (isWater) result.AppendFormat("{0}", "Объем воды;");
            if (isEnergy) result.AppendFormat("{0}", "Энергия;");
            if (isTempIn) result.AppendFormat("{0}", "Температура подачи;");
            if (isTempOut) result.AppendFormat("{0}", "Температура обратки;");
            if (isImpulse1) result.AppendFormat("{0}", "Импульсный вход 1;");
            if (isImpulse2) result.AppendFormat("{0}", "Импульсный вход 2;");
            if (isImpulse3) result.AppendFormat("{0}", "Импульсный вход 3;");
            if (isImpulse4) result.AppendFormat("{0}", "Импульсный вход 4;");
            if (isDeviceTemperature) result.AppendFormat("{0}", "Температура устройства;");
            // These two headings are added whether or not any channel is present, and Errors
            // values themselves are never printed in this format.
            result.AppendFormat("{0}", "Время наработки;");
            result.AppendFormat("{0}", "Ошибки;");
            result.AppendFormat("{0}", "\n");
            result.AppendFormat("{0}", ";");
            if (isWater) result.AppendFormat("{0}", "M куб.;");
            if (isEnergy) result.AppendFormat("{0}", "Гкал;");
            if (isTempIn) result.AppendFormat("{0}", "С°;");
            if (isTempOut) result.AppendFormat("{0}", "С°;");
            if (isImpulse1) result.AppendFormat("{0}", "объем прошедшей воды;");
            if (isImpulse2) result.AppendFormat("{0}", "объем прошедшей воды;");
            if (isImpulse3) result.AppendFormat("{0}", "объем прошедшей воды;");
            if (isImpulse4) result.AppendFormat("{0}", "объем прошедшей воды;");
            if (isDeviceTemperature) result.AppendFormat("{0}", "С°;");
            // The hours unit goes under the operating-time column; no unit cell is written for
            // Errors.
            result.AppendFormat("{0}", "ч.");
            result.AppendFormat("{0}", ";");
            result.Append("\n");

            // Counts the rows so that the last record can be told apart.
            int i = 0;
            foreach (ArchDataTypeCL attr in AllData)
            {
                result.AppendFormat("{0};", attr.TimeDate); // время
                // An alignment of 0 adds no padding, so each value is written as it stands.
                if (isWater) result.AppendFormat("{0,0};", attr.Water);
                if (isEnergy) result.AppendFormat("{0,0};", attr.Energy);
                if (isTempIn) result.AppendFormat("{0,0};", attr.TemperatureIn);
                if (isTempOut) result.AppendFormat("{0,0};", attr.TemperatureOut);
                if (isImpulse1) result.AppendFormat("{0,0};", attr.Impulse1 * 0.0001);
                if (isImpulse2) result.AppendFormat("{0,0};", attr.Impulse2 * 0.0001);
                if (isImpulse3) result.AppendFormat("{0,0};", attr.Impulse3 * 0.0001);
                if (isImpulse4) result.AppendFormat("{0,0};", attr.Impulse4 * 0.0001);
                if (isDeviceTemperature) result.AppendFormat("{0,0};", attr.DeviceTemperature * 10);

                // Every row except the last gets the fixed text 24 and a space plus eight zeros in
                // the two trailing columns. With three records, rows one and two get them and row
                // three ends after its last channel value.
                if (i != AllData.Count - 1)
                {
                    result.AppendFormat("{0,0};", "24");
                    result.AppendFormat("{0,0};", " 00000000");
                }
                result.Append("\n");
                i++;
            }
            result.Append("\n");
            return result;
        }
        /// <summary>
        /// Ищет по дате архивное значение
        /// </summary>
        /// <param name="time">дата</param>
        /// <returns>возвращает ссылку на ArchDataTypeCL</returns>
        private ArchDataTypeCL FindArchData(DateTime time) {
            // Linear search by exact DateTime equality, which compares ticks. It returns the first
            // match or null when none exists, so each stored value costs a scan of AllData.
            var result = AllData.Find( delegate(ArchDataTypeCL ad) { return ad.TimeDate == time; });
            return result;
        }

        /// <summary>
        /// Ищет архивное значение по дате. Если не находит, то добавляет.
        /// </summary>
        /// <param name="time">дата</param>
        /// <returns>возвращат ссылку на ArchDataTypeCL</returns>
        private ArchDataTypeCL FindOrAddArchNote(DateTime time) {
            // Packets for different channels with the same start time and step produce equal
            // stamps, because all stamps have whole-second precision. Their values are therefore
            // merged into shared records instead of creating new ones.
            var arch = FindArchData(time);
            if (arch != null) return arch;
            else {
                AllData.Add(new ArchDataTypeCL(time));
                // The record just added is the last element, so this returns it and the caller's
                // field assignment lands in the stored list.
                return AllData[AllData.Count - 1];
            }
        }
    }
}
