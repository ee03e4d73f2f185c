/*
 * These tests call HeatMeterCL directly against the meters on Line.Port. Meter opens the line and
 * sets the meter's address before each call. They cover an archive read over more than a day,
 * reading and writing parameters, the clock, current values and the network address. They also
 * check the errors for a missing parameter and for a serial number no meter answers.
 */
using System;
using System.Linq;
using HeatMeter;
using Xunit;

namespace Tests
{
    public class MeterTests
    {
        static HeatMeterCL Meter(uint serial)
        {
            var meter = new HeatMeterCL();
            meter.SetComPort(Line.Open());
            meter.SetAddress(serial);
            return meter;
        }

        [Fact]
        public void ReadsAnArchiveOfTwoChannelsOverMoreThanADay()
        {
            var start = new DateTime(2026, 2, 27, 6, 0, 0);
            // A span of 29 hours gives 30 hourly rows in time order, one request block per channel
            // per 24 notes. Values follow 600 + day + hour / 100 for energy: the 27th at 06:00
            // gives 627.06, and water volume is 100 more.
            var keeper = Meter(Line.First).GetArchiveValues(ArchivesCl.ChennelMask.Energy | ArchivesCl.ChennelMask.WaterVolume,
                ArchivesCl.ArchiveTypes.Hourly, start, start.AddHours(29));
            var rows = keeper.GetAll();
            Assert.Equal(30, rows.Count);
            for (int i = 0; i < 30; i++)
            {
                var t = start.AddHours(i);
                Assert.Equal(t, rows[i].TimeDate);
                Assert.Equal(600 + t.Day + t.Hour / 100f, rows[i].Energy);
                Assert.Equal(700 + t.Day + t.Hour / 100f, rows[i].Water);
            }
            // The keeper takes the meter's serial number.
            Assert.Equal(Line.First, keeper.SerialNumber);
        }

        [Fact]
        public void ReadsTheNetworkAddress()
        {
            // Address 0 is used for the read, and the answer is the first meter's serial number.
            Assert.Equal(Line.First, Meter(0).GetNetAddr());
        }

        [Fact]
        public void ReadsAnIntegerParameter()
        {
            // ParamGetFromHeatMeter returns an object that is cast to the parameter's type, uint
            // here and float for Coefficitent below.
            Assert.Equal(4u, (uint)Meter(Line.Riazan).ParamGetFromHeatMeter(ParamTypesList.FirmwareVersion));
        }

        [Fact]
        public void WritesParametersAndReadsThemBack()
        {
            var meter = Meter(Line.Riazan);
            meter.ParamSendToHeatMeter(ParamTypesList.Coefficitent, 2.5f);
            meter.ParamSendToHeatMeter(ParamTypesList.TimeZone, 7u);
            Assert.Equal(2.5f, (float)meter.ParamGetFromHeatMeter(ParamTypesList.Coefficitent));
            Assert.Equal(7u, (uint)meter.ParamGetFromHeatMeter(ParamTypesList.TimeZone));
        }

        [Fact]
        public void WritesTheTimeAndReadsIt()
        {
            var meter = Meter(Line.Second);
            var time = new DateTime(2025, 7, 14, 9, 30, 0);
            meter.SendTimeToDevice(time);
            var read = meter.GetTime();
            // The meter's clock keeps running after the write, so the read is allowed to be up to
            // 5 s later.
            Assert.InRange(read, time, time.AddSeconds(5));
        }

        [Fact]
        public void ReadsCurrentValuesResetsAndErrorFlags()
        {
            var meter = Meter(Line.First);
            var values = meter.GetValues((uint)(ValuesCL.ValuesChannelMask.ResistanceIn | ValuesCL.ValuesChannelMask.TemperatureIn | ValuesCL.ValuesChannelMask.Power));
            // Values come back one per requested channel in rising bit order: ResistanceIn is bit
            // 0, TemperatureIn bit 2 and Power bit 5.
            Assert.Equal(new uint[] { 1, 1 << 2, 1 << 5 }, values.Select(v => v.MaskChannel));
            Assert.Equal(new[] { 0f, 3f, 7.5f }, values.Select(v => v.Value));
            Assert.Equal(3, meter.GetReserNumberValue());
            Assert.Equal(1, meter.GetErrorsFlagvalue());
        }

        [Fact]
        public void WritesAValue()
        {
            var meter = Meter(Line.Second);
            meter.SendValuesToDevice(ValuesCL.ValuesChannelMask.PulseInput1, 42.5f);
            Assert.Equal(42.5f, meter.GetValues((uint)ValuesCL.ValuesChannelMask.PulseInput1).Single().Value);

            // a channel other than the one last set for reading
            var values = new ValuesCL();
            values.SetMask(ValuesCL.ValuesChannelMask.Power);
            values.SendToDevice(Line.Second, Line.Open(), ValuesCL.ValuesChannelMask.PulseInput2, 7f);
            Assert.Equal(7f, meter.GetValues((uint)ValuesCL.ValuesChannelMask.PulseInput2).Single().Value);
        }

        [Fact]
        public void WritesTheNetworkAddress()
        {
            var meter = Meter(Line.Second);
            // The address change is undone in finally, so later tests still find the second meter
            // at its usual serial number.
            meter.SendNetAddrToDevice(55550001);
            try
            {
                meter.SetAddress(55550001);
                // Reading firmware version 5 at the new address shows that the meter now answers
                // there.
                Assert.Equal(5u, (uint)meter.ParamGetFromHeatMeter(ParamTypesList.FirmwareVersion));
            }
            finally { meter.SendNetAddrToDevice(Line.Second); }
        }

        [Fact]
        public void AParameterTheMeterLacksIsReported()
        {
            // The first meter does not have Qp and answers with DEVICE_ANSWER_PARAM_ABSENT.
            var ex = Assert.Throws<ErrorException>(() => Meter(Line.First).ParamGetFromHeatMeter(ParamTypesList.Qp));
            Assert.Equal(Errors.DEVICE_ANSWER_PARAM_ABSENT, ex.ExError);
        }

        [Fact]
        public void ASerialNoMeterAnswersGivesNoBytes()
        {
            // No meter answers 11111111, so the read finds no bytes on the port.
            var ex = Assert.Throws<ErrorException>(() => Meter(11111111).GetTime());
            Assert.Equal(Errors.PORT_NO_BYTES_TO_READ, ex.ExError);
        }
    }
}
