/*
 * These tests cover the ArchReader layer. Storage keeps serial port settings in port.txt in the
 * program's base directory, and UpdatePortFromFile reloads them. MyTable turns cells from
 * ArchiveDataKeeper.ToCells into CSV and fixed-width text lines. The ComParSet dialog checks the
 * entered settings, then stores them and hides itself.
 */
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using ArchReader;
using Xunit;

namespace Tests
{
    public class ArchReaderTests
    {
        [Fact]
        public void StorageGivesBackWhatWasStored()
        {
            // Removing the file first makes the test start unconfigured, whatever an earlier test
            // left behind. File.Delete does not throw when the file is absent.
            System.IO.File.Delete(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "port.txt"));
            Storage.UpdatePortFromFile();
            Assert.False(Storage.IsConfigured);
            Assert.Null(Storage.GetPortConf());

            // Reloading the settings from the file before checking them shows that PortConfSet
            // writes all five settings to disk, not just to memory.
            Storage.PortConfSet(new SerialPort("/dev/ttyUSB7", 19200, Parity.Even, 7, StopBits.Two));
            Storage.UpdatePortFromFile();
            Assert.True(Storage.IsConfigured);
            var port = Storage.GetPortConf();
            Assert.Equal("/dev/ttyUSB7", port.PortName);
            Assert.Equal(19200, port.BaudRate);
            Assert.Equal(Parity.Even, port.Parity);
            Assert.Equal(7, port.DataBits);
            Assert.Equal(StopBits.Two, port.StopBits);
        }

        [Fact]
        public void TableRowsSaveAsCsvAndTextWithoutEmptyFields()
        {
            // Row 0 of the cells holds two header cells. Row 1 holds 16 cells: the time, then one
            // cell per channel, empty where the archive has no data.
            var cells = ArchiveTests.TwoChannels().ToCells();
            var head = new MyTable(cells[0][0], cells[0][1]);
            var c = cells[1];
            var row = new MyTable(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11], c[12], c[13], c[14], c[15]);
            // Each non-empty cell ends with a semicolon, and empty cells add nothing. Of row 1's
            // 16 cells, only the time, energy, error flags and resets are written.
            Assert.Equal("Серийный номер;12345678;", head.ToCSV());
            Assert.Equal(ArchiveTests.Start + ";" + 1.5f + ";0000000000000101;3;", row.ToCSV());
            // The time is right-aligned in a 30-character column and each later value in a
            // 22-character column.
            Assert.Equal(string.Format("{0,30}{1,22}{2,22}{3,22}", ArchiveTests.Start, 1.5f, "0000000000000101", "3"), row.ToTXT());
        }

        [Fact]
        public void PortDialogChecksTheSettingsByOpeningThePortAndSavesThem()
        {
            // as a first opening with no port on the system leaves it, with nothing stored
            ComParSet.PortForData = null;
            System.IO.File.Delete(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "port.txt"));
            // Show is needed so that Visible reports whether the OK button accepted the settings
            // and closed the dialog.
            using (var form = new ComParSet())
            {
                form.Show();
                var port = (ComboBox)form.Controls["Port_comboBox"];
                var baudRate = form.Controls["BaudRate_textBox"];
                var ok = (Button)form.Controls["Ok_button"];
                Assert.Equal("9600", baudRate.Text);
                Assert.Contains(Line.Port, port.Items.Cast<string>());
                port.Text = Line.Port;
                // "96O0" has the letter O in place of a zero, so it is not a number, and the
                // dialog must stay open.
                baudRate.Text = "96O0";
                ok.PerformClick();
                Assert.True(form.Visible);

                baudRate.Text = "19200";
                ok.PerformClick();
                Assert.False(form.Visible);
            }
            // Once the dialog has closed, the file holds the chosen port and baud rate.
            Storage.UpdatePortFromFile();
            var stored = Storage.GetPortConf();
            Assert.Equal(Line.Port, stored.PortName);
            Assert.Equal(19200, stored.BaudRate);
        }
    }
}
