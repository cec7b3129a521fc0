/*
 * Declares P/Invoke entry points into SLABHIDDevice_C.dll for finding, opening and talking to HID
 * devices. Calls that take a device index with a vendor and product ID act on devices that need
 * not be open. HidDevice_Open writes a uint handle, which every later per-device call takes until
 * HidDevice_Close. Since the class has no state or checks of its own, callers must keep that
 * open-use-close order and read each raw return value themselves.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SLAB_HID_DEVICE
{
    /// <summary>
    /// Holds only static extern declarations, so it is never instantiated. Each EntryPoint matches
    /// the method name, and the default ANSI character set and platform calling convention apply.
    /// </summary>
    public class SLABHIDDevice_C_DLL
    {
        #region DLL Functions
        // Static DLL functions
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetNumHidDevices")]
        public static extern uint HidDevice_GetNumHidDevices(UInt16 vid, UInt16 pid);
        /// <summary>
        /// The StringBuilder is marshaled as a writable ANSI buffer. Its capacity should be at
        /// least deviceStringLength, because the native side is told it may fill that many
        /// characters.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetHidString")]
        public static extern byte HidDevice_GetHidString(uint deviceIndex, UInt16 vid, UInt16 pid, byte hidStringType, StringBuilder deviceString, uint deviceStringLength);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetHidIndexedString")]
        public static extern byte HidDevice_GetHidIndexedString(uint deviceIndex, UInt16 vid, UInt16 pid, uint stringIndex, StringBuilder deviceString, uint deviceStringLength);
        /// <summary>
        /// The three ref UInt16 values are passed by address and are overwritten with the matched
        /// device's IDs and release number.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetHidAttributes")]
        public static extern byte HidDevice_GetHidAttributes(uint deviceIndex, UInt16 vid, UInt16 pid, ref UInt16 deviceVid, ref UInt16 devicePid, ref UInt16 deviceReleaseNumber);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetHidGuid")]
        public static extern void HidDevice_GetHidGuid(ref Guid hidGuid);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetHidLibraryVersion")]
        public static extern byte HidDevice_GetHidLibraryVersion(ref byte major, ref byte minor, ref int release, ref int win2k);
        /// <summary>
        /// Receives the new handle through ref device. Other calls need that value, and
        /// HidDevice_Close should get it once it is no longer used.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_Open")]
        public static extern byte HidDevice_Open(ref uint device, uint deviceIndex, UInt16 vid, UInt16 pid, uint numInputBuffers);
        /// <summary>
        /// Returns a raw int rather than a marshaled bool, so callers compare it with zero
        /// themselves.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_IsOpened")]
        public static extern int HidDevice_IsOpened(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetHandle")]
        public static extern uint HidDevice_GetHandle(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetString")]
        public static extern byte HidDevice_GetString(uint device, byte hidStringType, StringBuilder deviceString, uint deviceStringLength);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetIndexedString")]
        public static extern byte HidDevice_GetIndexedString(uint device, uint stringIndex, StringBuilder deviceString, uint deviceStringLength);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetAttributes")]
        public static extern byte HidDevice_GetAttributes(uint device, ref UInt16 deviceVid, ref UInt16 devicePid, ref UInt16 deviceReleaseNumber);
        /// <summary>
        /// Byte arrays are pinned and passed as a pointer to their first element. bufferSize must
        /// not exceed buffer.Length, because the marshaler does not check it.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_SetFeatureReport_Control")]
        public static extern byte HidDevice_SetFeatureReport_Control(uint device, byte[] buffer, uint bufferSize);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetFeatureReport_Control")]
        public static extern byte HidDevice_GetFeatureReport_Control(uint device, byte[] buffer, uint bufferSize);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_SetOutputReport_Interrupt")]
        public static extern byte HidDevice_SetOutputReport_Interrupt(uint device, byte[] buffer, uint bufferSize);
        /// <summary>
        /// bytesReturned is written by the native side and gives how many bytes of buffer were
        /// actually filled. Only that many should be read back.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetInputReport_Interrupt")]
        public static extern byte HidDevice_GetInputReport_Interrupt(uint device, byte[] buffer, uint bufferSize, uint numReports, ref uint bytesReturned);
        /// <summary>
        /// The report length queries return UInt16 values read from the opened device. Callers can
        /// use them to size the arrays passed to the report calls.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetInputReportBufferLength")]
        public static extern UInt16 HidDevice_GetInputReportBufferLength(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetOutputReportBufferLength")]
        public static extern UInt16 HidDevice_GetOutputReportBufferLength(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetFeatureReportBufferLength")]
        public static extern UInt16 HidDevice_GetFeatureReportBufferLength(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetMaxReportRequest")]
        public static extern uint HidDevice_GetMaxReportRequest(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_FlushBuffers")]
        public static extern int HidDevice_FlushBuffers(uint device);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_CancelIo")]
        public static extern int HidDevice_CancelIo(uint device);
        /// <summary>
        /// Both timeouts come back through ref parameters. Nothing is returned, so there is no
        /// status to check.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_GetTimeouts")]
        public static extern void HidDevice_GetTimeouts(uint device, ref uint getReportTimeout, ref uint setReportTimeout);
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_SetTimeouts")]
        public static extern void HidDevice_SetTimeouts(uint device, uint getReportTimeout, uint setReportTimeout);
        /// <summary>
        /// After this call the handle from HidDevice_Open should not be passed to any other
        /// function here.
        /// </summary>
        [DllImport("SLABHIDDevice_C.dll", EntryPoint = "HidDevice_Close")]
        public static extern byte HidDevice_Close(uint device);
        #endregion
    }
}
