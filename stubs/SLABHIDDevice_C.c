/* Stand-in for the native SLABHIDDevice_C.dll and its USB HID devices: two made-up devices. An open
   value echoes its output reports as input reports; a device keeps feature reports per report ID. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
typedef unsigned char BYTE;
typedef unsigned short WORD;
typedef unsigned UINT;

#define VID 0x1234
static const struct { WORD pid, release, in, out, feature; const char *strings[3]; } devices[] = {
    {1, 0x100, 16, 16, 8, {"MB-0001", "Example Robotics", "Motor Board"}},
    {2, 0x210, 64, 32, 16, {"SB-0002", "Sample Sensors", "Sensor Board"}}};
static BYTE features[2][256][16];
static struct { UINT device, depth, count, getTimeout, setTimeout; BYTE *queue; } opened[64], *o;

static int Find(UINT index, WORD vid, WORD pid) {
    for (int d = 0; d < 2; d++)
        if ((!vid || vid == VID) && (!pid || pid == devices[d].pid) && !index--) return d;
    return -1;
}

/* A device value is the number of a slot that holds a queue */
#define OPENED(notOpen) if (!device || device > 64 || !(o = opened + device - 1)->queue) return notOpen; int d = o->device;

/* Types 1 VID, 2 PID, 3 path, 4 serial, 5 manufacturer, 6 product; indexed strings 1 to 3 are types 5, 6, 4 */
#define TYPE(index) (index && index <= 3 ? "\0\5\6\4"[index] : 0)
BYTE HidDevice_GetHidString(UINT index, WORD vid, WORD pid, BYTE type, char *string, UINT length) {
    char s[64];
    int d = Find(index, vid, pid);
    if (d < 0 || !type || type > 6) return d < 0 ? 1 : 6;
    if (type < 4) sprintf(s, type < 3 ? "%04X" : "hid#vid_%04x&pid_%04x#%d", type == 2 ? devices[d].pid : VID, devices[d].pid, d);
    else strcpy(s, devices[d].strings[type - 4]);
    if (strlen(s) >= length) return 8;
    strcpy(string, s);
    return 0;
}

UINT HidDevice_GetNumHidDevices(WORD vid, WORD pid) {
    UINT n = 0;
    while (Find(n, vid, pid) >= 0) n++;
    return n;
}
BYTE HidDevice_GetHidIndexedString(UINT index, WORD vid, WORD pid, UINT stringIndex, char *string, UINT length) { return HidDevice_GetHidString(index, vid, pid, TYPE(stringIndex), string, length); }
BYTE HidDevice_GetHidAttributes(UINT index, WORD vid, WORD pid, WORD *deviceVid, WORD *devicePid, WORD *release) {
    int d = Find(index, vid, pid);
    if (d >= 0) *deviceVid = VID, *devicePid = devices[d].pid, *release = devices[d].release;
    return d < 0;
}
void HidDevice_GetHidGuid(BYTE *guid) { memcpy(guid, "\xB2\x55\x1E\x4D\x6F\xF1\xCF\x11\x88\xCB\0\x11\x11\0\0\x30", 16); }
BYTE HidDevice_GetHidLibraryVersion(BYTE *major, BYTE *minor, int *release, int *win2k) { *major = 1, *minor = 0, *release = 1, *win2k = 0; return 0; }

BYTE HidDevice_Open(UINT *device, UINT index, WORD vid, WORD pid, UINT numInputBuffers) {
    int d = Find(index, vid, pid);
    for (o = opened; o < opened + 64 && o->queue; o++);
    if (d < 0 || o == opened + 64) return 1;
    *o = (typeof(*o)){d, numInputBuffers, 0, 1000, 1000, calloc(numInputBuffers + 1, devices[d].in)};
    *device = o - opened + 1;
    return 0;
}
BYTE HidDevice_GetString(UINT device, BYTE type, char *string, UINT length) { OPENED(2) return HidDevice_GetHidString(d, 0, 0, type, string, length); }
BYTE HidDevice_GetIndexedString(UINT device, UINT stringIndex, char *string, UINT length) { return HidDevice_GetString(device, TYPE(stringIndex), string, length); }
BYTE HidDevice_GetAttributes(UINT device, WORD *vid, WORD *pid, WORD *release) { OPENED(2) return HidDevice_GetHidAttributes(d, 0, 0, vid, pid, release); }

BYTE HidDevice_SetFeatureReport_Control(UINT device, BYTE *buffer, UINT size) {
    OPENED(2)
    if (!size || size > devices[d].feature) return 8;
    memcpy(memset(features[d][buffer[0]], 0, 16), buffer, size);
    return 0;
}
BYTE HidDevice_GetFeatureReport_Control(UINT device, BYTE *buffer, UINT size) {
    OPENED(2)
    if (size < devices[d].feature) return 8;
    memcpy(buffer + 1, features[d][buffer[0]] + 1, devices[d].feature - 1);
    return 0;
}

BYTE HidDevice_SetOutputReport_Interrupt(UINT device, BYTE *buffer, UINT size) {
    OPENED(2)
    UINT in = devices[d].in;
    if (!size || size > devices[d].out) return 8;
    memcpy(memset(o->queue + o->count++ * in, 0, in), buffer, size < in ? size : in);
    if (o->count > o->depth) memmove(o->queue, o->queue + in, --o->count * in);
    return 0;
}
BYTE HidDevice_GetInputReport_Interrupt(UINT device, BYTE *buffer, UINT size, UINT numReports, UINT *bytesReturned) {
    OPENED(2)
    UINT in = devices[d].in;
    if (!numReports || numReports > o->depth || size < numReports * in) return 8;
    if (o->count < numReports) usleep(o->getTimeout * 1000);
    UINT taken = o->count < numReports ? o->count : numReports;
    memcpy(buffer, o->queue, *bytesReturned = taken * in);
    memmove(o->queue, o->queue + taken * in, (o->count -= taken) * in);
    return taken < numReports ? 4 : 0;
}

#define VALUE(type, name, value) type HidDevice_##name(UINT device) { OPENED(0) return value; }
VALUE(int, IsOpened, 1)
VALUE(UINT, GetHandle, 0x1000 + device)
VALUE(WORD, GetInputReportBufferLength, devices[d].in)
VALUE(WORD, GetOutputReportBufferLength, devices[d].out)
VALUE(WORD, GetFeatureReportBufferLength, devices[d].feature)
VALUE(UINT, GetMaxReportRequest, o->depth)
int HidDevice_FlushBuffers(UINT device) { OPENED(0) o->count = 0; return 1; }
VALUE(int, CancelIo, 1)
void HidDevice_GetTimeouts(UINT device, UINT *getTimeout, UINT *setTimeout) { OPENED() *getTimeout = o->getTimeout, *setTimeout = o->setTimeout; }
void HidDevice_SetTimeouts(UINT device, UINT getTimeout, UINT setTimeout) { OPENED() o->getTimeout = getTimeout, o->setTimeout = setTimeout; }
BYTE HidDevice_Close(UINT device) { OPENED(2) free(o->queue); o->queue = NULL; return 0; }
