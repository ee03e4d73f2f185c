// Reads a heat meter through HeatMeterCL: Example.exe PORT SERIAL
// prints its network address, time, firmware version and yesterday's hourly archive of energy and water volume.
using System;
using System.IO.Ports;
using HeatMeter;

class Example
{
    static void Main(string[] args)
    {
        using (var meter = new HeatMeterCL())
        {
            meter.SetComPort(new SerialPort(args[0], 9600, Parity.None, 8, StopBits.One));
            meter.SetAddress(uint.Parse(args[1]));
            Console.WriteLine("Network address: " + meter.GetNetAddr());
            DateTime time = meter.GetTime();
            Console.WriteLine("Time: " + time);
            Console.WriteLine("Firmware version: " + (uint)meter.ParamGetFromHeatMeter(ParamTypesList.FirmwareVersion));
            DateTime day = time.Date.AddDays(-1);
            var archive = meter.GetArchiveValues(ArchivesCl.ChennelMask.Energy | ArchivesCl.ChennelMask.WaterVolume,
                ArchivesCl.ArchiveTypes.Hourly, day, day.AddHours(23));
            Console.Write(archive.ToText());
        }
    }
}
