/*
 * Reads archived meter data over a serial port, for an archive type and channel mask set
 * beforehand through SetTypeArch and SetMask. UpdateFromDevice validates the span and splits it
 * with MultiRequest into single-channel windows. For each window it builds an 18-byte payload,
 * frames and sends it, and stores the reply in an ArchiveDataKeeper, raising progress events along
 * the way. Get, GetLast and GetAll return the stored results.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

using HeatMeter.Archives;

namespace HeatMeter
{
    public class ArchivesCl : Protocol
    {
        public ProgresValue progresvalue;
        /// <summary>
        /// Values come from Fields.TypeArchive and are sent to the device as a 16-bit number in the
        /// request payload.
        /// </summary>
        public enum ArchiveTypes { Hourly = Fields.TypeArchive.Hourly, Daily = Fields.TypeArchive.Daily, Monthly = Fields.TypeArchive.Monthly };

        /// <summary>
        /// Each member is one bit of the channel mask, and MultiRequest splits a combined mask into
        /// these single-bit values. PulseInput3, PulseInput4 and the three volume channels use
        /// explicit bits 13 to 17.
        /// </summary>
        public enum ChennelMask : int
        {
            TemperatureIn = Fields.ChennelMask.TemperatureIn,
            TemperatureOut = Fields.ChennelMask.TemperatureOut,

            Energy = Fields.ChennelMask.Energy,
            WaterVolume = Fields.ChennelMask.WaterVolume,
            ReverseVolume = Fields.ChennelMask.WaterConsumption,

            PulseInput1 = Fields.ChennelMask.PulseInput1,
            PulseInput2 = Fields.ChennelMask.PulseInput2,
            PulseInput3 = 1 << 16,
            PulseInput4 = 1 << 17,

            DeviceTemperature = Fields.ChennelMask.DeviceTemperature,
            Resets_Errors = Fields.ChennelMask.Resets_Errors,

            ColdVolume = 1 << 13,
            HotVolume = 1 << 14,
            HighFlowVolume = 1 << 15
        };

        private ArchiveDataKeeper ArchDataKeeper = new ArchiveDataKeeper();
        private int NumLastRequestNotes = 0;

        public const int MAX_NOTES_NUMBER_IN_REQUEST = 24;      // Max number of notes in a request.
        /// <summary>
        /// Highest note index in one request; MultiRequest adds this many units to a window start
        /// to get its inclusive end.
        /// </summary>
        public const int MAX_NOTE_INDEX_IN_REQUEST = (MAX_NOTES_NUMBER_IN_REQUEST - 1);

        private ArchiveTypes TypeOfArch = ArchiveTypes.Daily;
        private uint ChennelMaskOfArch = 0;
		private const int USEFUL_DATA_SIZE = 18;
        private const int MONTH_IN_YEAR = 12;
        public delegate void ProgresBarNollEventHandler(); //Обработчик для Обнуления статус-бара
        public delegate void ProgressBarEventHandler();   // Обработчик событий для перерисовки бегунка
        /// <summary>
        /// Progresnoll is raised when storing a reply fails, Progres after each stored reply, and
        /// Progrescount once all requests are done.
        /// </summary>
        public event ProgresBarNollEventHandler Progresnoll;
        public event ProgresBarNollEventHandler Progrescount;
        public event ProgressBarEventHandler Progres;
        public ArchiveDataKeeper Get()
        {
            return ArchDataKeeper;
        }
        public List<ArchNoteTypeCL> GetLast()
        {
            return ArchDataKeeper.GetLast();
        }
        public List<ArchDataTypeCL> GetAll()
        {
            return ArchDataKeeper.GetAll();
        }
        public ArchiveTypes GetTypeArch()
        {
            return TypeOfArch;
        }
        public void SetTypeArch(ArchiveTypes _data)
        {
            TypeOfArch = _data;
        }
        public uint GetMask()
        {
            return ChennelMaskOfArch;
        }
        public void SetMask(ChennelMask _data)
        {
            ChennelMaskOfArch = (uint)_data;
        }
        /// <summary>
        /// A ushort carries only bits 0 to 15, so this overload cannot select the channels on bits
        /// 16 and 17.
        /// </summary>
        public void SetMask(ushort _data)
        {
            ChennelMaskOfArch = _data;
        }
        public int GetNumLastRequestNotes()
        {
            return NumLastRequestNotes;
        }
        /// <summary>
        /// Validation and splitting run before ArchDataKeeper.Clear, so an invalid span or mask
        /// throws and leaves previously read data in place. Requests are sent one after another,
        /// grouped by channel and then by time.
        /// </summary>
        public void UpdateFromDevice(uint _addr, SerialPort curentPort, DateTime _startTime, DateTime _endTime)
        {
            // A new ProgresValue is created on every call and reset with the number of single
            // requests.
            progresvalue = new ProgresValue();
            ArchDataKeeper.SerialNumber = _addr;
            CheckNumOfNotes(_startTime, _endTime);
            MultiRequest req_all_note = new MultiRequest(TypeOfArch, ChennelMaskOfArch, _startTime, _endTime);
            var req_list = req_all_note.SeparateForSingle();
            ArchDataKeeper.Clear();
            // здесь где запросы создаются
            progresvalue.obnul(req_list.Count);
                foreach (var singleReq in req_list)//создание одиночных запросов
                {
                    // The port configuration is applied again before each request.
                    ComPort.PortConfSet(curentPort);
                    var dataReq = GetUsefulDataForUpdate(singleReq.Type, singleReq.MaskChannel, singleReq.StartTime, singleReq.EndTime);
                    int usefulSize = GetSizeUsefulDataForUpdate();
                    //сборка одиночного пакета и отправка
                    var dataTransmit = GetMess(_addr, Fields.FunctionCode.ArchivesRead, dataReq, usefulSize);
                    var dataReceive = new byte[MAX_MESSAGE_SIZE];
                    // The reply length passed to the port is the payload size plus
                    // LENGTH_SERVICE_DATA, cast to a byte.
                    ComPort.SendAndReceiveMessage(dataTransmit, (byte)(usefulSize + LENGTH_SERVICE_DATA), dataReceive);
                    var usefulData = GetUsefulDataFromReceivedMess(dataReceive);
                    try
                    {
                        ArchDataKeeper.AddArchData(usefulData, singleReq.Type);
                    }
                    catch (ErrorException e)
                    {
                        // Only errors from AddArchData raise Progresnoll, after which the error is
                        // rethrown as a new ErrorException with the same code. Errors from sending
                        // or receiving propagate without raising it.
                        if (Progresnoll != null)
                            Progresnoll();
                        throw new ErrorException(e.ExError);
                    }
                    if (Progres != null)
                        Progres();
                }
            if (Progrescount != null)
                Progrescount();
        }
        #region Private methods

        /// <summary>
        /// Bytes 0–3 hold the channel mask and bytes 4–5 the archive type, both in BitConverter
        /// byte order (little-endian on little-endian hosts). Bytes 6–11 hold the start and 12–17
        /// the end, each as a two-digit year, month, day, hour, minute and second of one byte each.
        /// </summary>
        private byte[] GetUsefulDataForUpdate(ArchiveTypes _type, ChennelMask _maskChannel, DateTime _startTime, DateTime _endTime)
        {
            var usefulData = new byte[USEFUL_DATA_SIZE];

            usefulData[0] = BitConverter.GetBytes((uint)_maskChannel)[0];
            usefulData[1] = BitConverter.GetBytes((uint)_maskChannel)[1];
            usefulData[2] = BitConverter.GetBytes((uint)_maskChannel)[2];
            usefulData[3] = BitConverter.GetBytes((uint)_maskChannel)[3];

            usefulData[4] = BitConverter.GetBytes((UInt16)_type)[0];
            usefulData[5] = BitConverter.GetBytes((UInt16)_type)[1];

            usefulData[6] = (byte)(_startTime.Year % 100);
            usefulData[7] = (byte)(_startTime.Month);
            usefulData[8] = (byte)(_startTime.Day);
            usefulData[9] = (byte)(_startTime.Hour);
            usefulData[10] = (byte)(_startTime.Minute);
            usefulData[11] = (byte)(_startTime.Second);

            usefulData[12] = (byte)(_endTime.Year % 100);
            usefulData[13] = (byte)(_endTime.Month);
            usefulData[14] = (byte)(_endTime.Day);
            usefulData[15] = (byte)(_endTime.Hour);
            usefulData[16] = (byte)(_endTime.Minute);
            usefulData[17] = (byte)(_endTime.Second);

            return usefulData;
        }



        private int GetSizeUsefulDataForUpdate()
        {
            return USEFUL_DATA_SIZE;
        }



        /// <summary>
        /// Rebuilds both times without milliseconds, then throws ARCHIVE_NEGATIVE_DELTA_TIME when
        /// the end is earlier than the start; equal times pass. MultiRequest repeats a similar
        /// check at hour precision.
        /// </summary>
        private void CheckNumOfNotes(DateTime _startTime, DateTime _endTime)
        {
            var _endTimeNew = new DateTime(_endTime.Year, _endTime.Month, _endTime.Day, _endTime.Hour, _endTime.Minute, _endTime.Second);
            var _startTimeNew = new DateTime(_startTime.Year, _startTime.Month, _startTime.Day, _startTime.Hour, _startTime.Minute, _startTime.Second);

            if (_endTimeNew < _startTimeNew)
            {
                throw new ErrorException(Errors.ARCHIVE_NEGATIVE_DELTA_TIME);
            }
        }
        #endregion
        public ArchivesCl()
        { }
    }
}
