/*
 * Stand-in for the Windows libraries the plug-in calls (shell32, and later user32, advapi32 and
 * winspool), for Linux only: the plug-in's .dll.config maps those DLL names here under Mono.
 * Strings arrive as UTF-8 (Mono's marshalling of ANSI strings).
 */
#include <limits.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

/* shell32 FindExecutable: this machine has no file associations, so it answers as Windows does for
 * a file without one: SE_ERR_FNF (2) when the file is missing, else SE_ERR_NOASSOC (31), and an
 * empty result. */
intptr_t FindExecutable(const char *file, const char *directory, char *result)
{
    char path[PATH_MAX];
    if (result) result[0] = '\0';
    if (file == NULL) return 2;
    if (file[0] != '/' && directory != NULL && directory[0] != '\0')
        snprintf(path, sizeof path, "%s/%s", directory, file);
    else
        snprintf(path, sizeof path, "%s", file);
    return access(path, F_OK) == 0 ? 31 : 2;
}

/* user32: one display adapter with a small table of modes and a current mode. The DEVMODE and
 * DISPLAY_DEVICE layouts are Win32's (ANSI). */
typedef struct {
    char dmDeviceName[32];
    short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    int dmFields;
    int dmUnion[4];
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    short dmLogPixels;
    unsigned int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
} DEVMODEA;

typedef struct { unsigned int width, height, bits, frequency; } Mode;

static const Mode modes[] = {
    { 640, 480, 32, 60 }, { 800, 600, 32, 60 }, { 1024, 768, 16, 60 }, { 1024, 768, 32, 60 },
    { 1280, 1024, 32, 60 }, { 1920, 1080, 32, 60 }, { 1920, 1080, 32, 75 },
};
static const int modeCount = sizeof modes / sizeof modes[0];
static Mode current = { 1024, 768, 32, 60 };

#define ENUM_CURRENT_SETTINGS (-1)
#define CDS_TEST 0x02
#define DISP_CHANGE_SUCCESSFUL 0
#define DISP_CHANGE_BADMODE (-2)
#define DM_FIELDS 0x5C0000 /* DM_BITSPERPEL | DM_PELSWIDTH | DM_PELSHEIGHT | DM_DISPLAYFREQUENCY */

int EnumDisplaySettings(const char *device, int modeNumber, DEVMODEA *dm)
{
    const Mode *mode;
    (void)device;
    if (modeNumber == ENUM_CURRENT_SETTINGS) mode = &current;
    else if (modeNumber >= 0 && modeNumber < modeCount) mode = &modes[modeNumber];
    else return 0;
    dm->dmFields = DM_FIELDS;
    dm->dmBitsPerPel = mode->bits;
    dm->dmPelsWidth = mode->width;
    dm->dmPelsHeight = mode->height;
    dm->dmDisplayFrequency = mode->frequency;
    return 1;
}

/* A mode the table lacks is refused; CDS_TEST only checks. The depth is read as a WORD, since
 * callers may fill only its low half. */
int ChangeDisplaySettings(DEVMODEA *dm, int flags)
{
    int i;
    if (dm == NULL) return DISP_CHANGE_SUCCESSFUL;
    for (i = 0; i < modeCount; i++)
        if (modes[i].width == dm->dmPelsWidth && modes[i].height == dm->dmPelsHeight
            && modes[i].bits == (dm->dmBitsPerPel & 0xFFFF) && modes[i].frequency == dm->dmDisplayFrequency)
        {
            if (!(flags & CDS_TEST)) current = modes[i];
            return DISP_CHANGE_SUCCESSFUL;
        }
    return DISP_CHANGE_BADMODE;
}

typedef struct {
    unsigned int cb;
    char DeviceName[32];
    char DeviceString[128];
    unsigned int StateFlags;
    char DeviceID[128];
    char DeviceKey[128];
} DISPLAY_DEVICEA;

#define FITS(d, field) ((d)->cb >= offsetof(DISPLAY_DEVICEA, field) + sizeof((d)->field))

/* One adapter, attached and primary; only the fields that fit in the caller's cb are written. */
int EnumDisplayDevices(const char *device, unsigned int index, DISPLAY_DEVICEA *d, unsigned int flags)
{
    (void)device; (void)flags;
    if (index != 0 || d == NULL) return 0;
    if (FITS(d, DeviceName)) snprintf(d->DeviceName, sizeof d->DeviceName, "\\\\.\\DISPLAY1");
    if (FITS(d, DeviceString)) snprintf(d->DeviceString, sizeof d->DeviceString, "Stand-in display adapter");
    if (FITS(d, StateFlags)) d->StateFlags = 0x5;
    if (FITS(d, DeviceID)) snprintf(d->DeviceID, sizeof d->DeviceID, "STANDIN\\DISPLAY");
    if (FITS(d, DeviceKey)) snprintf(d->DeviceKey, sizeof d->DeviceKey, "STANDIN\\DISPLAY\\0000");
    return 1;
}
