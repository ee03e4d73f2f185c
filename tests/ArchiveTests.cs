/*
 * These tests cover the archive side of HeatMeter. Payload builds reply bytes the way the meter
 * sends them, and ArchiveDataKeeper merges replies into one row per time and exports rows as
 * cells, CSV and text. MultiRequest splits a period into per-channel requests, and the error-text
 * helpers are checked too. Parallel test runs are turned off for the assembly, because tests share
 * port.txt, the serial line and static events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeatMeter;
using HeatMeter.Archives;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ArchiveTests
    {
        /// <summary>
        /// The start falls on a whole hour, so hourly notes fall at Start plus whole hours.
        /// ArchReaderTests reuses it.
        /// </summary>
        internal static readonly DateTime Start = new DateTime(2026, 3, 1, 10, 0, 0);

        // Payload as the meter sends it: mask, start time, then one float a note.
        internal static byte[] Payload(ArchivesCl.ChennelMask mask, DateTime start, params byte[][] notes)
        {
            // The mask comes first as four bytes, in the byte order BitConverter uses on this
            // machine.
            var data = new List<byte>(BitConverter.GetBytes((uint)mask));
            // The year takes one byte as an offset from 2000, followed by month, day, hour, minute
            // and second, so the header is 10 bytes.
            data.AddRange(new[] { (byte)(start.Year - 2000), (byte)start.Month, (byte)start.Day, (byte)start.Hour, (byte)start.Minute, (byte)start.Second });
            // Each note is appended as given, four bytes for one float.
            foreach (var n in notes) data.AddRange(n);
            return data.ToArray();
        }

        internal static ArchiveDataKeeper TwoChannels()
        {
            // This serial number becomes the second cell of the header row and appears in the
            // export headers.
            var keeper = new ArchiveDataKeeper(12345678);
            // Two Energy notes give rows at Start and Start + 1 h.
            Assert.Equal(Errors.NO_ERROR, keeper.AddArchData(Payload(ArchivesCl.ChennelMask.Energy, Start,
                BitConverter.GetBytes(1.5f), BitConverter.GetBytes(2.25f)), ArchivesCl.ArchiveTypes.Hourly));
            // 3 resets in the high half, error flags 0b101 in the low half
            var flags = BitConverter.GetBytes((3u << 16) | 5u);
            // The flags word (3 << 16) | 5 = 0x00030005 is sent for both hours. It lands in the
            // same two rows, because rows are matched by time: resets = 3 and error flags = 5.
            Assert.Equal(Errors.NO_ERROR, keeper.AddArchData(Payload(ArchivesCl.ChennelMask.Resets_Errors, Start,
                flags, flags), ArchivesCl.ArchiveTypes.Hourly));
            return keeper;
        }

        [Fact]
        public void ReplyPayloadsOfTwoChannelsBecomeRows()
        {
            // Expected cells are a header row, then one row per hour with 16 cells. Energy is at
            // index 1, error flags at index 11 as 16 binary digits, resets at index 12, and
            // channels with no data are empty, as index 2 shows.
            var cells = TwoChannels().ToCells();
            Assert.Equal(new[] { "Серийный номер", "12345678" }, cells[0]);
            Assert.Equal(3, cells.Count);
            Assert.Equal(16, cells[1].Length);
            Assert.Equal(Start.ToString(), cells[1][0]);
            Assert.Equal(1.5f.ToString(), cells[1][1]);
            Assert.Equal(Start.AddHours(1).ToString(), cells[2][0]);
            Assert.Equal(2.25f.ToString(), cells[2][1]);
            Assert.Equal("0000000000000101", cells[1][11]);
            Assert.Equal("3", cells[1][12]);
            Assert.Equal("", cells[1][2]);
        }

        [Fact]
        public void CsvAndTextCarryTheValues()
        {
            var keeper = TwoChannels();
            // The CSV column header names only the channels that have data. Error flags are
            // written in decimal here (5), while the text form shows them in binary ("101 | 3").
            var csv = keeper.ToCSV().ToString();
            Assert.Contains("Теплосчетчик серийный номер:;12345678", csv);
            Assert.Contains("Время;Энергия;Ошибки;Сбросы;", csv);
            Assert.Contains(Start.AddHours(1) + ";" + 2.25f + ";5;3;", csv);
            var text = keeper.ToText().ToString();
            Assert.Contains("Энергия", text);
            Assert.Contains(2.25f.ToString(), text);
            Assert.Contains("101 | 3", text);
            // The 213 exports are checked only for their serial number header.
            Assert.Contains("Теплосчетчик серийный номер:12345678", keeper.ToCSV213().ToString());
            Assert.Contains("Теплосчетчик серийный номер:12345678", keeper.ToText213().ToString());

            // a note with no error flags beside ones with them
            Assert.Equal(Errors.NO_ERROR, keeper.AddArchData(Payload(ArchivesCl.ChennelMask.Energy, Start.AddHours(2),
                BitConverter.GetBytes(4.5f)), ArchivesCl.ArchiveTypes.Hourly));
            // A third hour with energy but no flags is added next to hours that have flags, and it
            // still appears in the text.
            Assert.Contains(4.5f.ToString(), keeper.ToText().ToString());

            // reverse volume alone
            var reverse = new ArchiveDataKeeper(12345678);
            // With only reverse volume present, its value takes the first column after the time.
            reverse.AddArchData(Payload(ArchivesCl.ChennelMask.ReverseVolume, Start, BitConverter.GetBytes(6.5f)), ArchivesCl.ArchiveTypes.Hourly);
            Assert.Contains(Start + ";" + 6.5f + ";", reverse.ToCSV().ToString());
        }

        [Fact]
        public void PayloadOfWrongLengthIsRefused()
        {
            var keeper = new ArchiveDataKeeper();
            // The Energy payload is 10 header bytes + 4 + 1, so the notes are not whole four-byte
            // floats. The reply is refused with ARCHIVE_UNKNOWN and nothing is kept.
            var bad = Payload(ArchivesCl.ChennelMask.Energy, Start, BitConverter.GetBytes(1f), new byte[] { 1 });
            Assert.Equal(Errors.ARCHIVE_UNKNOWN, keeper.AddArchData(bad, ArchivesCl.ArchiveTypes.Hourly));
            Assert.Empty(keeper.GetAll());
        }

        [Fact]
        public void LongHourlyPeriodIsSplitIntoRequestsOf24Notes()
        {
            // Start to Start + 29 h covers 30 hourly notes.
            var end = Start.AddHours(29);
            var mask = (uint)(ArchivesCl.ChennelMask.Energy | ArchivesCl.ChennelMask.WaterVolume);
            // Splitting goes by channel and then by blocks of 24 notes: 2 channels × 2 blocks = 4
            // requests. All blocks of one channel come before the next channel's, Energy first.
            var requests = new MultiRequest(ArchivesCl.ArchiveTypes.Hourly, mask, Start, end).SeparateForSingle();
            Assert.Equal(4, requests.Count);
            foreach (var pair in new[] { requests.Take(2), requests.Skip(2) })
            {
                var r = pair.ToList();
                Assert.Equal(Start, r[0].StartTime);
                // A full block spans 24 notes, Start through Start + 23 h. The next block starts
                // at Start + 24 h and ends at the given end, which makes 6 notes.
                Assert.Equal(Start.AddHours(23), r[0].EndTime);
                Assert.Equal(Start.AddHours(24), r[1].StartTime);
                Assert.Equal(end, r[1].EndTime);
            }
            Assert.Equal(ArchivesCl.ChennelMask.Energy, requests[0].MaskChannel);
            Assert.Equal(ArchivesCl.ChennelMask.WaterVolume, requests[3].MaskChannel);

            // an end earlier in the start's own hour
            var single = new MultiRequest(ArchivesCl.ArchiveTypes.Hourly, (uint)ArchivesCl.ChennelMask.Energy,
                Start.AddMinutes(30), Start.AddMinutes(10)).SeparateForSingle();
            // An end 20 minutes before the start, in the same hour, is not refused. It gives one
            // request that keeps that end.
            Assert.Equal(Start.AddMinutes(10), single.Single().EndTime);
        }

        [Fact]
        public void EndBeforeStartIsRefused()
        {
            // An end two hours before the start makes the constructor throw.
            var ex = Assert.Throws<ErrorException>(() => new MultiRequest(ArchivesCl.ArchiveTypes.Hourly,
                (uint)ArchivesCl.ChennelMask.Energy, Start, Start.AddHours(-2)));
            Assert.Equal(Errors.ARCHIVE_NEGATIVE_DELTA_TIME, ex.ExError);
        }

        [Fact]
        public void ErrorTexts()
        {
            Assert.Equal("No bytes to read from port", ConvertErrors.ErrorsToString(Errors.PORT_NO_BYTES_TO_READ));
            Assert.Equal("Нет ответа от прибора", ConvertErrors.ErrorsToStringRus(Errors.PORT_NO_BYTES_TO_READ));
            // Each device error flag becomes its own line ending in '\n', in the order shown, and
            // zero gives "No errors\n".
            Assert.Equal("Low battery\nDevice EEPROM error\n",
                Protocol.ErrorToString((uint)(Protocol.DeviceError.ERROR_LOW_BAT | Protocol.DeviceError.ERROR_EEPROM)));
            Assert.Equal("No errors\n", Protocol.ErrorToString(0));
        }
    }
}
