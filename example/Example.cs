/*
 * Lists the HID devices matching a hex VID and PID, opens the first match, echoes TEXT through
 * output and input interrupt reports, and round-trips it through feature report 1, printing each
 * result. Every checked call goes through Check, so the first nonzero status prints that call's
 * name and ends the process with exit code 1. Identity serves both the listing before Open and the
 * opened device.
 */
using System;
using System.Text;
using static SLAB_HID_DEVICE.SLABHIDDevice_C_DLL;

namespace SLAB_HID_DEVICE;

/// <summary>
/// Runs every job of SLABHIDDevice_C_DLL on the devices matching VID and PID.
/// </summary>
public class Example
{
    /// <summary>
    /// Zero means success; any other status exits here, so later steps can rely on the earlier ones
    /// having worked.
    /// </summary>
    static void Check(string call, byte status)
    {
        if (status == 0) return;
        Console.WriteLine($"HidDevice_{call}: status {status}");
        Environment.Exit(1);
    }

    // The index-th match, or device once open: strings 1 to 6, indexed strings 1 to 3, attributes
    static string Identity(uint index, UInt16 vid, UInt16 pid, uint device = 0)
    {
        var s = new StringBuilder(64);
        // A device of 0 selects the calls that find a device by index, VID and PID; any other
        // value uses the open handle, and call names that family in error output.
        string identity = "", call = device == 0 ? "GetHid" : "Get";
        UInt16 release = 0;
        // The loop's increment appends s after each call, so every string is followed by "; ".
        for (byte i = 1; i <= 6; i++, identity += s + "; ")
            Check(call + "String", device == 0 ? HidDevice_GetHidString(index, vid, pid, i, s, 64) : HidDevice_GetString(device, i, s, 64));
        for (uint i = 1; i <= 3; i++, identity += s + "; ")
            Check(call + "IndexedString", device == 0 ? HidDevice_GetHidIndexedString(index, vid, pid, i, s, 64) : HidDevice_GetIndexedString(device, i, s, 64));
        // The attributes call overwrites the local vid and pid with the device's own values, so
        // the printed IDs are real even when 0 was passed to match any.
        Check(call + "Attributes", device == 0 ? HidDevice_GetHidAttributes(index, vid, pid, ref vid, ref pid, ref release) : HidDevice_GetAttributes(device, ref vid, ref pid, ref release));
        return identity + $"{vid:X4} {pid:X4} {release:X4}";
    }

    /// <summary>
    /// The ID character comes first, then the text, padded with NULs and cut to exactly length
    /// bytes; for length 4, id '\0' and "abcdef" the result is NUL, 'a', 'b', 'c'.
    /// </summary>
    static byte[] Report(int length, char id, string text) => Encoding.ASCII.GetBytes((id + text).PadRight(length, '\0').Substring(0, length));

    public static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("usage: Example.exe VID PID TEXT (VID and PID in hex, 0 for any)");
            return 1;
        }
        UInt16 vid = Convert.ToUInt16(args[0], 16), pid = Convert.ToUInt16(args[1], 16), inLength, outLength, featureLength;
        byte major = 0, minor = 0;
        int release = 0, win2k = 0;
        var guid = Guid.Empty;
        HidDevice_GetHidGuid(ref guid);
        Check("GetHidLibraryVersion", HidDevice_GetHidLibraryVersion(ref major, ref minor, ref release, ref win2k));
        uint count = HidDevice_GetNumHidDevices(vid, pid), device = 0, getTimeout = 0, setTimeout = 0, reports = 0, bytesReturned = 0;
        Console.WriteLine($"library {major}.{minor}.{release} win2k {win2k}, HID GUID {guid}, {count} device(s)");
        for (uint i = 0; i < count; i++)
            Console.WriteLine(Identity(i, vid, pid));

        Check("Open", HidDevice_Open(ref device, 0, vid, pid, 16));
        HidDevice_SetTimeouts(device, 200, 300);
        HidDevice_GetTimeouts(device, ref getTimeout, ref setTimeout);
        Console.WriteLine($"IsOpened {HidDevice_IsOpened(device)}, handle {HidDevice_GetHandle(device)}\n{Identity(0, 0, 0, device)}\nreport lengths {inLength = HidDevice_GetInputReportBufferLength(device)} " +
            $"{outLength = HidDevice_GetOutputReportBufferLength(device)} {featureLength = HidDevice_GetFeatureReportBufferLength(device)}, max report request {HidDevice_GetMaxReportRequest(device)}, timeouts {getTimeout} {setTimeout}");

        // Each output report carries ID 0 and outLength - 1 text bytes; with outLength 9 and 20
        // characters, reports ends at 3, because 0, 8 and 16 are below 20 and 24 is not.
        for (; reports * (outLength - 1) < args[2].Length; reports++)
            Check("SetOutputReport_Interrupt", HidDevice_SetOutputReport_Interrupt(device, Report(outLength, '\0', args[2].Substring((int)reports * (outLength - 1))), outLength));
        var input = new byte[reports * inLength];
        Check("GetInputReport_Interrupt", HidDevice_GetInputReport_Interrupt(device, input, (uint)input.Length, reports, ref bytesReturned));
        Console.WriteLine($"echo of {bytesReturned} bytes: " + Encoding.ASCII.GetString(input, 0, (int)bytesReturned).Replace("\0", ""));

        var feature = Report(featureLength, '\x01', args[2]);
        Check("SetFeatureReport_Control", HidDevice_SetFeatureReport_Control(device, feature, featureLength));
        // Clearing everything but the ID byte means the text printed next comes from the device's
        // reply, not from the bytes that were sent.
        Array.Clear(feature, 1, featureLength - 1);
        Check("GetFeatureReport_Control", HidDevice_GetFeatureReport_Control(device, feature, featureLength));
        Console.WriteLine("feature report 1: " + Encoding.ASCII.GetString(feature, 1, featureLength - 1).TrimEnd('\0'));

        HidDevice_FlushBuffers(device);
        HidDevice_CancelIo(device);
        Check("Close", HidDevice_Close(device));
        Console.WriteLine("IsOpened after Close: " + HidDevice_IsOpened(device));
        return 0;
    }
}
