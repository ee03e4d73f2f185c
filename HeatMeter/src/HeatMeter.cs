/*
 * Exposes a heat meter on a serial port through one facade object. It holds one helper each for
 * current values, device time, network address and archives, plus a short-lived ParameterCL per
 * parameter call. Each public call stores the helper's stop method in StopCurrentTransmiting, runs
 * the blocking exchange with the stored Address and ComPort, and then clears the delegate. This
 * lets StopTransmiting cancel whichever exchange is running. SetComPort and SetAddress must be
 * called before any exchange, and archive progress events are forwarded out through this class's
 * own events.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;

using HeatMeter.Archives;

namespace HeatMeter
{
    /// <summary>
    /// General-purpose exception type that adds nothing beyond the three standard
    /// ApplicationException constructors.
    /// </summary>
    public class SomeErrorException : ApplicationException
    {
        public SomeErrorException()
        {
        }

        public SomeErrorException(string message)
            : base(message)
        {
        }

        public SomeErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class HeatMeterCL : IDisposable
    {
        public delegate void ProgresBarNollEventHandler(); //Обработчик для Обнуления статус-бара
        public delegate void ProgressBarEventHandler();   // Обработчик событий для перерисовки бегунка
        /// <summary>
        /// Progresnoll and Progrescount share the no-argument delegate type, so a subscriber can
        /// attach the same handler to either.
        /// </summary>
        public event ProgresBarNollEventHandler Progresnoll;
        public event ProgresBarNollEventHandler Progrescount;
        public event ProgressBarEventHandler Progres;

        /// <summary>
        /// Each raiser checks for subscribers first, because invoking a null event would throw.
        /// </summary>
        public void progressbar_Dataget()
        {
            if (Progres != null)
                Progres();
        }

        public void progressbar_noll()
        {
            if (Progresnoll != null)
                Progresnoll();
        }

        public void progressbar_count()
        {
            if (Progrescount != null)
                Progrescount();
        }
        private DeviceTimeCL DeviceTime = new DeviceTimeCL();
        private ArchivesCl Archives = new ArchivesCl();
        private NetworkAddressCl NetAddr = new NetworkAddressCl();
        private ValuesCL Values = new ValuesCL();
        private UInt32 Address = 0;
        private bool disposed = false;

        private Action StopCurrentTransmiting;
        private SerialPort ComPort;
        /// <summary>
        /// Forwards the archive helper's three progress events into this object's events, so UI
        /// code subscribes here without reaching into ArchivesCl.
        /// </summary>
        public HeatMeterCL()
        {
            Archives.Progres += new ArchivesCl.ProgressBarEventHandler(progressbar_Dataget);
            Archives.Progresnoll += new ArchivesCl.ProgresBarNollEventHandler(progressbar_noll);
            Archives.Progrescount += new ArchivesCl.ProgresBarNollEventHandler(progressbar_count);
        }
        #region Common Methods

        /// <summary>
        /// A null port is rejected with false and the previous port is kept. Otherwise the port is
        /// stored by reference, and Dispose later disposes it.
        /// </summary>
        public bool SetComPort(SerialPort _port)
        {
            if (_port == null) return false;
            ComPort = _port;
            return true;
        }

        public SerialPort GetComPort()
        {
            return ComPort;
        }

        public void SetAddress(UInt32 _addr) { Address = _addr; }

        public UInt32 GetAddress() { return Address; }

        /// <summary>
        /// When no exchange is running the delegate is null. The resulting exception, like any
        /// exception thrown by the stop method itself, is caught, so calling this while idle does
        /// nothing.
        /// </summary>
        public void StopTransmiting()
        {
            try
            {
                StopCurrentTransmiting();
            }
            catch (Exception) { }
        }

        #endregion

        #region Values Methods

        /// <summary>
        /// If UpdateFromDevice throws, the clearing line is skipped and the delegate keeps pointing
        /// at Values until the next operation replaces it. The same holds for every set-run-clear
        /// sequence below.
        /// </summary>
        private void UpdateValuesFromDevice(UInt32 _mask)
        {
            StopCurrentTransmiting = Values.StopTransmiting;

            Values.SetMask(_mask);
            Values.UpdateFromDevice(Address, ComPort);

            StopCurrentTransmiting = null;
        }

        public void SendValuesToDevice(ValuesCL.ValuesChannelMask maskChannel, float data)
        {
            StopCurrentTransmiting = Values.StopTransmiting;

            Values.SetMask(maskChannel);
            Values.SendToDevice(Address, ComPort, maskChannel, data);

            StopCurrentTransmiting = null;
        }

        /// <summary>
        /// Every call performs a fresh device exchange before returning the values. Nothing is
        /// served from an earlier read.
        /// </summary>
        public List<ValueTypeCL> GetValues(UInt32 _mask)
        {
            UpdateValuesFromDevice(_mask);
            return Values.Get();
        }
        /// <summary>
        /// Requests only the Resets_Errors channel (bit 12, value 4096), whose answer supplies the
        /// reset count.
        /// </summary>
        public UInt16 GetReserNumberValue()
        {
            UpdateValuesFromDevice(Fields.ChennelMask.Resets_Errors);
            return Values.GetResetNumber();
        }
        /// <summary>
        /// Uses the same Resets_Errors request as GetReserNumberValue. Reading both values
        /// therefore costs two separate exchanges.
        /// </summary>
        public UInt16 GetErrorsFlagvalue()
        {
            UpdateValuesFromDevice(Fields.ChennelMask.Resets_Errors);
            return Values.GetErrorsFlags();
        }
        #endregion

        #region Time Methods

        private void UpdateTimeFromDevice()
        {
            StopCurrentTransmiting = DeviceTime.StopTransmiting;
            DeviceTime.UpdateFromDevice(Address, ComPort);
            StopCurrentTransmiting = null;
        }
        /// <summary>
        /// The new time is stored in the helper first, because SendToDevice takes only the address
        /// and port.
        /// </summary>
        public void SendTimeToDevice(DateTime newTime)
        {
            StopCurrentTransmiting = DeviceTime.StopTransmiting;
            DeviceTime.SetTime(newTime);
            DeviceTime.SendToDevice(Address, ComPort);
            StopCurrentTransmiting = null;
        }
        public DateTime GetTime()
        {
            UpdateTimeFromDevice();
            return DeviceTime.GetTime();
        }
        #endregion

        #region NetAddr Methods

        /// <summary>
        /// Unlike every other exchange here, the read passes no Address, only the port.
        /// </summary>
        private void UpdateNetAddrFromDevice()
        {
            StopCurrentTransmiting = NetAddr.StopTransmiting;
            NetAddr.UpdateFromDevice(ComPort);
            StopCurrentTransmiting = null;
        }

        public void SendNetAddrToDevice(UInt32 netAddr)
        {
            StopCurrentTransmiting = NetAddr.StopTransmiting;
            NetAddr.SetNetworkAddress(netAddr);
            NetAddr.SendToDevice(Address, ComPort);
            StopCurrentTransmiting = null;
        }

        public UInt32 GetNetAddr()
        {
            UpdateNetAddrFromDevice();
            return NetAddr.GetNetworkAddress();
        }

        #endregion

        #region Archive Methods

        private void UpdateArchivesFromDevice(ArchivesCl.ChennelMask _mask,
            ArchivesCl.ArchiveTypes _archType,
            DateTime _startTime,
            DateTime _endTime)
        {

            StopCurrentTransmiting = Archives.StopTransmiting;
            Archives.SetMask(_mask);
            Archives.SetTypeArch(_archType);
            Archives.UpdateFromDevice(Address, ComPort, _startTime, _endTime);
            StopCurrentTransmiting = null;
        }
        /// <summary>
        /// Each call advances the shared progress counter by one, because count_proc increments
        /// before computing. Polling this method therefore moves the percentage forward.
        /// </summary>
        public Int32 getprogres()
        {
           return this.Archives.progresvalue.count_proc();
        }

        public ArchiveDataKeeper GetArchiveValues(ArchivesCl.ChennelMask _mask, ArchivesCl.ArchiveTypes _archType, DateTime _startTime, DateTime _endTime)
        {
            // Runs the whole archive exchange synchronously, then returns what the helper
            // collected.
            UpdateArchivesFromDevice(_mask, _archType, _startTime, _endTime);
            return Archives.Get();
        }

        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            // dispose of managed and unmanaged resources
            Dispose(true);
        }

        // this is the guts of the class
        // it does all the work
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose() call (disposing true) releases the port. A finalizer call
            // just marks the object as disposed.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (ComPort != null)
                        ComPort.Dispose();
                }
            }
            this.disposed = true;
        }
        ~HeatMeterCL()
        {
            // call dispose with false, that means user didn't call this Dispose() directly
            Dispose(false);
        }

        #endregion

        #region CREATE STRUCT BY NUMBERS OF HEATMETER
        /// <summary>
        /// These private copies hold the same values as Fields.FunctionCode and Fields.LengthMess.
        /// </summary>
        private struct FunctionCode
        {
            public const byte CurentValuesRead = 0x01;
            public const byte CurentValuesWrite = 0x03;
            public const byte TimeRead = 0x04;
            public const byte TimeWrite = 0x05;
            public const byte ArchivesRead = 0x06;
            public const byte ValuePerImpRead = 0x07;
            public const byte ValuePerImpWrite = 0x08;

            public const byte ParamRead = 0x0A;
            public const byte ParamWrite = 0x0B;
        }

        private struct LengthMess
        {
            public struct Request
            {
                public const byte CurentValuesRead = 18;
                public const byte CurentValuesWrite = (18 + 4);
                public const byte TimeRead = 10;
                public const byte TimeWrite = (10 + 6);
                public const byte ArchivesRead = (18 + 10);
                public const byte ValuePerImpRead = 14;
                public const byte ValuePerImpWrite = (14 + 4);
                public const byte ParamRead = 10 + 2;
                public const byte ParamWrite = 10 + 10;
            }
            public struct Respond
            {
                public const byte CurentValuesRead = 18;
                public const byte CurentValuesWrite = (10 + 4);
                public const byte TimeRead = (10 + 6);
                public const byte TimeWrite = (10 + 4);
                public const byte ValuePerImpWrite = (10 + 4);
                public const byte ParamRead = 10 + 8;
                public const byte ParamWrite = 10 + 2;
            }
        }
        #endregion

        #region PARAM

        /// <summary>
        /// Each parameter call builds its own ParameterCL, so StopTransmiting reaches only the
        /// transfer for this call.
        /// </summary>
        public void ParamSendToHeatMeter(ParamType paramType, UInt32 val)
        {
            // Create Paramener
            ParameterCL Parameter = new ParameterCL(paramType, val);
            StopCurrentTransmiting = Parameter.StopTransmiting;
            Parameter.SendToDevice(Address, ComPort);
            StopCurrentTransmiting = null;
        }

        public void ParamSendToHeatMeter(ParamType paramType, float val)
        {
            // Create Paramener
            ParameterCL Parameter = new ParameterCL(paramType, val);
            StopCurrentTransmiting = Parameter.StopTransmiting;
            Parameter.SendToDevice(Address, ComPort);
            StopCurrentTransmiting = null;
        }

        public void ParamSendToHeatMeter(ParamType paramType, byte[] val)
        {
            // Create Paramener
            ParameterCL Parameter = new ParameterCL(paramType, val);
            StopCurrentTransmiting = Parameter.StopTransmiting;
            Parameter.SendToDevice(Address, ComPort);
            StopCurrentTransmiting = null;
        }

        /// <summary>
        /// The parameter object is created with the UInt32 overload and zero before the read. The
        /// value returned by GetValue comes from that object after UpdateFromDevice.
        /// </summary>
        public ParamValueCL ParamGetFromHeatMeter(ParamType paramType)
        {
            // Create Paramener
            ParameterCL Parameter = new ParameterCL(paramType, 0u);
            StopCurrentTransmiting = Parameter.StopTransmiting;
            Parameter.UpdateFromDevice(Address, ComPort);
            StopCurrentTransmiting = null;
            // Get value
            return Parameter.GetValue();
        }


        #endregion
    }
}
