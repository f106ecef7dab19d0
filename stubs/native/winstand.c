/*
 * Stand-in for the Windows libraries the plug-in calls (shell32, user32, advapi32 and
 * winspool), for Linux only: the plug-in's .dll.config maps those DLL names here under Mono.
 * Strings arrive as UTF-8 (Mono's marshalling of ANSI strings).
 */
#include <limits.h>
#include <stddef.h>
#include <errno.h>
#include <stdlib.h>
#include <strings.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <spawn.h>
#include <sys/wait.h>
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

/* user32 windows: this machine has no top-level windows. */
int EnumWindows(void *callback, intptr_t extra) { (void)callback; (void)extra; return 1; }
unsigned int GetWindowThreadProcessId(intptr_t window, unsigned int *processId)
{
    (void)window;
    if (processId) *processId = 0;
    return 0;
}
intptr_t SendMessageTimeout(intptr_t window, unsigned int message, uintptr_t wParam, intptr_t lParam,
                            unsigned int flags, unsigned int timeout, uintptr_t *result)
{
    (void)window; (void)message; (void)wParam; (void)lParam; (void)flags; (void)timeout;
    if (result) *result = 0;
    errno = 1400; /* ERROR_INVALID_WINDOW_HANDLE */
    return 0;
}

/* advapi32: a service control manager whose services live in a plain text file, one a line, fields
 * separated by tabs: name, display name, type, start type, error control, state, binary path,
 * dependencies (comma-separated names), account. The file is WINSTAND_SCM_FILE, else
 * /tmp/winstand-scm.txt. Only this machine is served. */
typedef struct {
    char name[256], display[256], path[1024], dependencies[1024], account[256];
    unsigned int type, start, error, state;
} Service;

typedef struct {
    unsigned int dwServiceType, dwCurrentState, dwControlsAccepted, dwWin32ExitCode,
        dwServiceSpecificExitCode, dwCheckPoint, dwWaitHint;
} SERVICE_STATUS;

typedef struct {
    char *lpServiceName;
    char *lpDisplayName;
    SERVICE_STATUS ServiceStatus;
} ENUM_SERVICE_STATUSA;

typedef struct { unsigned int magic; char name[256]; } Handle;

#define MAX_SERVICES 256
#define SCM_MAGIC 0x53434d31u
#define SERVICE_MAGIC 0x53525631u
#define STOPPED 1
#define RUNNING 4
#define PAUSED 7
#define ERROR_DEPENDENT_SERVICES_RUNNING 1051
#define ERROR_INVALID_SERVICE_CONTROL 1052
#define ERROR_SERVICE_ALREADY_RUNNING 1056
#define ERROR_SERVICE_DISABLED 1058
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_SERVICE_EXISTS 1073
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA 234
#define ERROR_INVALID_NAME 123

static Handle scmHandle = { SCM_MAGIC, "" };
static Service services[MAX_SERVICES];
static int serviceCount;

static const char *ScmFile(void)
{
    const char *file = getenv("WINSTAND_SCM_FILE");
    return file && *file ? file : "/tmp/winstand-scm.txt";
}

static void Field(char *out, size_t size, char **cursor)
{
    char *end = strchr(*cursor, '\t');
    size_t length = end ? (size_t)(end - *cursor) : strcspn(*cursor, "\n");
    snprintf(out, size, "%.*s", (int)length, *cursor);
    *cursor += length + (end ? 1 : 0);
}

static void Load(void)
{
    char line[4096], number[32];
    FILE *f = fopen(ScmFile(), "r");
    serviceCount = 0;
    if (!f) return;
    while (serviceCount < MAX_SERVICES && fgets(line, sizeof line, f))
    {
        Service *s = &services[serviceCount];
        char *cursor = line;
        if (line[0] == '\n' || line[0] == '\0') continue;
        Field(s->name, sizeof s->name, &cursor);
        Field(s->display, sizeof s->display, &cursor);
        Field(number, sizeof number, &cursor); s->type = (unsigned)atoi(number);
        Field(number, sizeof number, &cursor); s->start = (unsigned)atoi(number);
        Field(number, sizeof number, &cursor); s->error = (unsigned)atoi(number);
        Field(number, sizeof number, &cursor); s->state = (unsigned)atoi(number);
        Field(s->path, sizeof s->path, &cursor);
        Field(s->dependencies, sizeof s->dependencies, &cursor);
        Field(s->account, sizeof s->account, &cursor);
        serviceCount++;
    }
    fclose(f);
}

static void Save(void)
{
    int i;
    FILE *f = fopen(ScmFile(), "w");
    if (!f) return;
    for (i = 0; i < serviceCount; i++)
    {
        Service *s = &services[i];
        fprintf(f, "%s\t%s\t%u\t%u\t%u\t%u\t%s\t%s\t%s\n", s->name, s->display, s->type, s->start,
                s->error, s->state, s->path, s->dependencies, s->account);
    }
    fclose(f);
}

static Service *Find(const char *name)
{
    int i;
    for (i = 0; name && i < serviceCount; i++)
        if (strcasecmp(services[i].name, name) == 0) return &services[i];
    return NULL;
}

static Service *Open(intptr_t handle)
{
    Handle *h = (Handle *)handle;
    Service *s;
    Load();
    if (!h || h->magic != SERVICE_MAGIC) { errno = ERROR_INVALID_HANDLE; return NULL; }
    s = Find(h->name);
    if (!s) errno = ERROR_SERVICE_DOES_NOT_EXIST;
    return s;
}

static int DependsOn(const Service *s, const char *name)
{
    char list[1024], *item, *save = NULL;
    snprintf(list, sizeof list, "%s", s->dependencies);
    for (item = strtok_r(list, ",", &save); item; item = strtok_r(NULL, ",", &save))
        if (strcasecmp(item, name) == 0) return 1;
    return 0;
}

static void Status(const Service *s, SERVICE_STATUS *status)
{
    if (!status) return;
    memset(status, 0, sizeof *status);
    status->dwServiceType = s->type;
    status->dwCurrentState = s->state;
    status->dwControlsAccepted = s->state == STOPPED ? 0 : 3; /* stop, pause and continue */
}

static int IsLocal(const char *machine)
{
    char host[256];
    if (machine == NULL || *machine == '\0') return 1;
    while (*machine == '\\') machine++;
    if (strcmp(machine, ".") == 0 || strcasecmp(machine, "localhost") == 0) return 1;
    return gethostname(host, sizeof host) == 0 && strcasecmp(machine, host) == 0;
}

intptr_t OpenSCManagerA(const char *machine, const char *database, unsigned int access)
{
    (void)database; (void)access;
    if (!IsLocal(machine)) { errno = 1722; /* RPC_S_SERVER_UNAVAILABLE */ return 0; }
    return (intptr_t)&scmHandle;
}

static intptr_t NewHandle(const char *name)
{
    Handle *h = calloc(1, sizeof *h);
    h->magic = SERVICE_MAGIC;
    snprintf(h->name, sizeof h->name, "%s", name);
    return (intptr_t)h;
}

intptr_t OpenServiceA(intptr_t scm, const char *name, unsigned int access)
{
    Service *s;
    (void)access;
    if ((Handle *)scm != &scmHandle) { errno = ERROR_INVALID_HANDLE; return 0; }
    Load();
    s = Find(name);
    if (!s) { errno = ERROR_SERVICE_DOES_NOT_EXIST; return 0; }
    return NewHandle(s->name);
}

int CloseServiceHandle(intptr_t handle)
{
    Handle *h = (Handle *)handle;
    if (h == &scmHandle) return 1;
    if (!h || h->magic != SERVICE_MAGIC) { errno = ERROR_INVALID_HANDLE; return 0; }
    h->magic = 0;
    free(h);
    return 1;
}

intptr_t CreateServiceA(intptr_t scm, const char *name, const char *display, unsigned int access,
                        unsigned int type, unsigned int start, unsigned int error, const char *path,
                        const char *group, void *tag, const char *dependencies, const char *account,
                        const char *password)
{
    Service *s;
    (void)access; (void)group; (void)tag; (void)password;
    if ((Handle *)scm != &scmHandle) { errno = ERROR_INVALID_HANDLE; return 0; }
    if (!name || !*name || strpbrk(name, "\t\n/\\")) { errno = ERROR_INVALID_NAME; return 0; }
    Load();
    if (Find(name)) { errno = ERROR_SERVICE_EXISTS; return 0; }
    if (serviceCount == MAX_SERVICES) { errno = 8; /* ERROR_NOT_ENOUGH_MEMORY */ return 0; }
    s = &services[serviceCount++];
    memset(s, 0, sizeof *s);
    snprintf(s->name, sizeof s->name, "%s", name);
    snprintf(s->display, sizeof s->display, "%s", display && *display ? display : name);
    snprintf(s->path, sizeof s->path, "%s", path ? path : "");
    /* A dependency list is a run of NUL-terminated names, ended by an empty one. */
    while (dependencies && *dependencies)
    {
        size_t used = strlen(s->dependencies);
        snprintf(s->dependencies + used, sizeof s->dependencies - used, "%s%s", used ? "," : "", dependencies);
        dependencies += strlen(dependencies) + 1;
    }
    snprintf(s->account, sizeof s->account, "%s", account ? account : "LocalSystem");
    s->type = type; s->start = start; s->error = error; s->state = STOPPED;
    Save();
    return NewHandle(s->name);
}

int DeleteService(intptr_t handle)
{
    Service *s = Open(handle);
    if (!s) return 0;
    memmove(s, s + 1, (size_t)(services + serviceCount - s - 1) * sizeof *s);
    serviceCount--;
    Save();
    return 1;
}

int QueryServiceStatus(intptr_t handle, SERVICE_STATUS *status)
{
    Service *s = Open(handle);
    if (!s) return 0;
    Status(s, status);
    return 1;
}

int StartServiceA(intptr_t handle, unsigned int argc, const char **argv)
{
    Service *s = Open(handle);
    (void)argc; (void)argv;
    if (!s) return 0;
    if (s->state != STOPPED) { errno = ERROR_SERVICE_ALREADY_RUNNING; return 0; }
    if (s->start == 4) { errno = ERROR_SERVICE_DISABLED; return 0; }
    s->state = RUNNING;
    Save();
    return 1;
}

/* Stop (1) is refused while a service that depends on this one runs; pause (2) needs a running
 * service, continue (3) a paused one; interrogate (4) only reports. */
int ControlService(intptr_t handle, unsigned int control, SERVICE_STATUS *status)
{
    int i;
    Service *s = Open(handle);
    if (!s) return 0;
    if (control != 4 && s->state == STOPPED) { errno = ERROR_SERVICE_NOT_ACTIVE; Status(s, status); return 0; }
    switch (control)
    {
    case 1:
        for (i = 0; i < serviceCount; i++)
            if (services[i].state != STOPPED && DependsOn(&services[i], s->name))
            {
                errno = ERROR_DEPENDENT_SERVICES_RUNNING;
                Status(s, status);
                return 0;
            }
        s->state = STOPPED;
        break;
    case 2:
        if (s->state != RUNNING) { errno = ERROR_INVALID_SERVICE_CONTROL; Status(s, status); return 0; }
        s->state = PAUSED;
        break;
    case 3:
        if (s->state != PAUSED) { errno = ERROR_INVALID_SERVICE_CONTROL; Status(s, status); return 0; }
        s->state = RUNNING;
        break;
    case 4:
        break;
    default:
        errno = ERROR_INVALID_SERVICE_CONTROL;
        return 0;
    }
    Save();
    Status(s, status);
    return 1;
}

/* Packs the chosen services into buffer as ENUM_SERVICE_STATUSA entries followed by their strings,
 * as Win32 does; a buffer too small gives ERROR_MORE_DATA and the size needed. */
static int Pack(Service **chosen, int count, void *buffer, unsigned int size, unsigned int *needed, unsigned int *returned)
{
    int i;
    size_t total = (size_t)count * sizeof(ENUM_SERVICE_STATUSA);
    char *strings;
    for (i = 0; i < count; i++) total += strlen(chosen[i]->name) + strlen(chosen[i]->display) + 2;
    *returned = 0;
    if (needed) *needed = (unsigned int)total;
    if (total > size || (count > 0 && buffer == NULL)) { errno = ERROR_MORE_DATA; return 0; }
    strings = (char *)buffer + (size_t)count * sizeof(ENUM_SERVICE_STATUSA);
    for (i = 0; i < count; i++)
    {
        ENUM_SERVICE_STATUSA *entry = (ENUM_SERVICE_STATUSA *)buffer + i;
        entry->lpServiceName = strcpy(strings, chosen[i]->name);
        strings += strlen(strings) + 1;
        entry->lpDisplayName = strcpy(strings, chosen[i]->display);
        strings += strlen(strings) + 1;
        Status(chosen[i], &entry->ServiceStatus);
    }
    *returned = (unsigned int)count;
    if (needed) *needed = 0;
    return 1;
}

static int Wanted(const Service *s, unsigned int states)
{
    return (states & 3) == 3 || ((states & 1) && s->state != STOPPED) || ((states & 2) && s->state == STOPPED);
}

int EnumServicesStatusA(intptr_t scm, unsigned int types, unsigned int states, void *buffer, unsigned int size,
                        unsigned int *needed, unsigned int *returned, unsigned int *resume)
{
    Service *chosen[MAX_SERVICES];
    int i, count = 0;
    if ((Handle *)scm != &scmHandle) { errno = ERROR_INVALID_HANDLE; return 0; }
    if (resume) *resume = 0;
    Load();
    for (i = 0; i < serviceCount; i++)
        if ((services[i].type & types) && Wanted(&services[i], states)) chosen[count++] = &services[i];
    return Pack(chosen, count, buffer, size, needed, returned);
}

int EnumDependentServicesA(intptr_t handle, unsigned int states, void *buffer, unsigned int size,
                           unsigned int *needed, unsigned int *returned)
{
    Service *chosen[MAX_SERVICES];
    int i, count = 0;
    Service *s = Open(handle);
    if (!s) return 0;
    for (i = 0; i < serviceCount; i++)
        if (DependsOn(&services[i], s->name) && Wanted(&services[i], states)) chosen[count++] = &services[i];
    return Pack(chosen, count, buffer, size, needed, returned);
}

static int Copy(const char *text, char *buffer, unsigned int *size)
{
    unsigned int length = (unsigned int)strlen(text);
    if (!buffer || *size <= length) { *size = length; errno = 122; /* ERROR_INSUFFICIENT_BUFFER */ return 0; }
    strcpy(buffer, text);
    *size = length;
    return 1;
}

int GetServiceDisplayNameA(intptr_t scm, const char *name, char *buffer, unsigned int *size)
{
    Service *s;
    (void)scm;
    Load();
    s = Find(name);
    if (!s) { errno = ERROR_SERVICE_DOES_NOT_EXIST; return 0; }
    return Copy(s->display, buffer, size);
}

int GetServiceKeyNameA(intptr_t scm, const char *display, char *buffer, unsigned int *size)
{
    int i;
    (void)scm;
    Load();
    for (i = 0; display && i < serviceCount; i++)
        if (strcasecmp(services[i].display, display) == 0) return Copy(services[i].name, buffer, size);
    errno = ERROR_SERVICE_DOES_NOT_EXIST;
    return 0;
}

/* winspool: printers are CUPS queues, changed through CUPS' lpadmin. */
extern char **environ;

static int Run(const char *const argv[])
{
    int status;
    pid_t pid;
    if (posix_spawnp(&pid, argv[0], NULL, NULL, (char *const *)argv, environ) != 0) return 0;
    return waitpid(pid, &status, 0) == pid && WIFEXITED(status) && WEXITSTATUS(status) == 0;
}

int SetDefaultPrinter(const char *name)
{
    const char *argv[] = { "lpadmin", "-d", name, NULL };
    if (name == NULL || *name == '\0') { errno = 1801; /* ERROR_INVALID_PRINTER_NAME */ return 0; }
    if (Run(argv)) return 1;
    errno = 1801;
    return 0;
}

/* A connection to \\server\printer becomes the CUPS queue printer@server, which prints to the
 * server's queue over IPP. */
int AddPrinterConnection(const char *name)
{
    char server[256], printer[256], queue[600], uri[600];
    const char *argv[] = { "lpadmin", "-p", queue, "-E", "-v", uri, "-m", "everywhere", NULL };
    if (name == NULL || sscanf(name, "\\\\%255[^\\]\\%255s", server, printer) != 2) { errno = 1801; return 0; }
    snprintf(queue, sizeof queue, "%s@%s", printer, server);
    snprintf(uri, sizeof uri, "ipp://%s/printers/%s", server, printer);
    if (Run(argv)) return 1;
    errno = 1801;
    return 0;
}
