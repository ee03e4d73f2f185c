/*
 * Runs a queue of meter-reading tasks over one or more heat meters on a background thread and
 * reports each result through events. Callers queue tasks with TaskAdd and start them with
 * TasksRun, which creates one HeatMeterCL per serial number and starts TasksRunThread. That thread
 * points the shared CTK15 at each meter in turn and runs every queued task against it with the
 * same form data. Each Get method loops while IsReadingNow is set, retrying only when
 * CheckResumeWork accepts the error, and StopComunication clears that flag to end a run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using HeatMeter;
using HeatMeter.Archives;


namespace ArchReader
{
    class MainAction
    {
        private const int READING_WORK = 1;
        private const int READING_STOP = 2;
        private Thread CurentThread = null;
        protected HeatMeter.Errors curentErrors = HeatMeter.Errors.NO_ERROR;
        public HeatMeter.Errors CurentErrors { get; protected set; }

        /// <summary>
        /// Starts at 0xff for each run and keeps the last address GetAddr accepted; the value
        /// carries over from one meter to the next within the same run.
        /// </summary>
        public uint LastNetworkAddress { get; protected set; }
        public uint AllWorkingTimeFromDevice { get; protected set; }
        public uint NoErroesWorkingTimeFromDevice { get; protected set; }

        /// <summary>
        /// Loop flag shared by all Get methods and StopComunication; clearing it from another
        /// thread ends the current retry loop once its ongoing meter call returns.
        /// </summary>
        public bool IsReadingNow { get; protected set; }

        public bool IsConfiguratinSet { get; set; }
        public bool NewNetworkAddressExist { get; set; }
        public bool NewTimeExist { get; set; }
        public bool NewCoefficientExist { get; set; }
        public bool NewWaterDirectionExist { get; set; }
        public bool NewInputTypeExist { get; set; }
        public bool NewInPulse1ValueExist { get; set; }
        public bool NewInPulse2ValueExist { get; set; }
        public bool NewOutTypeExist { get; set; }
        public bool NewOutPulseValueExist { get; set; }
        public bool NewOutPulseTimeExist { get; set; }
        public bool NewFirmwareVersionExist { get; set; }
        public bool NewDeviceErrorsExist { get; set; }
        public bool NewArchiveDataExist { get; set; }

        /// <summary>
        /// These are raised directly on the worker thread, so subscribers that touch controls have
        /// to marshal to the UI thread themselves.
        /// </summary>
        public event Action<uint> NewAddrEvent;
        public event Action<uint> GetHoursEvent;
        public event Action<uint> GetErrorHoursEvent;
        public event Action<DateTime> NewDeviceTimeEvent;
        public event Action<float> NewCoefficientEvent;
        public event Action<uint> NewWaterDirectionEvent;
        public event Action<uint> NewInputTypeEvent;
        public event Action<float> NewInPulse1ValueEvent;
        public event Action<float> NewInPulse2ValueEvent;
        public event Action<uint> NewOutTypeEvent;
        public event Action<float> NewOutPulseTimeEvent;
        public event Action<float> NewOutPulseValueEvent;
        public event Action<uint> NewFirmwareVersionEvent;
        public event Action<string> NewDeviceErrorsEvent;
        public event Action<string> IntermediateActionCompletedEvent;
        public event Action<string> ErrorTransmitionEvent;
        public event Action<string> NewNumberResetsEvent;
        public event Action<string> NewStatusEvent;
        public event Action<ArchiveDataKeeper> NewArchiveDataEvent;
        public event Action AllActionCompletedEvent;
        public event Action OneDeviceCompletedEvent;
        /// <summary>
        /// Rebuilt by TasksRun with one meter per serial number in list order, and disposed by
        /// StopComunication when it stops a live run.
        /// </summary>
        public List<HeatMeter.HeatMeterCL> CTK = new List<HeatMeter.HeatMeterCL>();
        /// <summary>
        /// The meter every task talks to; TasksRunThread reassigns it to each CTK entry before that
        /// meter's tasks run, so tasks reach the current meter through this field rather than
        /// through a parameter.
        /// </summary>
        public HeatMeter.HeatMeterCL CTK15 = new HeatMeter.HeatMeterCL();
        public delegate void ProgresBarNollEventHandler();
        public event ProgresBarNollEventHandler Progresnoll;
        public delegate void ProgressBarEventHandler();
        public event ProgresBarNollEventHandler Progrescount;
        public event ProgressBarEventHandler Progres;
        /// <summary>
        /// These relays forward the current meter's progress events to this class's subscribers;
        /// GetArchives attaches them to CTK15.
        /// </summary>
        void progressbar_Dataget()
        {
            Progres();
        }
        void progressbar_noll()
        {
            Progresnoll();
        }
        void progressbar_count()
        {
            Progrescount();
        }
        /// <summary>
        /// Tasks run in insertion order for every meter, and each receives the same FormDataType
        /// object, so a value one task writes into it is seen by later tasks and by later meters.
        /// </summary>
        private List<Func<WorkForm.FormDataType, Errors>> TaskPull = new List<Func<WorkForm.FormDataType, Errors>>();
        /// <summary>
        /// How many tasks at the head of TaskPull belong to the run that TasksRun last started.
        /// </summary>
        private int CurentTasksCount = 0;
        public MainAction()
        {
            
        }
        /// <summary>
        /// Applies the stored port settings to CTK15; returns false when CTK15 is null or
        /// SetComPort reports failure.
        /// </summary>
        public bool ComConfig()
        {
            if( CTK15!=null)
            if(CTK15.SetComPort(Storage.GetPortConf())) return true;
            return false;
           
        }
        /// <summary>
        /// The order matters: the queue is emptied and IsReadingNow cleared first so running Get
        /// loops end, then transmission is stopped, the thread gets 15 ms to finish before Abort,
        /// and only then are the meters disposed. With no live thread it returns after emptying the
        /// queue and disposes nothing.
        /// </summary>
        public void StopComunication()
        {
            TaskPull.Clear(); CurentTasksCount = 0;
            if (CurentThread != null && CurentThread.IsAlive)
            {
                IsReadingNow = false;
                CTK15.StopTransmiting();
                Thread.Sleep(15);
                if (CurentThread.IsAlive)
                {
                    CurentThread.Abort();
                }
            }
            else return;
            foreach (var item in CTK)
            {
                item.Dispose();
            }
        }
        public void TaskAdd(Func<WorkForm.FormDataType, Errors> task)
        {
            TaskPull.Add(task);
        }
        /// <summary>
        /// A meter whose port cannot be set is reported through ErrorTransmitionEvent but stays in
        /// CTK and is still processed by the worker thread.
        /// </summary>
        public void TasksRun(WorkForm.FormDataType inputData)
        {
            // A previous run that is still alive is stopped and joined before CTK, which it
            // enumerates, is rebuilt and the new thread starts; the tasks queued after that run's
            // own are put back after the stop empties the queue.
            if (CurentThread != null && CurentThread.IsAlive)
            {
                var tasks = TaskPull.GetRange(CurentTasksCount, TaskPull.Count - CurentTasksCount);
                StopComunication(); CurentThread.Join();
                TaskPull.AddRange(tasks);
            }
            CurentTasksCount = TaskPull.Count;

            CTK.Clear();

            foreach (var adr in inputData.SerialNumber)// тут получаем несколько счетчиков
            {
                CTK.Add(new HeatMeterCL());
                CTK[CTK.Count - 1].SetAddress(adr);
                if (!(CTK[CTK.Count - 1].SetComPort(Storage.GetPortConf())))
                {
                    if (ErrorTransmitionEvent != null)
                        ErrorTransmitionEvent(ConvertErrors.ErrorsToString(Errors.PortOpenFailed));
                }
            }

            CurentThread = new Thread(() =>
            {
                TasksRunThread(inputData);
            });
            CurentThread.Name = "Tasks processing";
            CurentThread.Start();
        }
        /// <summary>
        /// Example: with serial numbers 10 and 11 and GetAddr then GetHours queued, it runs GetAddr
        /// and GetHours on meter 10 and raises OneDeviceCompletedEvent. It then repeats this on
        /// meter 11 and finally raises AllActionCompletedEvent once.
        /// </summary>
        public void TasksRunThread(WorkForm.FormDataType inputData)
        {
            LastNetworkAddress = 0xff;
            
            foreach (var ctk in CTK)
            {
                CTK15 = ctk;
                ComConfig();
                // Indexed, not enumerated: StopComunication empties the queue while a task runs,
                // and the remaining tasks are then skipped.
                for (int i = 0; i < TaskPull.Count; i++)
                {
                    CurentErrors = Errors.NO_ERROR;
                    Errors err = TaskPull[i](inputData);
                    if (err != Errors.NO_ERROR)
                    {
                        if (ErrorTransmitionEvent != null)
                            ErrorTransmitionEvent(ConvertErrors.ErrorsToString(err));
                        // ReadingStop skips only the remaining tasks of this meter, and the next
                        // meter still runs; any other error is reported and the next task runs.
                        if (err == Errors.ReadingStop) { break; }
                    }
                }
                if (OneDeviceCompletedEvent != null) OneDeviceCompletedEvent();
            }
            // The queue is emptied after the run, so tasks have to be added again before the next
            // TasksRun.
            TaskPull.Clear(); CurentTasksCount = 0;
            if (AllActionCompletedEvent != null) AllActionCompletedEvent();
        }
        public Errors GetArchives(WorkForm.FormDataType _data)
        {
            CTK15.Progres += new HeatMeterCL.ProgressBarEventHandler(progressbar_Dataget);
            CTK15.Progresnoll += new HeatMeterCL.ProgresBarNollEventHandler(progressbar_noll);
            CTK15.Progrescount += new HeatMeter.HeatMeterCL.ProgresBarNollEventHandler(progressbar_count);

            IsReadingNow = true;
            if (NewStatusEvent != null) NewStatusEvent("Archive data receiving");
            // The loop ends on success, on any error CheckResumeWork rejects, or when
            // StopComunication clears IsReadingNow; a general exception ends it with a status
            // message.
            while (IsReadingNow)
            {
                try
                {
                    // The archive is requested only when NewArchiveDataEvent has a subscriber,
                    // because the read is the event's argument; channel mask, archive type and
                    // time range come from the form data.
                    if (NewArchiveDataEvent != null)
                        NewArchiveDataEvent(CTK15.GetArchiveValues(_data.ChennelMask, _data.ArchiveType, _data.StartTime, _data.EndTime));
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Archive data received");
                    IsReadingNow = false;
                    break;
                }
                catch (ErrorException ex)
                {
                    IsReadingNow = CheckResumeWork(ex.ExError);
                    if (!IsReadingNow) CurentErrors = ex.ExError;
                }
                catch (Exception ex)
                {
                    IsReadingNow = false;
                    if (NewStatusEvent != null)
                        NewStatusEvent("Не удалось считать архив: " + ex.Message);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Не удалось считать архив: " + ex.Message);
                }
            }
            IsReadingNow = false;
            return CurentErrors;
        }
        /// <summary>
        /// Forwards to the meter currently held in CTK15.
        /// </summary>
        public int getprogres()
        {
            return CTK15.getprogres();
        }
        public Errors GetAddr(WorkForm.FormDataType _data)
        {
            IsReadingNow = true;
            if (NewStatusEvent != null)
                NewStatusEvent("Network address receiving");
            while (IsReadingNow)
            {
                uint NetAddr = 0;
                try
                {
                    // After reading, the meter object is re-addressed with the value it reported,
                    // so later tasks for this meter use that address.
                    NetAddr = CTK15.GetNetAddr();
                    CTK15.SetAddress(NetAddr);
                    // An address equal to the last accepted one throws DUPLICATE_ADDRESS, which
                    // CheckResumeWork retries. For example, the first meter is compared against
                    // 0xff, so a reading of 5 is accepted; if the next meter also reports 5, the
                    // read repeats until another value comes back or reading is stopped.
                    if (NetAddr != LastNetworkAddress)
                    {
                        LastNetworkAddress = NetAddr;
                        // The accepted address overwrites the last entry of SerialNumber,
                        // whichever meter is being read.
                        _data.SerialNumber[_data.SerialNumber.Count-1] = LastNetworkAddress;
                        if (NewAddrEvent != null)
                            NewAddrEvent(_data.SerialNumber[_data.SerialNumber.Count - 1]);
                        if (IntermediateActionCompletedEvent != null)
                            IntermediateActionCompletedEvent("Network address received");
                        IsReadingNow = false;
                    }
                    else
                    {
                        throw new ErrorException(Errors.DUPLICATE_ADDRESS);
                    }
                }
                catch (ErrorException ex)
                {
                    IsReadingNow = CheckResumeWork(ex.ExError);
                    if (!IsReadingNow) CurentErrors = ex.ExError;
                }
                catch (Exception ex)
                {
                    IsReadingNow = false;
                    if (NewStatusEvent != null)
                        NewStatusEvent("Не удалось считать адрес: " + ex.Message);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Не удалось считать адрес: " + ex.Message);
                }
            }
            IsReadingNow = false;

            return CurentErrors;
        }
        public Errors GetFirmVersion(WorkForm.FormDataType _data)
        {
            IsReadingNow = true;

            if (NewStatusEvent != null)
                NewStatusEvent("Firmware receiving");
            while (IsReadingNow)
            {
                try
                {
                    // The version is stored in the shared form data, where GetHours and
                    // GetHoursWhithErrors read it to choose a parameter, so GetFirmVersion has to
                    // be queued before them.
                    _data.FirmwareVersion = (uint)CTK15.ParamGetFromHeatMeter(ParamTypesList.FirmwareVersion);
                    if (NewFirmwareVersionEvent != null)
                        NewFirmwareVersionEvent(_data.FirmwareVersion);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Firmware received");
                    IsReadingNow = false;
                }
                catch (ErrorException ex)
                {
                    IsReadingNow = CheckResumeWork(ex.ExError);
                    if (!IsReadingNow) CurentErrors = ex.ExError;
                }
                catch (Exception ex)
                {
                    IsReadingNow = false;
                    if (NewStatusEvent != null)
                        NewStatusEvent("Не удалось считать версию прошивки: " + ex.Message);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Не удалось считать версию прошивки: " + ex.Message);
                }
            }
            IsReadingNow = false;

            return CurentErrors;
        }
        public Errors GetHours(WorkForm.FormDataType _data)
        {
            IsReadingNow = true;

            if (NewStatusEvent != null)
                NewStatusEvent("Total work hours receiving");
            while (IsReadingNow)
            {
                try
                {
                    // Versions below 5 use the Riazan parameter: version 4 reads
                    // TotalWorkHoursRiazan, and version 5 or higher reads TotalWorkHours.
                    if (_data.FirmwareVersion < 5)
                    {
                        _data.Hours = (uint)CTK15.ParamGetFromHeatMeter(ParamTypesList.TotalWorkHoursRiazan);
                    }
                    else
                    {
                        _data.Hours = (uint)CTK15.ParamGetFromHeatMeter(ParamTypesList.TotalWorkHours);
                    }
                    if (GetHoursEvent != null)
                    GetHoursEvent(_data.Hours);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Total work hours received");
                    IsReadingNow = false;
                }
                catch (ErrorException ex)
                {
                    IsReadingNow = CheckResumeWork(ex.ExError);
                    if (!IsReadingNow) CurentErrors = ex.ExError;
                }
                catch (Exception ex)
                {
                    IsReadingNow = false;
                    if (NewStatusEvent != null)
                        NewStatusEvent("Не удалось считать общее время наработки: " + ex.Message);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Не удалось считать общее время наработки: " + ex.Message);
                }
            }
            IsReadingNow = false;

            return CurentErrors;
        }
        public Errors GetHoursWhithErrors(WorkForm.FormDataType _data)
        {
            IsReadingNow = true;
            if (NewStatusEvent != null)
                NewStatusEvent("Error work hours receiving");
            while (IsReadingNow)
            {
                try
                {
                    // Same version split as GetHours: below 5 reads ErrorWorkHoursRiazan,
                    // otherwise ErrorWorkHours.
                    if (_data.FirmwareVersion < 5)
                    {
                        _data.HoursWhithErrors = (uint)CTK15.ParamGetFromHeatMeter(ParamTypesList.ErrorWorkHoursRiazan);
                    }
                    else
                    {
                        _data.HoursWhithErrors = (uint)CTK15.ParamGetFromHeatMeter(ParamTypesList.ErrorWorkHours);
                    }
                    if (GetErrorHoursEvent != null)
                        GetErrorHoursEvent(_data.HoursWhithErrors);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Error work hours received");
                    IsReadingNow = false;
                }
                catch (ErrorException ex)
                {
                    IsReadingNow = CheckResumeWork(ex.ExError);
                    if (!IsReadingNow) CurentErrors = ex.ExError;
                }
                catch (Exception ex)
                {
                    IsReadingNow = false;
                    if (NewStatusEvent != null)
                        NewStatusEvent("Не удалось считать время работы с ошибкой: " + ex.Message);
                    if (IntermediateActionCompletedEvent != null)
                        IntermediateActionCompletedEvent("Не удалось считать время работы с ошибкой: " + ex.Message);
                }
            }
            IsReadingNow = false;

            return CurentErrors;
        }
        /// <summary>
        /// True means the failed read is repeated; only PORT_CLOSE_UNKNOWN, PortNotFound and
        /// DUPLICATE_ADDRESS do so, and every other value, including ones not listed, ends the
        /// loop.
        /// </summary>
        private bool CheckResumeWork(HeatMeter.Errors _err)
        {
            switch (_err)
            {
                case Errors.NO_ERROR:                   return false;
                
                // OS Errors
                case Errors.GenericOsError:             return false;
                case Errors.MemoryOSError:              return false;
                case Errors.ParameterOSError:           return false;
                case Errors.ResourceOSError:            return false;
                case Errors.SurfaceOSError:             return false;
                case Errors.LabelOSError:               return false;
                // Port Errors
                case Errors.PortOpenFailed:             return false;
                case Errors.PORT_CLOSE_UNKNOWN:         return true;
                case Errors.PortNotFound:               return true;
                case Errors.ReadingStop:                return false;
                case Errors.TimeoutExceeded:            return false;
                // Heatmeter Errors
                case Errors.DataArrayTooBig:            return false;
                case Errors.DataArrayTooSmall:          return false;
                case Errors.EmptyArray:                 return false;
                case Errors.DataAlignmentError:         return false;
                case Errors.WrongArraySize:             return false;
                case Errors.WrongConversionType:        return false;
                case Errors.WrongControlBlockKind:      return false;                    
                // Link Errors
                case Errors.LinkControlBlockError:      return false;
                case Errors.PackageRepeatLiimitReached: return false;
                case Errors.DUPLICATE_ADDRESS:          return true;
                case Errors.UnknownPackageType:         return false;
                case Errors.CanceledByUser:             return false;

            }

            return false;

        }
    }
}
