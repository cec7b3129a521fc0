/*
 * Runs Example.Main once with VID 0, PID 2 and a fixed text, then checks its printed lines and the
 * statuses returned by failing calls.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using static SLAB_HID_DEVICE.SLABHIDDevice_C_DLL;

namespace SLAB_HID_DEVICE;

// The jobs as the example does them, then the statuses that callers check
public class Tests
{
    const string Text = "It comes back as two input reports";
    /// <summary>
    /// Main runs once per class; index n is the n-th printed line.
    /// </summary>
    static readonly string[] Run = RunExample();

    static string[] RunExample()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Assert.Equal(0, Example.Main(new[] { "0", "2", Text }));
        return output.ToString().Split('\n');
    }

    [Fact]
    public void FindsDevicesAndTheirIdentity()
    {
        Assert.Equal(2u, HidDevice_GetNumHidDevices(0, 0));
        Assert.Equal(Run[1], Run[3]);
    }

    [Theory]
    [InlineData(0, @"\.[1-9]\d* win2k 0, HID GUID 4d1e55b2-f16f-11cf-88cb-001111000030, 1 device")]
    [InlineData(1, "; 0002; ")]
    [InlineData(2, "^IsOpened [1-9].*, handle [1-9]")]
    [InlineData(4, "timeouts 200 300$")]
    [InlineData(5, $"^echo of 128 bytes: {Text}$")]
    [InlineData(6, "^feature report 1: It comes back a$")]
    [InlineData(7, "^IsOpened after Close: 0$")]
    public void DoesTheJob(int line, string printed) => Assert.Matches(printed, Run[line]);

    [Fact]
    public void ErrorsAreStatusCodes()
    {
        var s = new StringBuilder(2);
        uint device = 0, bytesReturned = 0;
        // A sum of two byte statuses is 0 only if both are 0.
        Assert.Equal(0, HidDevice_Open(ref device, 0, 0, 0, 4) + HidDevice_SetOutputReport_Interrupt(device, new byte[1], 1));
        HidDevice_SetTimeouts(device, 10, 10);
        Assert.True(HidDevice_FlushBuffers(device) != 0 && HidDevice_CancelIo(device) != 0);
        Assert.Equal(new byte[] { 4, 8, 0, 1, 2 }, new[] { HidDevice_GetInputReport_Interrupt(device, new byte[16], 16, 1, ref bytesReturned), HidDevice_GetHidString(0, 0, 0, 6, s, 2),
            HidDevice_Close(device), HidDevice_Open(ref device, 2, 0, 0, 4), HidDevice_GetString(device, 6, s, 2) });
        Assert.Equal(0, HidDevice_IsOpened(device) + HidDevice_GetInputReportBufferLength(device) + HidDevice_GetMaxReportRequest(device));
    }
}
