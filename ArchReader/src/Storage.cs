/*
 * Keeps the serial port settings in one plain text file beside the program: the port's name, baud
 * rate, stop bits, parity and data bits, a line each. PortConfSet writes the file; UpdatePortFromFile
 * reads it where it exists, and GetPortConf makes a new port from what is stored, or null while
 * nothing is.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace ArchReader
{
    static class Storage
    {
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "port.txt");
        private static string[] PortSettings = null;

        public static bool IsConfigured { get { return PortSettings != null; } }

        public static void UpdatePortFromFile()
        {
            PortSettings = File.Exists(FilePath) ? File.ReadAllLines(FilePath) : null;
        }

        public static SerialPort GetPortConf()
        {
            if (PortSettings == null) return null;
            return new SerialPort(PortSettings[0], Convert.ToInt32(PortSettings[1]),
                (Parity)Enum.Parse(typeof(Parity), PortSettings[3]), Convert.ToInt32(PortSettings[4]),
                (StopBits)Enum.Parse(typeof(StopBits), PortSettings[2]));
        }

        public static void PortConfSet(SerialPort port)
        {
            PortSettings = new[] { port.PortName, port.BaudRate.ToString(), port.StopBits.ToString(),
                port.Parity.ToString(), port.DataBits.ToString() };
            File.WriteAllLines(FilePath, PortSettings);
        }
    }
}
