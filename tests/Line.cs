using System.IO.Ports;

namespace Tests
{
    // The serial line and the meters that check.sh starts the stand-in with.
    static class Line
    {
        public const string Port = "/dev/ttyUSB90";
        public const uint First = 12345678;     // firmware 5, answers the address request
        public const uint Riazan = 4000;        // firmware 4
        public const uint Second = 87654321;    // firmware 5

        public static SerialPort Open() => new SerialPort(Port, 9600, Parity.None, 8, StopBits.One);
    }
}
