/*
 * The main window: takes the serial numbers, channels, archive type and period, queues the checked
 * readings on MainAction in the order address, firmware and work hours, archive, and starts them.
 * MainAction's events come on its worker thread and are marshalled here with BeginInvoke: the
 * archive rows go into the table through MyTable, the rest into the status list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HeatMeter;

namespace ArchReader
{
    public partial class WorkForm : Form
    {
        /// <summary>
        /// What MainAction's tasks read and write; one object is shared by all tasks of a run.
        /// </summary>
        public class FormDataType
        {
            /// <summary>
            /// Start_button_Click refills this list from the text box, and the address handler
            /// writes it back into that box joined by spaces.
            /// </summary>
            public List<uint> SerialNumber = new List<uint>();
            /// <summary>
            /// Built by OR-ing the checked channels together; it stays at the enum's zero value
            /// when none is checked.
            /// </summary>
            public ArchivesCl.ChennelMask ChennelMask;
            public ArchivesCl.ArchiveTypes ArchiveType;
            public DateTime StartTime;
            public DateTime EndTime;
            public uint FirmwareVersion;
            public uint Hours;
            public uint HoursWhithErrors;
        }

        /// <summary>
        /// Lives as long as the form. Start queues reads on it with TaskAdd and runs them with
        /// TasksRun.
        /// </summary>
        private MainAction MainAction = new MainAction();
        private FormDataType Data = new FormDataType();
        /// <summary>
        /// Bound as the grid's DataSource, so each Add shows up at once. Because it is bound to a
        /// control, it is changed only inside InUI.
        /// </summary>
        private BindingList<MyTable> Rows = new BindingList<MyTable>();

        public WorkForm()
        {
            InitializeComponent();
            Storage.UpdatePortFromFile();
            // The list holds the enum values themselves, which lets Start_button_Click cast each
            // checked item straight back to ChennelMask.
            Channels_checkedListBox.Items.AddRange(Enum.GetValues(typeof(ArchivesCl.ChennelMask)).Cast<object>().ToArray());
            ArchiveType_comboBox.Items.AddRange(Enum.GetValues(typeof(ArchivesCl.ArchiveTypes)).Cast<object>().ToArray());
            // Selecting the first entry ensures SelectedItem is not null when Start_button_Click
            // unboxes it to ArchiveTypes.
            ArchiveType_comboBox.SelectedIndex = 0;
            End_dateTimePicker.Value = DateTime.Today;
            // The default period runs from yesterday at midnight to today at midnight.
            Start_dateTimePicker.Value = DateTime.Today.AddDays(-1);
            Table_dataGridView.DataSource = Rows;

            MainAction.NewArchiveDataEvent += keeper =>
            {
                // ToCells runs on the worker thread, before marshalling. From the first entry only
                // two cells are used; every later entry must have at least sixteen.
                var cells = keeper.ToCells();
                InUI(() =>
                {
                    Rows.Add(new MyTable(cells[0][0], cells[0][1]));
                    foreach (var c in cells.Skip(1))
                        Rows.Add(new MyTable(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11], c[12], c[13], c[14], c[15]));
                });
            };
            MainAction.Progresnoll += () => InUI(() => Progress_progressBar.Value = 0);
            // The value is read on the worker thread when the event fires, and that captured
            // number is what the UI later shows.
            MainAction.Progres += () => { int value = MainAction.getprogres(); InUI(() => Progress_progressBar.Value = value); };
            MainAction.Progrescount += () => InUI(() => Progress_progressBar.Value = Progress_progressBar.Maximum);
            MainAction.NewStatusEvent += Status;
            MainAction.IntermediateActionCompletedEvent += Status;
            MainAction.ErrorTransmitionEvent += text => Status("Ошибка: " + text);
            MainAction.AllActionCompletedEvent += () => Status("Готово");
            MainAction.NewAddrEvent += addr =>
            {
                Status("Сетевой адрес: " + addr);
                // The text box gets the current serial list, so the next Start parses those
                // numbers again.
                InUI(() => SerialNumber_textBox.Text = string.Join(" ", Data.SerialNumber));
            };
            MainAction.NewFirmwareVersionEvent += version => Status("Версия прошивки: " + version);
            MainAction.GetHoursEvent += hours => Status("Время наработки, ч: " + hours);
            MainAction.GetErrorHoursEvent += hours => Status("Время работы с ошибкой, ч: " + hours);
        }

        /// <summary>
        /// BeginInvoke queues the action on the UI thread and returns without waiting, so actions
        /// run in the order they were posted. It needs the form's window handle to exist already.
        /// </summary>
        private void InUI(Action action)
        {
            BeginInvoke(action);
        }

        private void Status(string text)
        {
            // Selecting the newly added item keeps the latest message in view.
            InUI(() => Status_listBox.SelectedIndex = Status_listBox.Items.Add(text));
        }

        private void Start_button_Click(object sender, EventArgs e)
        {
            // A new object for each run, so values from the previous run are not reused.
            Data = new FormDataType();
            // Splits on spaces, commas and semicolons and drops empty pieces, so "12, 34" gives 12
            // and 34. One token that is not an unsigned integer stops the whole click before any
            // task is queued.
            foreach (var number in SerialNumber_textBox.Text.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                uint serial;
                if (!uint.TryParse(number, out serial)) { Status("Неверный серийный номер: " + number); return; }
                Data.SerialNumber.Add(serial);
            }
            // with no number the address read finds it
            if (Data.SerialNumber.Count == 0) Data.SerialNumber.Add(0);
            foreach (ArchivesCl.ChennelMask channel in Channels_checkedListBox.CheckedItems)
                Data.ChennelMask |= channel;
            Data.ArchiveType = (ArchivesCl.ArchiveTypes)ArchiveType_comboBox.SelectedItem;
            Data.StartTime = Start_dateTimePicker.Value;
            Data.EndTime = End_dateTimePicker.Value;

            // Tasks run in the order they are queued here: address, then firmware version and
            // hours, then archive.
            if (Addr_checkBox.Checked) MainAction.TaskAdd(MainAction.GetAddr);
            if (Hours_checkBox.Checked)
            {
                MainAction.TaskAdd(MainAction.GetFirmVersion);
                MainAction.TaskAdd(MainAction.GetHours);
                MainAction.TaskAdd(MainAction.GetHoursWhithErrors);
            }
            if (Archive_checkBox.Checked) MainAction.TaskAdd(MainAction.GetArchives);
            MainAction.TasksRun(Data);
        }

        private void Stop_button_Click(object sender, EventArgs e)
        {
            MainAction.StopComunication();
        }

        private void Port_button_Click(object sender, EventArgs e)
        {
            // The port settings dialog is modal and is disposed when it closes.
            using (var form = new ComParSet())
                form.ShowDialog(this);
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            if (Save_saveFileDialog.ShowDialog(this) != DialogResult.OK) return;
            // The extension is compared case-insensitively, so ".TXT" also selects text. Any other
            // extension, or none, gives CSV.
            bool text = Path.GetExtension(Save_saveFileDialog.FileName).ToLower() == ".txt";
            // Writes one line per row, in the order the rows were added to the grid.
            File.WriteAllLines(Save_saveFileDialog.FileName, Rows.Select(row => text ? row.ToTXT() : row.ToCSV()));
        }

        private void WorkForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window calls the same stop as the Stop button.
            MainAction.StopComunication();
        }
    }
}
