/*
 * These tests run MainAction's task queue the way WorkForm does, against the meters on Line.Port.
 * The constructor stores port settings and routes every MainAction event into a Status log, a
 * Progress list and the Done signal. Run queues tasks, starts them with a FormDataType and waits
 * for AllActionCompletedEvent. The tests cover archive reads of two meters, the address read,
 * firmware-dependent parameters, stopping and restarting, a failure on one meter, a repeated
 * address read and missing port settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ArchReader;
using HeatMeter;
using Xunit;

namespace Tests
{
    // MainAction as WorkForm joins it: FormDataType, TaskAdd, TasksRun and its events.
    public class MainActionTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own MainAction, log
        /// and signal. DebugGlobal's event is static and is shared.
        /// </summary>
        readonly MainAction Action = new MainAction();
        readonly List<string> Status = new List<string>();
        readonly ManualResetEvent Done = new ManualResetEvent(false);
        readonly List<int> Progress = new List<int>();

        public MainActionTests()
        {
            // MainAction opens the port from Storage, so the settings are written before any test
            // runs. WithNoPortSettingsTheRunReportsIt removes them again.
            Storage.PortConfSet(Line.Open());
            Action.NewStatusEvent += Log;
            Action.IntermediateActionCompletedEvent += Log;
            Action.ErrorTransmitionEvent += Log;
            Action.NewAddrEvent += a => Log("address " + a);
            Action.NewFirmwareVersionEvent += v => Log("firmware " + v);
            Action.GetHoursEvent += h => Log("hours " + h);
            Action.GetErrorHoursEvent += h => Log("error hours " + h);
            Action.NewArchiveDataEvent += keeper => Log(string.Join("|", keeper.ToCells().Select(c => string.Join(";", c))));
            Action.Progresnoll += () => Progress.Add(0);
            // Progres records MainAction's current progress value, while Progresnoll and
            // Progrescount record fixed values of 0 and 100, so the list shows which event fired.
            Action.Progres += () => Progress.Add(Action.getprogres());
            Action.Progrescount += () => Progress.Add(100);
            Action.AllActionCompletedEvent += () => Done.Set();
        }

        /// <summary>
        /// Events arrive from the read's thread while the test thread may be reading the list, so
        /// every access takes the lock.
        /// </summary>
        void Log(string text) { lock (Status) Status.Add(text); }

        WorkForm.FormDataType Run(params Func<WorkForm.FormDataType, Errors>[] tasks)
        {
            // The default data holds one serial number of 0, which the address read uses and then
            // replaces with the address it gets.
            return Run(new WorkForm.FormDataType { SerialNumber = { 0 } }, tasks);
        }

        WorkForm.FormDataType Run(WorkForm.FormDataType data, params Func<WorkForm.FormDataType, Errors>[] tasks)
        {
            // Resetting before queueing stops a completion left from an earlier run from
            // satisfying this wait.
            Done.Reset();
            foreach (var task in tasks) Action.TaskAdd(task);
            Action.TasksRun(data);
            // On timeout, the failure message carries the whole status log.
            Assert.True(Done.WaitOne(TimeSpan.FromSeconds(60)), string.Join("\n", Status));
            return data;
        }

        [Fact]
        public void ReadsTheArchiveOfTwoMeters()
        {
            var start = new DateTime(2026, 1, 30, 12, 0, 0);
            var data = new WorkForm.FormDataType
            {
                SerialNumber = { Line.First, Line.Second },
                ChennelMask = ArchivesCl.ChennelMask.Energy | ArchivesCl.ChennelMask.WaterVolume,
                ArchiveType = ArchivesCl.ArchiveTypes.Hourly,
                StartTime = start,
                EndTime = start.AddHours(29),
            };
            // Two channels over 30 hours give 4 requests per meter, and each meter gets one
            // "Archive data received".
            Run(data, Action.GetArchives);
            Assert.Equal(2, Status.Count(s => s == "Archive data received"));
            // Per meter, progress goes 25, 50, 75, 100 with one step per request, then
            // Progrescount adds 100. No 0 appears, so Progresnoll does not fire in this run.
            Assert.Equal(new[] { 25, 50, 75, 100, 100, 25, 50, 75, 100, 100 }, Progress);
            var tables = Status.Where(s => s.StartsWith("Серийный номер")).ToList();
            Assert.Equal(2, tables.Count);
            // Values follow 600 + day + hour / 100 for energy and 700 + … for water volume. For
            // example, day 30 at 12:00 gives 630.12 and 730.12.
            Assert.StartsWith("Серийный номер;" + Line.First + "|" + start + ";" + (630 + 0.12f) + ";" + (730 + 0.12f) + ";", tables[0]);
            Assert.StartsWith("Серийный номер;" + Line.Second + "|", tables[1]);
            // The header plus 30 hourly rows, joined by '|', gives 31 parts.
            Assert.Equal(31, tables[1].Split('|').Length);
        }

        [Fact]
        public void ReadsTheNetworkAddressIntoAnEmptySerialField()
        {
            var data = Run(Action.GetAddr);
            Assert.Equal(new[] { Line.First }, data.SerialNumber);
            Assert.Contains("address " + Line.First, Status);
            Assert.Contains("Network address received", Status);
        }

        [Theory]
        [InlineData(Line.Riazan, 4u, 111u, 11u)]
        [InlineData(Line.First, 5u, 222u, 22u)]
        public void ReadsFirmwareAndWorkHoursByTheFirmwaresParameters(uint serial, uint firmware, uint hours, uint errorHours)
        {
            var meter = new HeatMeterCL();
            meter.SetComPort(Line.Open());
            meter.SetAddress(serial);
            // Both the firmware-4 and firmware-5 hour parameters are written, with different
            // values. The hours reported then show which pair MainAction picked for each firmware:
            // Riazan gives 111/11 and First gives 222/22.
            meter.ParamSendToHeatMeter(ParamTypesList.TotalWorkHoursRiazan, 111u);
            meter.ParamSendToHeatMeter(ParamTypesList.ErrorWorkHoursRiazan, 11u);
            meter.ParamSendToHeatMeter(ParamTypesList.TotalWorkHours, 222u);
            meter.ParamSendToHeatMeter(ParamTypesList.ErrorWorkHours, 22u);

            var data = Run(new WorkForm.FormDataType { SerialNumber = { serial } },
                Action.GetFirmVersion, Action.GetHours, Action.GetHoursWhithErrors);
            // Only the value logs end in a digit, so this picks them out in the order the tasks
            // ran.
            Assert.Equal(new[] { "firmware " + firmware, "hours " + hours, "error hours " + errorHours },
                Status.Where(s => char.IsDigit(s.Last())));
            Assert.Contains("Total work hours receiving", Status);
            Assert.Contains("Error work hours receiving", Status);
            Assert.Equal(hours, data.Hours);
            Assert.Equal(errorHours, data.HoursWhithErrors);
        }

        [Fact]
        public void StopEndsAnArchiveReadAndTheNextReadWorks()
        {
            // Forty days of hourly notes need many requests, so the read is still running when it
            // is stopped.
            var data = HourlyEnergyOfFirstMeter(TimeSpan.FromDays(40));
            Action.TaskAdd(Action.GetArchives);
            Action.TasksRun(data);
            WaitForRequests(5);
            Action.StopComunication();
            Thread.Sleep(500);
            // Within 500 ms of the stop, reading has ended, no request goes out in the next half
            // second and no archive is delivered.
            Assert.False(Action.IsReadingNow);
            Assert.Equal(0, WaitForRequests(0));
            Assert.DoesNotContain("Archive data received", Status);

            // The same MainAction must still run a new task after the stop.
            Run(Action.GetAddr);
            Assert.Contains("Network address received", Status);
        }

        [Fact]
        public void AFailedReadIsReportedForThatMeterAlone()
        {
            // No meter answers 11111111. Its failure is logged once as PORT_NO_BYTES_TO_READ, and
            // the second meter is still read.
            Run(new WorkForm.FormDataType { SerialNumber = { 11111111, Line.First } }, Action.GetFirmVersion);
            Assert.Equal(1, Status.Count(s => s == ConvertErrors.ErrorsToString(Errors.PORT_NO_BYTES_TO_READ)));
            Assert.Contains("firmware 5", Status);
        }

        [Fact]
        public void StartDuringAnArchiveReadEndsItAndTheNextReadWorks()
        {
            // Twenty-three hours give 24 notes, so one request.
            var data = HourlyEnergyOfFirstMeter(TimeSpan.FromHours(23));
            // The read's thread is held in its last step until Start stops it, so that it goes on
            // over CTK at once, as a read does when a stop lands just as it ends.
            var held = new ManualResetEvent(false);
            // Only the first archive delivery is held; later ones see held already set and return.
            // The Status handler was subscribed earlier in the constructor, so the first table is
            // logged before this handler blocks.
            Action.NewArchiveDataEvent += keeper => { if (held.WaitOne(0)) return; held.Set(); SpinWait.SpinUntil(() => !Action.IsReadingNow, 10000); };
            int completed = 0;
            Action.AllActionCompletedEvent += () => Interlocked.Increment(ref completed);
            Action.TaskAdd(Action.GetArchives);
            Action.TasksRun(data);
            Assert.True(held.WaitOne(TimeSpan.FromSeconds(60)));
            // Run calls TasksRun while the first run is held, and the test expects that call to
            // stop the held read.
            Run(data, Action.GetArchives);
            // Both runs must raise AllActionCompletedEvent: the held one after being stopped, and
            // the new one.
            SpinWait.SpinUntil(() => completed == 2, 60000);
            // The stopped run ends too: an exception on its thread would end the program, while
            // the test host only drops that thread.
            Assert.Equal(2, completed);
            Assert.Equal(2, Status.Count(s => s.StartsWith("Серийный номер")));

            Run(Action.GetAddr);
            Assert.Contains("Network address received", Status);
        }

        [Fact]
        public void TwoMetersReportingOneAddressRepeatTheReadUntilStopped()
        {
            Action.TaskAdd(Action.GetAddr);
            Action.TasksRun(new WorkForm.FormDataType { SerialNumber = { Line.First, Line.Second } });
            // Both meters are asked for the address. After 5 requests, reading still goes on, with
            // one "Network address received" logged, until StopComunication ends it.
            WaitForRequests(5);
            Assert.True(Action.IsReadingNow);
            Assert.Equal(1, Status.Count(s => s == "Network address received"));
            Action.StopComunication();
            Thread.Sleep(500);
            Assert.Equal(0, WaitForRequests(0));
        }

        [Fact]
        public void WithNoPortSettingsTheRunReportsIt()
        {
            // The file the constructor wrote is removed and reloaded, so Storage has no settings
            // when the run starts.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "port.txt"));
            Storage.UpdatePortFromFile();
            Run(Action.GetAddr);
            Assert.Contains(ConvertErrors.ErrorsToString(Errors.PortOpenFailed), Status);
            // and the address read that then fails on that port reports its own error
            Assert.Contains(ConvertErrors.ErrorsToString(Errors.PORT_INVALID_CONDITION), Status);
        }

        // The first meter's hourly energy archive from 2026-01-01 over the given period.
        static WorkForm.FormDataType HourlyEnergyOfFirstMeter(TimeSpan period)
        {
            var start = new DateTime(2026, 1, 1);
            return new WorkForm.FormDataType
            {
                SerialNumber = { Line.First },
                ChennelMask = ArchivesCl.ChennelMask.Energy,
                ArchiveType = ArchivesCl.ArchiveTypes.Hourly,
                StartTime = start,
                EndTime = start + period,
            };
        }

        // Counts the requests sent on the line in the next half second, waiting for at least the given number.
        static int WaitForRequests(int least)
        {
            // The counter subscribes to the static DebugGlobal event and counts only the request
            // label. It always waits 500 ms, then polls every 50 ms until least is reached or 10 s
            // from the start have passed, and unsubscribes before returning the count. With least
            // = 0 it returns the requests seen in that half second.
            int count = 0;
            Action<string> counter = text => { if (text == "Запрос на счетчик:") Interlocked.Increment(ref count); };
            DebugGlobal.NewDebugDataEvent += counter;
            var until = DateTime.Now.AddSeconds(10);
            Thread.Sleep(500);
            while (count < least && DateTime.Now < until) Thread.Sleep(50);
            DebugGlobal.NewDebugDataEvent -= counter;
            return count;
        }
    }
}
