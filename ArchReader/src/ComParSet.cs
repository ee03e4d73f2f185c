/*
 * Lets the user pick a serial port and its settings, checks them by opening and closing the port,
 * and saves them to Storage. On load the form fills its port list from the system and takes the
 * saved settings from Storage, or builds 9600-baud 8N1 defaults on the first port, then shows them
 * through form_update. Ok runs form_read, which writes each control onto the shared PortForData
 * and test-opens the port; only a zero result saves and closes.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Media;

namespace ArchReader
{
    public partial class ComParSet : Form
    {
        /// <summary>
        /// Static, so every instance of this form shares one port object; Load replaces it with the
        /// stored port, or sets it to null when no port exists, and Ok passes it to Storage.
        /// </summary>
        public static SerialPort PortForData = new SerialPort();

        #region Конструктор,Деструктор формы
        public ComParSet()
        {
            InitializeComponent();
        }
        #endregion

        private void ComParSet_Load(object sender, EventArgs e)
        {
            Port_comboBox.Items.Clear();
            // Storage is refreshed from its file before IsConfigured is checked below, so the
            // saved settings decide what the form shows.
            Storage.UpdatePortFromFile();

            string[] ArrayComPortsNames = SerialPort.GetPortNames();  //получение всех доступных COM портов
            if (ArrayComPortsNames.Length != 0)
            {
                Array.Sort(ArrayComPortsNames);
                Port_comboBox.Items.AddRange(ArrayComPortsNames);
            }
            else Port_comboBox.Items.Add("NONE");
            // Index 0 is the lowest-sorted port name, or the "NONE" placeholder when the system
            // reports no ports.
            Port_comboBox.SelectedIndex = 0;

            if (Storage.IsConfigured) { PortForData = Storage.GetPortConf(); }
            // если хранилище не настроенно или первый запуск то создать новый порт и настроить его по умолчанию;
            else
            {
                // With no ports PortForData becomes null, so form_update shows "NONE" everywhere
                // and form_read fails at its first assignment; a later Load with a port makes a
                // new one.
                if (SerialPort.GetPortNames().Length != 0)
                {
                    if (PortForData == null) PortForData = new SerialPort();
                    PortForData.PortName = ArrayComPortsNames[0];
                    PortForData.BaudRate = 9600;
                    PortForData.StopBits = StopBits.One;
                    PortForData.Parity = Parity.None;
                    PortForData.DataBits = 8;
                }
                else { PortForData = null; }
            }

            form_update();

        }

        /// <summary>
        /// Rebuilds the list on every drop-down so ports plugged in after Load appear; unlike Load
        /// it adds no "NONE" entry, so the list is empty when no port exists.
        /// </summary>
        private void Port_comboBox_DropDown(object sender, EventArgs e)
        {
            Port_comboBox.Items.Clear();
            string[] ArrayComPortsNames = SerialPort.GetPortNames();  //получение всех доступных COM портов с нормальной сортировкой
            Array.Sort(ArrayComPortsNames);
            Port_comboBox.Items.AddRange(ArrayComPortsNames);
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Ok_button_Click(object sender, EventArgs e)
        {

            // Any nonzero result keeps the form open and only plays a sound, including 2, which
            // means the test port could not be closed.
            if (form_read() == 0)
            {
                Storage.PortConfSet(PortForData);
                Close();
            }
            else SystemSounds.Asterisk.Play();
        }


        /// <summary>
        /// Read all params, set them to port and check the port by opening it;
        /// </summary>
        /// <returns> Byte: 0 - all OK |
        /// 1 - error on cast or on opening port|
        /// 2 - error on closing port</returns> 
        private byte form_read()
        {
            try
            {
                // A null PortForData throws here and is caught, giving 1 before any other control
                // is read.
                PortForData.PortName = Port_comboBox.Text;
            }
            catch (Exception)
            {
                return 1;
            }
            try
            {
                // Non-numeric or empty text makes Convert.ToInt32 throw, so for example "96O0"
                // gives 1.
                PortForData.BaudRate = Convert.ToInt32(BaudRate_textBox.Text);
            }
            catch (Exception)
            {
                return 1;
            }
            // The labels match StopBits enum names, which form_update writes with ToString, so
            // values shown by form_update read back unchanged; any other text, such as "NONE",
            // gives 1.
            switch (StopBits_comboBox.Text)
            {
                case "None":
                    PortForData.StopBits = StopBits.None;
                    break;
                case "One":
                    PortForData.StopBits = StopBits.One;
                    break;
                case "OnePointFive":
                    PortForData.StopBits = StopBits.OnePointFive;
                    break;
                case "Two":
                    PortForData.StopBits = StopBits.Two;
                    break;
                default:
                    return 1;
            }
            switch (Parity_comboBox.Text)
            {
                case "None":
                    PortForData.Parity = Parity.None;
                    break;
                case "Even":
                    PortForData.Parity = Parity.Even;
                    break;
                case "Mark":
                    PortForData.Parity = Parity.Mark;
                    break;
                case "Odd":
                    PortForData.Parity = Parity.Odd;
                    break;
                case "Space":
                    PortForData.Parity = Parity.Space;
                    break;
                default:
                    return 1;
            }
            try
            {
                PortForData.DataBits = Convert.ToInt32(DataBits_textBox.Text);
            }
            catch (Exception)
            {
                return 1;
            }
            // Opening and at once closing the port checks that it exists and is free with these
            // settings; settings assigned above stay on PortForData even if a later step fails.
            try
            {
                PortForData.Open();
            }
            catch (Exception)
            {
                return 1;
            }
            try
            {
                PortForData.Close();
            }
            catch (Exception)
            {
                return 2;
            }

            return 0;
        }
        /// <summary>
        /// Update All TextBox with value of current open port
        /// </summary>
        private void form_update()
        {
            // Enum ToString gives the exact names form_read's switches expect, e.g. StopBits.One
            // shows as "One".
            if (PortForData != null)
            {
                Port_comboBox.Text = PortForData.PortName;
                BaudRate_textBox.Text = PortForData.BaudRate.ToString();
                StopBits_comboBox.Text = PortForData.StopBits.ToString();
                Parity_comboBox.Text = PortForData.Parity.ToString();
                DataBits_textBox.Text = PortForData.DataBits.ToString();
            }
            else
            {
                Port_comboBox.Text = "NONE";
                BaudRate_textBox.Text = "NONE";
                StopBits_comboBox.Text = "NONE";
                Parity_comboBox.Text = "NONE";
                DataBits_textBox.Text = "NONE";
            }
        }
    }
}
