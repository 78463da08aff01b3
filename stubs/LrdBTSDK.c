/*
 * Stand-in for LrdBTSDK.dll, the SDK library of the device's Bluetooth radio and stack
 * (wrapped by Taldavia.Bluetooth.SDKBT).
 *
 * State (local radio, paired devices with their remote services and connections, local
 * services, virtual COM ports) is kept in $LCM_STATE_DIR/bt-state.txt (default /tmp/lcm-state),
 * read and written on every call, so it survives a restart.
 * The devices in range come from $LCM_STATE_DIR/bt-air.txt, one device a line:
 *     name | address | class of device | services | rssi
 *     Printer | 00:11:22:33:44:55 | 0x040680 | 1101,1105 | -60
 * (address xx:xx:xx:xx:xx:xx, class of device in hex, services as 16-bit SDP UUIDs in hex separated
 * by commas, RSSI in dBm; '#' starts a comment line). Files pushed to a device land in
 * $LCM_STATE_DIR/bt-inbox-<address without colons>/.
 * Callbacks (inquiry, bonding, connection status) are called from a thread of this library after
 * the starting call has returned.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <ctype.h>
#include <time.h>
#include <errno.h>
#include <unistd.h>
#include <pthread.h>
#include <dirent.h>
#include <sys/stat.h>

/* LRDBTERR */
#define BT_SUCCESS 0
#define LRDBT_FAIL 1
#define LRDBT_INVALID_PARAMETER 2
#define LRDBT_RADIO_DISABLED 3
#define LRDBT_NOT_FOUND 4
#define LRDBT_NOT_PAIRED 5
#define LRDBT_SERVICE_NOT_AVAILABLE 6
#define LRDBT_FILE_NOT_FOUND 7
#define RFCOMM_PORT_NOT_AVAILABLE 8

/* BT_MODULE_STATE, BT_STATUS_CHANGE, BT_DISCOVERABLE_MODE */
enum { DISABLED, INITIALIZING, ENABLED_DISCONNECTED, ENABLED_CONNECTED };
enum { BT_PROFILE_DISCONNECTED, BT_PROFILE_CONNECTED, BT_PROFILE_RECONNECTED };
enum { DISC_NONE, DISC_LIAC };

#define SPP 0x1101
#define OPP 0x1105
#define FTP 0x1106
#define NAP 0x1116
#define HID 0x1124

#define MAX_NAME 248
#define MAX_SERVICE_NAME 64
#define MAX_PATH_LEN 260
#define MAX_SDP 20
#define MAX_CONNECTIONS 20
#define MAX_DEVICES 30
#define MAX_SERVICES 20
#define MAX_AIR 32
#define MAX_VCOM 10
#define MAX_RFCOMM_CHANNEL 30

/* The SDK's structures, as SDKBT lays them out. */
typedef struct { uint8_t address[6]; } BT_ADDR;
typedef struct { uint8_t deviceClass0, deviceClass1, deviceClass2, reserved; } BT_COD;
typedef struct { uint32_t serviceUUID; } SDP_SERVICE;
typedef struct { uint32_t numSDPResults; SDP_SERVICE serviceResults[MAX_SDP]; } SDP_RESULTS;
typedef struct {
    char serviceName[MAX_SERVICE_NAME];
    int32_t serviceType;
    uint32_t isEnabled;
    char filePath[MAX_PATH_LEN];
    uint32_t portID;
} BT_SERVICE;
typedef struct { char deviceName[MAX_NAME]; BT_ADDR deviceAddress; } BT_DEVICE;
typedef struct { BT_ADDR deviceAddress; int32_t moduleState; } BT_LOCAL_DEVICE_STATUS;
typedef struct {
    uint32_t isConnected;
    uint32_t numConnections;
    char connectedService[MAX_CONNECTIONS][MAX_SERVICE_NAME];
    uint32_t isInitiatedConnection[MAX_CONNECTIONS];
    int32_t rssi;
    char deviceName[MAX_NAME];
} BT_REMOTE_DEVICE_STATUS;
typedef struct { BT_REMOTE_DEVICE_STATUS status; int32_t statusChange; } BT_CONNECTION_STATUS;
typedef struct {
    char deviceName[MAX_NAME];
    BT_ADDR deviceAddress;
    BT_COD deviceClass;
    SDP_RESULTS servicesResult;
} BT_INQUIRY_RESULT;
typedef struct { uint32_t numDevices; uint32_t inquiryComplete; BT_INQUIRY_RESULT results[]; } BT_INQUIRY_RESULTS;
typedef struct { uint32_t bondingResult; BT_DEVICE btDevice; } BT_BONDING_RESULT;
typedef struct { uint32_t portNumber; uint32_t inUse; uint32_t portType; } BT_SERIAL_INFO;

typedef void (*pfnResults)(void *results, uint32_t param);

/* The stack's own records. */
typedef struct {
    char name[MAX_SERVICE_NAME];
    int type;
    unsigned enabled, port, connected;
    char path[MAX_PATH_LEN];
} service_t;
typedef struct {
    char name[MAX_NAME];
    uint8_t addr[6];
    uint32_t cod;
    int nsvc;
    service_t svc[MAX_SERVICES];
} device_t;
typedef struct {
    uint8_t addr[6];
    int enabled, registered, discmode;
    long discuntil;
    int ndev;
    device_t dev[MAX_DEVICES];
    int nlocal;
    service_t local[MAX_SERVICES];
    int nvcom;
    unsigned vcom[MAX_VCOM];
} state_t;
typedef struct {
    char name[MAX_NAME];
    uint8_t addr[6];
    uint32_t cod;
    int nsvc;
    uint32_t svc[MAX_SDP];
    int rssi;
} air_t;

static pthread_mutex_t state_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t callback_lock = PTHREAD_MUTEX_INITIALIZER;
static state_t st;
static unsigned inquiry_gen;
static __thread int in_inquiry_callback;
static pfnResults connection_cb;
static uint32_t connection_param;

/* ---------- files ---------- */

static void make_dirs(const char *path)
{
    char tmp[1024];
    snprintf(tmp, sizeof tmp, "%s", path);
    for (char *p = tmp + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(tmp, 0755); *p = '/'; }
    mkdir(tmp, 0755);
}

static const char *state_dir(void)
{
    static __thread char dir[768];
    const char *d = getenv("LCM_STATE_DIR");
    snprintf(dir, sizeof dir, "%s", (d && *d) ? d : "/tmp/lcm-state");
    make_dirs(dir);
    return dir;
}

static void state_file(char *buf, size_t len, const char *name)
{
    snprintf(buf, len, "%s/%s", state_dir(), name);
}

static void copy_text(char *dst, size_t len, const char *src)
{
    size_t i = 0;
    for (; src && src[i] && i + 1 < len; i++)
        dst[i] = (src[i] == '\t' || src[i] == '\n' || src[i] == '\r') ? ' ' : src[i];
    dst[i] = 0;
}

static int parse_addr(const char *s, uint8_t *addr)
{
    unsigned octets[6];
    if (sscanf(s, " %2x:%2x:%2x:%2x:%2x:%2x", &octets[0], &octets[1], &octets[2], &octets[3], &octets[4], &octets[5]) != 6)
        return 0;
    for (int i = 0; i < 6; i++) addr[i] = (uint8_t)octets[i];
    return 1;
}

static void addr_text(const uint8_t *addr, char *buf, size_t len)
{
    snprintf(buf, len, "%02X:%02X:%02X:%02X:%02X:%02X", addr[0], addr[1], addr[2], addr[3], addr[4], addr[5]);
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static void add_local_default(int type, const char *name, unsigned enabled, const char *folder)
{
    service_t *s = &st.local[st.nlocal++];
    memset(s, 0, sizeof *s);
    copy_text(s->name, sizeof s->name, name);
    s->type = type;
    s->enabled = enabled;
    if (folder) {
        char path[1024];
        snprintf(path, sizeof path, "%s/%s", state_dir(), folder);
        make_dirs(path);
        copy_text(s->path, sizeof s->path, path);
    }
}

/* A first start: a new radio address, the radio on, and the stack's standard local services. */
static void default_state(void)
{
    memset(&st, 0, sizeof st);
    FILE *r = fopen("/dev/urandom", "rb");
    if (!r || fread(st.addr, 1, 6, r) != 6) {
        unsigned long v = (unsigned long)time(NULL) ^ ((unsigned long)getpid() << 16);
        for (int i = 0; i < 6; i++) st.addr[i] = (uint8_t)(v >> (i * 5));
    }
    if (r) fclose(r);
    st.addr[0] &= 0xFE;
    st.enabled = 1;
    add_local_default(OPP, "Object Push", 1, "bt-obex");
    add_local_default(FTP, "File Transfer", 1, "bt-ftp");
    add_local_default(NAP, "PAN", 0, NULL);
    add_local_default(HID, "HID", 0, NULL);
}

/* Fields of one line, separated by tabs (empty fields kept). */
static int split(char *line, char **f, int max, char sep)
{
    int n = 0;
    f[n++] = line;
    for (char *p = line; *p && n < max; p++)
        if (*p == sep) { *p = 0; f[n++] = p + 1; }
    return n;
}

static void parse_service(service_t *s, char **f, int withConnected)
{
    memset(s, 0, sizeof *s);
    copy_text(s->name, sizeof s->name, f[1]);
    s->type = (int)strtol(f[2], NULL, 0);
    s->enabled = (unsigned)strtoul(f[3], NULL, 10);
    s->port = (unsigned)strtoul(f[4], NULL, 10);
    if (withConnected) s->connected = (unsigned)strtoul(f[5], NULL, 10);
    copy_text(s->path, sizeof s->path, f[withConnected ? 6 : 5]);
}

static int save_state(void);

static void load_state(void)
{
    char path[1024], line[2048];
    state_file(path, sizeof path, "bt-state.txt");
    FILE *fp = fopen(path, "r");
    if (!fp) { default_state(); save_state(); return; }
    memset(&st, 0, sizeof st);
    device_t *dev = NULL;
    while (fgets(line, sizeof line, fp)) {
        line[strcspn(line, "\r\n")] = 0;
        char *f[8];
        int n = split(line, f, 8, '\t');
        if (!strcmp(f[0], "local") && n >= 6) {
            parse_addr(f[1], st.addr);
            st.enabled = atoi(f[2]); st.registered = atoi(f[3]);
            st.discmode = atoi(f[4]); st.discuntil = atol(f[5]);
        } else if (!strcmp(f[0], "device") && n >= 4 && st.ndev < MAX_DEVICES) {
            dev = &st.dev[st.ndev++];
            memset(dev, 0, sizeof *dev);
            copy_text(dev->name, sizeof dev->name, f[1]);
            parse_addr(f[2], dev->addr);
            dev->cod = (uint32_t)strtoul(f[3], NULL, 16);
        } else if (!strcmp(f[0], "remote") && n >= 7 && dev && dev->nsvc < MAX_SERVICES) {
            parse_service(&dev->svc[dev->nsvc++], f, 1);
        } else if (!strcmp(f[0], "service") && n >= 6 && st.nlocal < MAX_SERVICES) {
            parse_service(&st.local[st.nlocal++], f, 0);
        } else if (!strcmp(f[0], "vcom") && n >= 2 && st.nvcom < MAX_VCOM) {
            st.vcom[st.nvcom++] = (unsigned)atoi(f[1]);
        }
    }
    fclose(fp);
}

static int save_state(void)
{
    char path[1024], tmp[1100], address[20];
    state_file(path, sizeof path, "bt-state.txt");
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *fp = fopen(tmp, "w");
    if (!fp) return LRDBT_FAIL;
    addr_text(st.addr, address, sizeof address);
    fprintf(fp, "local\t%s\t%d\t%d\t%d\t%ld\n", address, st.enabled, st.registered, st.discmode, st.discuntil);
    for (int i = 0; i < st.ndev; i++) {
        device_t *d = &st.dev[i];
        addr_text(d->addr, address, sizeof address);
        fprintf(fp, "device\t%s\t%s\t%06X\n", d->name, address, d->cod);
        for (int j = 0; j < d->nsvc; j++) {
            service_t *s = &d->svc[j];
            fprintf(fp, "remote\t%s\t0x%04X\t%u\t%u\t%u\t%s\n", s->name, s->type, s->enabled, s->port, s->connected, s->path);
        }
    }
    for (int i = 0; i < st.nlocal; i++) {
        service_t *s = &st.local[i];
        fprintf(fp, "service\t%s\t0x%04X\t%u\t%u\t%s\n", s->name, s->type, s->enabled, s->port, s->path);
    }
    for (int i = 0; i < st.nvcom; i++)
        fprintf(fp, "vcom\t%u\n", st.vcom[i]);
    fclose(fp);
    return rename(tmp, path) == 0 ? BT_SUCCESS : LRDBT_FAIL;
}

/* The devices in range, from bt-air.txt. */
static int load_air(air_t *air, int max)
{
    char path[1024], line[1024];
    state_file(path, sizeof path, "bt-air.txt");
    FILE *fp = fopen(path, "r");
    if (!fp) return 0;
    int n = 0;
    while (n < max && fgets(line, sizeof line, fp)) {
        line[strcspn(line, "\r\n")] = 0;
        char *t = trim(line);
        if (!*t || *t == '#') continue;
        char *f[5];
        if (split(t, f, 5, '|') < 5) continue;
        air_t *a = &air[n];
        memset(a, 0, sizeof *a);
        if (!parse_addr(f[1], a->addr)) continue;
        copy_text(a->name, sizeof a->name, trim(f[0]));
        a->cod = (uint32_t)strtoul(trim(f[2]), NULL, 16);
        for (char *s = strtok(f[3], ", "); s && a->nsvc < MAX_SDP; s = strtok(NULL, ", "))
            a->svc[a->nsvc++] = (uint32_t)strtoul(s, NULL, 16);
        a->rssi = atoi(trim(f[4]));
        n++;
    }
    fclose(fp);
    return n;
}

static int find_air(const uint8_t *addr, air_t *out)
{
    air_t air[MAX_AIR];
    int n = load_air(air, MAX_AIR);
    for (int i = 0; i < n; i++)
        if (!memcmp(air[i].addr, addr, 6)) { *out = air[i]; return 1; }
    return 0;
}

static int air_offers(const air_t *a, int type)
{
    for (int i = 0; i < a->nsvc; i++)
        if ((int)a->svc[i] == type) return 1;
    return 0;
}

/* ---------- records ---------- */

static device_t *find_device(const char *name)
{
    for (int i = 0; name && i < st.ndev; i++)
        if (!strcmp(st.dev[i].name, name)) return &st.dev[i];
    return NULL;
}

static service_t *find_service(service_t *list, int n, const char *name)
{
    for (int i = 0; name && i < n; i++)
        if (!strcmp(list[i].name, name)) return &list[i];
    return NULL;
}

static void remove_at(void *base, int *n, int index, size_t size)
{
    memmove((char *)base + index * size, (char *)base + (index + 1) * size, (size_t)(*n - index - 1) * size);
    (*n)--;
}

static void to_sdk(const service_t *s, BT_SERVICE *out)
{
    memset(out, 0, sizeof *out);
    copy_text(out->serviceName, sizeof out->serviceName, s->name);
    out->serviceType = s->type;
    out->isEnabled = s->enabled;
    copy_text(out->filePath, sizeof out->filePath, s->path);
    out->portID = s->port;
}

static int any_connection(void)
{
    for (int i = 0; i < st.ndev; i++)
        for (int j = 0; j < st.dev[i].nsvc; j++)
            if (st.dev[i].svc[j].connected) return 1;
    return 0;
}

static void device_status(device_t *d, BT_REMOTE_DEVICE_STATUS *out)
{
    air_t a;
    memset(out, 0, sizeof *out);
    copy_text(out->deviceName, sizeof out->deviceName, d->name);
    out->rssi = find_air(d->addr, &a) ? a.rssi : -127;
    for (int j = 0; j < d->nsvc && out->numConnections < MAX_CONNECTIONS; j++)
        if (d->svc[j].connected) {
            copy_text(out->connectedService[out->numConnections], MAX_SERVICE_NAME, d->svc[j].name);
            out->isInitiatedConnection[out->numConnections++] = 0;
        }
    out->isConnected = out->numConnections > 0;
}

static const char *type_name(int type)
{
    switch (type) {
    case SPP: return "Serial Port";
    case OPP: return "Object Push";
    case FTP: return "File Transfer";
    case 0x1108: return "Headset";
    case 0x110B: return "Audio Sink";
    case 0x1115: return "PAN User";
    case NAP: return "Network Access Point";
    case 0x1117: return "Group Network";
    case 0x111E: return "Handsfree";
    case HID: return "Human Interface Device";
    case 0x1131: return "Headset HS";
    }
    return NULL;
}

/* ---------- threads ---------- */

static void sleep_ms(long ms)
{
    struct timespec ts = { ms / 1000, (ms % 1000) * 1000000L };
    nanosleep(&ts, NULL);
}

static void start_thread(void *(*fn)(void *), void *arg)
{
    pthread_t t;
    pthread_attr_t attr;
    pthread_attr_init(&attr);
    pthread_attr_setdetachstate(&attr, PTHREAD_CREATE_DETACHED);
    if (pthread_create(&t, &attr, fn, arg) != 0) free(arg);
    pthread_attr_destroy(&attr);
}

typedef struct { pfnResults cb; uint32_t param; BT_CONNECTION_STATUS status; } connection_job;

static void *connection_thread(void *arg)
{
    connection_job *job = arg;
    job->cb(&job->status, job->param);
    free(job);
    return NULL;
}

/* Called with state_lock held. */
static void raise_connection_status(device_t *d, int change)
{
    if (!connection_cb) return;
    connection_job *job = calloc(1, sizeof *job);
    if (!job) return;
    job->cb = connection_cb;
    job->param = connection_param;
    device_status(d, &job->status.status);
    job->status.statusChange = change;
    start_thread(connection_thread, job);
}

int LRD_BT_InquiryCancel(void);

/* ---------- local device ---------- */

#define BEGIN pthread_mutex_lock(&state_lock); load_state()
#define END(r) do { int _r = (r); pthread_mutex_unlock(&state_lock); return _r; } while (0)
#define SAVE_END() END(save_state())

int LRD_BT_IsBluetoothEnabled(void)
{
    BEGIN;
    END(st.enabled ? BT_SUCCESS : LRDBT_RADIO_DISABLED);
}

int LRD_BT_EnableBluetooth(void)
{
    BEGIN;
    st.enabled = 1;
    SAVE_END();
}

int LRD_BT_DisableBluetooth(void)
{
    BEGIN;
    st.enabled = st.registered = 0;
    st.discmode = DISC_NONE;
    st.discuntil = 0;
    for (int i = 0; i < st.ndev; i++)
        for (int j = 0; j < st.dev[i].nsvc; j++)
            st.dev[i].svc[j].connected = 0;
    int r = save_state();
    pthread_mutex_unlock(&state_lock);
    LRD_BT_InquiryCancel();
    return r;
}

int LRD_BT_RegisterWithStack(void)
{
    BEGIN;
    if (!st.enabled) END(LRDBT_RADIO_DISABLED);
    st.registered = 1;
    SAVE_END();
}

int LRD_BT_DeregisterWithStack(void)
{
    BEGIN;
    st.registered = 0;
    SAVE_END();
}

int LRD_BT_SetDiscoverability(int mode, uint32_t seconds)
{
    BEGIN;
    if (mode != DISC_NONE && mode != DISC_LIAC) END(LRDBT_INVALID_PARAMETER);
    if (!st.enabled) END(LRDBT_RADIO_DISABLED);
    st.discmode = mode;
    st.discuntil = (mode == DISC_NONE) ? 0 : (long)time(NULL) + (long)seconds;
    SAVE_END();
}

int LRD_BT_GetLocalDeviceStatus(BT_LOCAL_DEVICE_STATUS *status)
{
    if (!status) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    memcpy(status->deviceAddress.address, st.addr, 6);
    status->moduleState = !st.enabled ? DISABLED : !st.registered ? INITIALIZING
                        : any_connection() ? ENABLED_CONNECTED : ENABLED_DISCONNECTED;
    END(BT_SUCCESS);
}

int LRD_BT_BdAddrToStr(const uint8_t *address, char *text, uint32_t length)
{
    if (!address || !text || length < 18) return LRDBT_INVALID_PARAMETER;
    addr_text(address, text, length);
    return BT_SUCCESS;
}

/* ---------- inquiry and bonding ---------- */

typedef struct { unsigned gen; uint32_t seconds; pfnResults cb; uint32_t param; } inquiry_job;

static void *inquiry_thread(void *arg)
{
    inquiry_job *job = arg;
    air_t air[MAX_AIR];
    int n = load_air(air, MAX_AIR);
    BT_INQUIRY_RESULTS *res = calloc(1, sizeof *res + (size_t)(n ? n : 1) * sizeof(BT_INQUIRY_RESULT));
    long step = (long)job->seconds * 1000 / (n + 1);
    if (step > 250) step = 250;
    for (int i = 0; res && i < n; i++) {
        BT_INQUIRY_RESULT *r = &res->results[i];
        copy_text(r->deviceName, sizeof r->deviceName, air[i].name);
        memcpy(r->deviceAddress.address, air[i].addr, 6);
        r->deviceClass.deviceClass0 = air[i].cod & 0xFF;
        r->deviceClass.deviceClass1 = (air[i].cod >> 8) & 0xFF;
        r->deviceClass.deviceClass2 = (air[i].cod >> 16) & 0xFF;
        r->servicesResult.numSDPResults = (uint32_t)air[i].nsvc;
        for (int j = 0; j < air[i].nsvc; j++)
            r->servicesResult.serviceResults[j].serviceUUID = air[i].svc[j];
    }
    /* One device more on every callback; the last holds them all and is marked complete. */
    for (int k = (n ? 1 : 0); res && k <= n; k++) {
        sleep_ms(step);
        pthread_mutex_lock(&callback_lock);
        if (job->gen != inquiry_gen) { pthread_mutex_unlock(&callback_lock); break; }
        res->numDevices = (uint32_t)k;
        res->inquiryComplete = (k == n);
        in_inquiry_callback = 1;
        job->cb(res, job->param);
        in_inquiry_callback = 0;
        pthread_mutex_unlock(&callback_lock);
    }
    free(res);
    free(job);
    return NULL;
}

int LRD_BT_InquiryStart(int mode, uint32_t seconds, pfnResults cb, uint32_t param)
{
    if (!cb || mode != 0) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    int enabled = st.enabled;
    pthread_mutex_unlock(&state_lock);
    if (!enabled) return LRDBT_RADIO_DISABLED;
    inquiry_job *job = calloc(1, sizeof *job);
    if (!job) return LRDBT_FAIL;
    if (!in_inquiry_callback) pthread_mutex_lock(&callback_lock);
    job->gen = ++inquiry_gen;
    if (!in_inquiry_callback) pthread_mutex_unlock(&callback_lock);
    job->seconds = seconds;
    job->cb = cb;
    job->param = param;
    start_thread(inquiry_thread, job);
    return BT_SUCCESS;
}

/* No inquiry callback comes after this returns. */
int LRD_BT_InquiryCancel(void)
{
    if (!in_inquiry_callback) pthread_mutex_lock(&callback_lock);
    inquiry_gen++;
    if (!in_inquiry_callback) pthread_mutex_unlock(&callback_lock);
    return BT_SUCCESS;
}

typedef struct { uint8_t addr[6]; pfnResults cb; uint32_t param; } bonding_job;

static void *bonding_thread(void *arg)
{
    bonding_job *job = arg;
    BT_BONDING_RESULT res;
    air_t a;
    memset(&res, 0, sizeof res);
    memcpy(res.btDevice.deviceAddress.address, job->addr, 6);
    res.bondingResult = 1;
    sleep_ms(200);
    pthread_mutex_lock(&state_lock);
    load_state();
    if (st.enabled && find_air(job->addr, &a)) {
        device_t *d = NULL;
        for (int i = 0; i < st.ndev; i++)
            if (!memcmp(st.dev[i].addr, job->addr, 6)) d = &st.dev[i];
        if (!d && st.ndev < MAX_DEVICES) {
            d = &st.dev[st.ndev++];
            memset(d, 0, sizeof *d);
            memcpy(d->addr, job->addr, 6);
        }
        if (d) {
            /* A device without a name is kept under its address. */
            if (a.name[0]) copy_text(d->name, sizeof d->name, a.name);
            else addr_text(a.addr, d->name, sizeof d->name);
            d->cod = a.cod;
            if (save_state() == BT_SUCCESS) {
                res.bondingResult = 0;
                copy_text(res.btDevice.deviceName, sizeof res.btDevice.deviceName, d->name);
            }
        }
    }
    pthread_mutex_unlock(&state_lock);
    job->cb(&res, job->param);
    free(job);
    return NULL;
}

int LRD_BT_BondingStartBDADDR(const uint8_t *address, pfnResults cb, uint32_t param)
{
    static const uint8_t zero[6];
    if (!address || !cb || !memcmp(address, zero, 6)) return LRDBT_FAIL;
    BEGIN;
    int enabled = st.enabled;
    pthread_mutex_unlock(&state_lock);
    if (!enabled) return LRDBT_FAIL;
    bonding_job *job = calloc(1, sizeof *job);
    if (!job) return LRDBT_FAIL;
    memcpy(job->addr, address, 6);
    job->cb = cb;
    job->param = param;
    start_thread(bonding_thread, job);
    return BT_SUCCESS;
}

int LRD_BT_SDP_ServiceSearch(const uint8_t *address, int32_t *types, uint32_t length, uint32_t *count)
{
    air_t a;
    if (!address || !types || !count) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    *count = 0;
    if (!st.enabled) END(LRDBT_RADIO_DISABLED);
    if (!find_air(address, &a)) END(LRDBT_SERVICE_NOT_AVAILABLE);
    for (int i = 0; i < a.nsvc && *count < length; i++)
        types[(*count)++] = (int32_t)a.svc[i];
    END(BT_SUCCESS);
}

/* ---------- paired devices ---------- */

int LRD_BT_GetAllDevices(BT_DEVICE *devices, uint32_t *count)
{
    if (!devices || !count) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    uint32_t n = 0;
    for (int i = 0; i < st.ndev && n < *count; i++, n++) {
        memset(&devices[n], 0, sizeof devices[n]);
        copy_text(devices[n].deviceName, MAX_NAME, st.dev[i].name);
        memcpy(devices[n].deviceAddress.address, st.dev[i].addr, 6);
    }
    *count = n;
    END(BT_SUCCESS);
}

int LRD_BT_GetDevice(const char *name, BT_DEVICE *device)
{
    if (!device) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    device_t *d = find_device(name);
    if (!d) END(LRDBT_NOT_FOUND);
    memset(device, 0, sizeof *device);
    copy_text(device->deviceName, MAX_NAME, d->name);
    memcpy(device->deviceAddress.address, d->addr, 6);
    END(BT_SUCCESS);
}

int LRD_BT_DeleteDevice(const char *name)
{
    BEGIN;
    device_t *d = find_device(name);
    if (!d) END(LRDBT_NOT_FOUND);
    remove_at(st.dev, &st.ndev, (int)(d - st.dev), sizeof *d);
    SAVE_END();
}

int LRD_BT_GetRemoteDeviceStatus(const char *name, BT_REMOTE_DEVICE_STATUS *status)
{
    if (!status) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    device_t *d = find_device(name);
    if (!d) END(LRDBT_NOT_FOUND);
    device_status(d, status);
    END(BT_SUCCESS);
}

int LRD_BT_RegisterConnectionStatus(pfnResults cb, uint32_t param)
{
    pthread_mutex_lock(&state_lock);
    connection_cb = cb;
    connection_param = param;
    pthread_mutex_unlock(&state_lock);
    return BT_SUCCESS;
}

/* ---------- remote services ---------- */

int LRD_BT_GetAllRemoteServices(const char *name, BT_SERVICE *services, uint32_t *count)
{
    if (!services || !count) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    device_t *d = find_device(name);
    uint32_t n = 0;
    for (int i = 0; d && i < d->nsvc && n < *count; i++)
        to_sdk(&d->svc[i], &services[n++]);
    *count = n;
    END(d ? BT_SUCCESS : LRDBT_NOT_FOUND);
}

int LRD_BT_GetRemoteServiceByName(const char *name, const char *service, BT_SERVICE *out)
{
    if (!out) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    device_t *d = find_device(name);
    service_t *s = d ? find_service(d->svc, d->nsvc, service) : NULL;
    if (!s) END(LRDBT_NOT_FOUND);
    to_sdk(s, out);
    END(BT_SUCCESS);
}

/* Stores the service, named after its type (numbered when that is taken); the name comes back in svc. */
int LRD_BT_AddRemoteService(const char *name, BT_SERVICE *svc)
{
    if (!svc) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    device_t *d = find_device(name);
    if (!d) END(LRDBT_NOT_FOUND);
    if (d->nsvc >= MAX_SERVICES) END(LRDBT_FAIL);
    service_t s;
    memset(&s, 0, sizeof s);
    char base[MAX_SERVICE_NAME];
    if (type_name(svc->serviceType)) snprintf(base, sizeof base, "%s", type_name(svc->serviceType));
    else snprintf(base, sizeof base, "Service 0x%04X", (unsigned)svc->serviceType);
    snprintf(s.name, sizeof s.name, "%s", base);
    for (int k = 2; find_service(d->svc, d->nsvc, s.name); k++) {
        char numbered[2 * MAX_SERVICE_NAME];
        snprintf(numbered, sizeof numbered, "%s %d", base, k);
        copy_text(s.name, sizeof s.name, numbered);
    }
    s.type = svc->serviceType;
    s.enabled = svc->isEnabled;
    s.port = svc->portID;
    copy_text(s.path, sizeof s.path, svc->filePath);
    d->svc[d->nsvc++] = s;
    to_sdk(&s, svc);
    SAVE_END();
}

/* Takes name, enabled state, folder and port from svc; the type stays. */
static int modify_service(service_t *list, int n, service_t *s, BT_SERVICE *svc)
{
    char newname[MAX_SERVICE_NAME];
    copy_text(newname, sizeof newname, svc->serviceName);
    if (newname[0] && strcmp(newname, s->name)) {
        if (find_service(list, n, newname)) return RFCOMM_PORT_NOT_AVAILABLE;
        snprintf(s->name, sizeof s->name, "%s", newname);
    }
    s->enabled = svc->isEnabled;
    s->port = svc->portID;
    copy_text(s->path, sizeof s->path, svc->filePath);
    to_sdk(s, svc);
    return BT_SUCCESS;
}

int LRD_BT_ModifyRemoteServiceByName(const char *name, const char *service, BT_SERVICE *svc)
{
    if (!svc) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    device_t *d = find_device(name);
    service_t *s = d ? find_service(d->svc, d->nsvc, service) : NULL;
    if (!s) END(LRDBT_NOT_FOUND);
    int r = modify_service(d->svc, d->nsvc, s, svc);
    if (r != BT_SUCCESS) END(r);
    SAVE_END();
}

int LRD_BT_DeleteRemoteServiceByName(const char *name, const char *service)
{
    BEGIN;
    device_t *d = find_device(name);
    service_t *s = d ? find_service(d->svc, d->nsvc, service) : NULL;
    if (!s) END(LRDBT_NOT_FOUND);
    remove_at(d->svc, &d->nsvc, (int)(s - d->svc), sizeof *s);
    SAVE_END();
}

int LRD_BT_ServiceConnect(const char *name, const char *service)
{
    air_t a;
    BEGIN;
    if (!st.enabled) END(LRDBT_RADIO_DISABLED);
    device_t *d = find_device(name);
    service_t *s = d ? find_service(d->svc, d->nsvc, service) : NULL;
    if (!s) END(LRDBT_NOT_FOUND);
    if (!find_air(d->addr, &a) || !air_offers(&a, s->type)) END(LRDBT_SERVICE_NOT_AVAILABLE);
    int change = s->connected ? BT_PROFILE_RECONNECTED : BT_PROFILE_CONNECTED;
    s->connected = 1;
    int r = save_state();
    if (r == BT_SUCCESS) raise_connection_status(d, change);
    END(r);
}

int LRD_BT_ServiceDisconnect(const char *name, const char *service)
{
    BEGIN;
    device_t *d = find_device(name);
    service_t *s = d ? find_service(d->svc, d->nsvc, service) : NULL;
    if (!s) END(LRDBT_NOT_FOUND);
    if (!s->connected) END(LRDBT_FAIL);
    s->connected = 0;
    int r = save_state();
    if (r == BT_SUCCESS) raise_connection_status(d, BT_PROFILE_DISCONNECTED);
    END(r);
}

/* Sends dir/file to the device's inbox in the state folder. */
static int push(const char *name, const char *dir, const char *file, int type)
{
    char src[1024], dst[1400], inbox[1100], buf[8192];
    air_t a;
    if (!file || !*file) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    if (!st.enabled) END(LRDBT_RADIO_DISABLED);
    device_t *d = find_device(name);
    if (!d) END(LRDBT_NOT_PAIRED);
    if (dir && *dir) snprintf(src, sizeof src, "%s/%s", dir, file);
    else snprintf(src, sizeof src, "%s", file);
    FILE *in = fopen(src, "rb");
    if (!in) END(LRDBT_FILE_NOT_FOUND);
    if (!find_air(d->addr, &a) || !air_offers(&a, type)) { fclose(in); END(LRDBT_SERVICE_NOT_AVAILABLE); }
    snprintf(inbox, sizeof inbox, "%s/bt-inbox-%02X%02X%02X%02X%02X%02X", state_dir(),
             d->addr[0], d->addr[1], d->addr[2], d->addr[3], d->addr[4], d->addr[5]);
    make_dirs(inbox);
    const char *base = strrchr(file, '/');
    snprintf(dst, sizeof dst, "%s/%s", inbox, base ? base + 1 : file);
    FILE *out = fopen(dst, "wb");
    int r = out ? BT_SUCCESS : LRDBT_FAIL;
    size_t n;
    while (out && (n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n) { r = LRDBT_FAIL; break; }
    if (out && fclose(out) != 0) r = LRDBT_FAIL;
    fclose(in);
    END(r);
}

int LRD_BT_OBEX_Push(const char *name, const char *dir, const char *file)
{
    return push(name, dir, file, OPP);
}

int LRD_BT_OBEX_FTP_Push(const char *name, const char *dir, const char *file)
{
    return push(name, dir, file, FTP);
}

/* ---------- local services ---------- */

int LRD_BT_GetAllLocalServices(BT_SERVICE *services, uint32_t *count)
{
    if (!services || !count) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    uint32_t n = 0;
    for (int i = 0; i < st.nlocal && n < *count; i++)
        to_sdk(&st.local[i], &services[n++]);
    *count = n;
    END(BT_SUCCESS);
}

static int channel_taken(unsigned port, const service_t *except)
{
    for (int i = 0; i < st.nlocal; i++)
        if (&st.local[i] != except && st.local[i].type == SPP && st.local[i].port == port) return 1;
    return 0;
}

int LRD_BT_ModifyLocalServiceByName(const char *name, BT_SERVICE *svc)
{
    if (!svc) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    service_t *s = find_service(st.local, st.nlocal, name);
    if (!s) END(LRDBT_NOT_FOUND);
    if (s->type == SPP && (svc->portID == 0 || channel_taken(svc->portID, s))) END(RFCOMM_PORT_NOT_AVAILABLE);
    int r = modify_service(st.local, st.nlocal, s, svc);
    if (r != BT_SUCCESS) END(r);
    SAVE_END();
}

/* A new serial port server on the given RFCOMM channel, or on the first free one. */
int LRD_BT_AddSerialPortServer(BT_SERVICE *svc)
{
    if (!svc) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    service_t s;
    memset(&s, 0, sizeof s);
    copy_text(s.name, sizeof s.name, svc->serviceName);
    if (!s.name[0]) END(LRDBT_INVALID_PARAMETER);
    if (find_service(st.local, st.nlocal, s.name)) END(RFCOMM_PORT_NOT_AVAILABLE);
    if (st.nlocal >= MAX_SERVICES) END(LRDBT_FAIL);
    s.port = svc->portID;
    if (s.port == 0)
        for (unsigned c = 1; c <= MAX_RFCOMM_CHANNEL && !s.port; c++)
            if (!channel_taken(c, NULL)) s.port = c;
    if (s.port == 0 || s.port > MAX_RFCOMM_CHANNEL || channel_taken(s.port, NULL)) END(RFCOMM_PORT_NOT_AVAILABLE);
    s.type = SPP;
    s.enabled = 1;
    st.local[st.nlocal++] = s;
    to_sdk(&s, svc);
    SAVE_END();
}

int LRD_BT_RemoveSerialPortServer(const char *name)
{
    BEGIN;
    service_t *s = find_service(st.local, st.nlocal, name);
    if (!s || s->type != SPP) END(LRDBT_NOT_FOUND);
    remove_at(st.local, &st.nlocal, (int)(s - st.local), sizeof *s);
    SAVE_END();
}

/* ---------- serial ports ---------- */

/* The machine's own UARTs (ttySn with a port type) are COMn+1. */
static int physical_ports(unsigned *ports, int max)
{
    int n = 0;
    DIR *dir = opendir("/sys/class/tty");
    struct dirent *e;
    while (dir && (e = readdir(dir)) && n < max) {
        char path[512];
        unsigned num;
        if (sscanf(e->d_name, "ttyS%u", &num) != 1) continue;
        snprintf(path, sizeof path, "/sys/class/tty/%s/type", e->d_name);
        FILE *fp = fopen(path, "r");
        int type = 0;
        if (fp) { if (fscanf(fp, "%d", &type) != 1) type = 0; fclose(fp); }
        if (type != 0 && num < 255) ports[n++] = num + 1;
    }
    if (dir) closedir(dir);
    for (int i = 1; i < n; i++)
        for (int j = i; j > 0 && ports[j - 1] > ports[j]; j--) {
            unsigned t = ports[j]; ports[j] = ports[j - 1]; ports[j - 1] = t;
        }
    return n;
}

/* A port is in use while a connected serial port service of a paired device holds it. */
static int port_in_use(unsigned port)
{
    for (int i = 0; i < st.ndev; i++)
        for (int j = 0; j < st.dev[i].nsvc; j++)
            if (st.dev[i].svc[j].connected && st.dev[i].svc[j].type == SPP && st.dev[i].svc[j].port == port)
                return 1;
    return 0;
}

int LRD_BT_GetSerialPorts(BT_SERIAL_INFO *ports, uint32_t *count)
{
    unsigned phys[64];
    if (!ports || !count) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    int np = physical_ports(phys, 64);
    uint32_t n = 0;
    for (int i = 0; i < np + st.nvcom && n < *count; i++) {
        ports[n].portNumber = i < np ? phys[i] : st.vcom[i - np];
        ports[n].portType = i < np ? 0 : 1;
        ports[n].inUse = (uint32_t)port_in_use(ports[n].portNumber);
        n++;
    }
    *count = n;
    END(BT_SUCCESS);
}

int LRD_BT_AddVirtualCOMPort(uint32_t port)
{
    unsigned phys[64];
    if (port < 1 || port > 9) return LRDBT_INVALID_PARAMETER;
    BEGIN;
    int np = physical_ports(phys, 64);
    for (int i = 0; i < np; i++)
        if (phys[i] == port) END(RFCOMM_PORT_NOT_AVAILABLE);
    for (int i = 0; i < st.nvcom; i++)
        if (st.vcom[i] == port) END(RFCOMM_PORT_NOT_AVAILABLE);
    if (st.nvcom >= MAX_VCOM) END(LRDBT_FAIL);
    st.vcom[st.nvcom++] = port;
    SAVE_END();
}

int LRD_BT_RemoveVirtualCOMPort(uint32_t port)
{
    BEGIN;
    for (int i = 0; i < st.nvcom; i++)
        if (st.vcom[i] == port) {
            remove_at(st.vcom, &st.nvcom, i, sizeof st.vcom[0]);
            SAVE_END();
        }
    END(LRDBT_NOT_FOUND);
}
