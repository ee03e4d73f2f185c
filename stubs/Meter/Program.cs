/*
 * Stand-in for the heat meters, for machines that have none: it opens one end of a serial line
 * (a pty pair made with socat) and answers the meters' protocol as each meter whose serial number
 * is on its command line: Meter.exe PORT SERIAL[:FIRMWARE] ... (firmware 5 unless given).
 * Every answer is computed from the request and the meter's own state: its parameter table, its
 * clock offset and its current values. Archive notes are computed from the channel and the note's
 * time: channel bit * 100 + day + hour / 100 (Resets_Errors: the day as resets, the hour as flags).
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

class Meter
{
    const ushort NetworkAddress = 0x0002, FirmwareVersion = 0x0005, Errors = 0x0006, Resets = 0x0007;
    const uint ResetsErrorsBit = 1 << 12;

    public uint Serial;
    public TimeSpan ClockOffset;
    public Dictionary<ushort, byte[]> Params = new Dictionary<ushort, byte[]>();
    public Dictionary<uint, float> Values = new Dictionary<uint, float>();

    Meter(uint serial, uint firmware)
    {
        Serial = serial;
        uint hours = (uint)(DateTime.Now - new DateTime(2024, 1, 1)).TotalHours;
        SetParam(NetworkAddress, serial);
        SetParam(FirmwareVersion, firmware);
        SetParam(Errors, 1);
        SetParam(Resets, 3);
        foreach (ushort code in new ushort[] { 0x000C, 0x0018 }) SetParam(code, hours);
        foreach (ushort code in new ushort[] { 0x000D, 0x0019 }) SetParam(code, hours / 100);
    }

    void SetParam(ushort code, uint value)
    {
        Params[code] = BitConverter.GetBytes(value).Concat(new byte[4]).ToArray();
    }

    static readonly List<Meter> Meters = new List<Meter>();

    static void Main(string[] args)
    {
        foreach (var arg in args.Skip(1))
        {
            var parts = arg.Split(':');
            Meters.Add(new Meter(uint.Parse(parts[0]), parts.Length > 1 ? uint.Parse(parts[1]) : 5));
        }
        var port = new SerialPort(args[0], 9600, Parity.None, 8, StopBits.One);
        port.Open();
        var buffer = new List<byte>();
        var chunk = new byte[256];
        while (true)
        {
            int n = port.Read(chunk, 0, chunk.Length);
            buffer.AddRange(chunk.Take(n));
            int received = buffer.Count;
            byte[] reply;
            while (TryTakeRequest(buffer, out reply))
            {
                if (reply == null) continue;
                // a real meter answers once the request has crossed the line (10 bits a byte) and a moment more
                Thread.Sleep(received * 10 * 1000 / port.BaudRate + 30);
                port.Write(reply, 0, reply.Length);
            }
        }
    }

    // Takes one whole request from the front of the buffer; reply is null when nobody here answers.
    static bool TryTakeRequest(List<byte> buffer, out byte[] reply)
    {
        reply = null;
        if (buffer.Count >= 4 && buffer[0] == 0xF0 && buffer[1] == 0x0F && buffer[2] == 0x0F && buffer[3] == 0xF0)
        {
            if (buffer.Count < 11) return false;
            buffer.RemoveRange(0, 11);
            if (Meters.Count == 0) return true;
            reply = new byte[10];
            new byte[] { 0xF0, 0x0F, 0x0F, 0xF0 }.CopyTo(reply, 0);
            ToBcd(Meters[0].Serial).CopyTo(reply, 4);
            Crc(reply);
            return true;
        }
        if (buffer.Count < 6) return false;
        int length = buffer[5];
        if (length < 10)
        {
            buffer.Clear();
            return false;
        }
        if (buffer.Count < length) return false;
        var request = buffer.Take(length).ToArray();
        buffer.RemoveRange(0, length);
        var crc = BitConverter.ToUInt16(request, length - 2);
        if (Crc(request) != crc) { buffer.Clear(); return false; }
        var meter = Meters.FirstOrDefault(m => m.Serial == FromBcd(request));
        if (meter != null) reply = meter.Answer(request);
        return true;
    }

    byte[] Answer(byte[] request)
    {
        byte function = request[4];
        var payload = request.Skip(6).Take(request[5] - 10).ToArray();
        byte[] answer;
        switch (function)
        {
            case 1: answer = ReadValues(BitConverter.ToUInt32(payload, 0)); break;
            case 3:
                Values[BitConverter.ToUInt32(payload, 0)] = BitConverter.ToSingle(payload, 4);
                answer = payload.Take(4).ToArray();
                break;
            case 4:
                var now = DateTime.Now + ClockOffset;
                answer = new[] { (byte)(now.Year - 2000), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second };
                break;
            case 5:
                ClockOffset = ProtocolTime(payload, 0) - DateTime.Now;
                answer = payload.Take(4).ToArray();
                break;
            case 6: answer = ReadArchive(payload); break;
            case 10:
                ushort code = BitConverter.ToUInt16(payload, 0);
                answer = Params.ContainsKey(code) ? Params[code] : new byte[] { 4 };
                break;
            case 11:
                code = BitConverter.ToUInt16(payload, 0);
                var value = payload.Skip(2).ToArray();
                Params[code] = value.Length < 8 ? value.Concat(new byte[8 - value.Length]).ToArray() : value;
                if (code == NetworkAddress) Serial = BitConverter.ToUInt32(value, 0);
                answer = new byte[2];
                break;
            default: return Reply(0, new byte[] { 1 }, request);
        }
        // a one-byte answer is the protocol's error code, sent with function code 0
        if (answer.Length == 1) return Reply(0, answer, request);
        return Reply(function, answer, request);
    }

    byte[] ReadValues(uint mask)
    {
        var answer = new List<byte>();
        foreach (int i in Enumerable.Range(0, 32))
        {
            uint bit = 1u << i;
            if ((mask & bit) == 0) continue;
            if (bit == ResetsErrorsBit)
            {
                answer.AddRange(Params[Resets].Take(2));
                answer.AddRange(Params[Errors].Take(2));
            }
            else
                answer.AddRange(BitConverter.GetBytes(Values.ContainsKey(bit) ? Values[bit] : i * 1.5f));
        }
        return answer.ToArray();
    }

    static byte[] ReadArchive(byte[] payload)
    {
        uint mask = BitConverter.ToUInt32(payload, 0);
        ushort type = BitConverter.ToUInt16(payload, 4);
        if (type < 1 || type > 3) return new byte[] { 7 };
        if (mask == 0 || (mask & (mask - 1)) != 0) return new byte[] { 2 };
        DateTime start = ProtocolTime(payload, 6), end = ProtocolTime(payload, 12);
        var answer = new List<byte>(payload.Take(4));
        answer.AddRange(payload.Skip(6).Take(6));
        for (var time = start; time <= end; time = type == 1 ? time.AddHours(1) : type == 2 ? time.AddDays(1) : time.AddMonths(1))
        {
            if (answer.Count >= 10 + 4 * 24) return new byte[] { 8 };
            if (mask == ResetsErrorsBit)
                answer.AddRange(BitConverter.GetBytes(((uint)time.Day << 16) | (uint)time.Hour));
            else
            {
                int bit = 0;
                while ((mask >> bit) != 1) bit++;
                answer.AddRange(BitConverter.GetBytes(bit * 100 + time.Day + time.Hour / 100f));
            }
        }
        return answer.ToArray();
    }

    static DateTime ProtocolTime(byte[] data, int at)
    {
        return new DateTime(2000 + data[at], data[at + 1], data[at + 2], data[at + 3], data[at + 4], data[at + 5]);
    }

    byte[] Reply(byte function, byte[] payload, byte[] request)
    {
        var reply = new byte[payload.Length + 10];
        ToBcd(Serial).CopyTo(reply, 0);
        reply[4] = function;
        reply[5] = (byte)reply.Length;
        payload.CopyTo(reply, 6);
        reply[reply.Length - 4] = request[request.Length - 4];
        reply[reply.Length - 3] = request[request.Length - 3];
        Crc(reply);
        return reply;
    }

    static byte[] ToBcd(uint serial)
    {
        var bcd = new byte[4];
        for (int i = 3; i >= 0; i--, serial /= 100)
            bcd[i] = (byte)(serial % 10 | (serial / 10 % 10) << 4);
        return bcd;
    }

    static uint FromBcd(byte[] data)
    {
        uint serial = 0;
        for (int i = 0; i < 4; i++)
            serial = serial * 100 + (uint)(data[i] >> 4) * 10 + (uint)(data[i] & 0x0F);
        return serial;
    }

    // CRC-16 (start 0xFFFF, polynomial 0xA001) over all bytes but the last two, written there low byte first.
    static ushort Crc(byte[] message)
    {
        ushort crc = 0xFFFF;
        for (int i = 0; i < message.Length - 2; i++)
        {
            crc ^= message[i];
            for (int bit = 0; bit < 8; bit++)
                crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
        }
        message[message.Length - 2] = (byte)crc;
        message[message.Length - 1] = (byte)(crc >> 8);
        return crc;
    }
}
