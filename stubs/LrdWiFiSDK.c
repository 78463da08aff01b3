/*
 * Stand-in for the Wi-Fi radio's SDK library, LrdWiFiSDK.dll (wrapped by Taldavia.WIFI.SDK).
 *   Profiles (configs, at most 20), the active config, the third-party config and the global
 *   config are kept in $LCM_STATE_DIR/wifi-sdk.txt, in the same text format as a settings file
 *   written by ExportSettings. The radio's on/off state is the global config's radioState.
 *   Credentials travel inside the SDCConfig (CRYPT fields), so they are stored with the profile.
 *   The access points in the air are read from $LCM_STATE_DIR/wifi-air.txt, one a line, fields
 *   separated by '|' ('#' starts a comment line):
 *       SSID | BSSID (MAC) | channel | RSSI (dBm) | security | AP IP | client IP | AP name |
 *       beacon period | DTIM
 *   security is a WEPTYPE name without its prefix (OPEN, OPEN_KEY, WEP, WPAPSK_TKIP, WPA2PSK_AES,
 *   WPA2_AES_8021X, ...) or its number; the fields after security may be left out.
 *   The card is associated while the radio is on and the active profile's SSID is in the air
 *   (the strongest such access point); the interface name is the local interface that holds the
 *   client address (127.0.0.1's interface when not associated).
 */
#include <ctype.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <arpa/inet.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/utsname.h>
#include <unistd.h>

#define CONFIG_NAME_SZ 33
#define SSID_SZ 33
#define CLIENT_NAME_SZ 17
#define AP_NAME_SZ 17
#define CRYPT_BUFFER_SIZE 120
#define CERT_PATH_SZ 128
#define INTERFACE_NAME_SZ 32
#define MAX_CONFIGS 20
#define MAX_APS 64
#define WEP_KEY_SZ 13
#define WEP_LEN_OFFSET (4 * WEP_KEY_SZ)
#define WEP_TX_OFFSET (WEP_LEN_OFFSET + 4)
#define WEP_CRYPT_SIZE (WEP_TX_OFFSET + 1)

#define DRIVER_VERSION 0x03040201
#define FILE_HEADER "LrdWiFiSDK settings 1"
#define THIRD_PARTY_NAME "ThirdPartyConfig"
#define DEFAULT_PROFILE_NAME "Default"

enum { SDCERR_SUCCESS, SDCERR_FAIL, SDCERR_INVALID_NAME, SDCERR_INVALID_CONFIG, SDCERR_INVALID_DELETE,
       SDCERR_INVALID_PARAMETER, SDCERR_INVALID_FILE, SDCERR_INSUFFICIENT_MEMORY };
enum { CARD_NOT_PRESENT, CARD_NOT_ASSOCIATED, CARD_ASSOCIATED, CARD_AUTHENTICATED, USER_RADIO_OFF };
enum { WEPLEN_NOT_SET, WEPLEN_WEP64, WEPLEN_WEP128 };
enum { REGDOM_WW = 4, REGDOM_GET_CURRENT = 0xFF };

typedef struct {
    unsigned char buffer[CRYPT_BUFFER_SIZE];
    uint32_t size;
} CRYPT;

typedef struct {
    char configName[CONFIG_NAME_SZ];
    char SSID[SSID_SZ];
    char clientName[CLIENT_NAME_SZ];
    int32_t txPower, authType, eapType, powerSave, wepType, bitRate, radioMode, caCertLocation;
    CRYPT userName, userPwd, PSK, pacFile, pacPwd, userCert, caCert, WEPKeys;
} SDCConfig;

typedef struct {
    char clientName[CLIENT_NAME_SZ];
    int32_t txPower, powerSave, bitRate, radioMode;
} SDC3rdPartyConfig;

typedef struct {
    uint32_t fragThreshold, RTSThreshold;
    int32_t RxDiversity, TxDiversity;
    uint32_t authTimeout;
    int32_t roamTrigger, roamDelta, roamPeriod;
    uint32_t BTcoexist, ledUsed, regDomain, txMax, txMaxA, pingPayload, pingTimeout, pingDelay,
             radioState, FCCtest, adminOverride, adminFiles;
    char certPath[CERT_PATH_SZ];
    uint32_t bLRS, aLRS, avgWindow, probeDelay, suppInfo, autoProfile, DFSchannels, scanDFSTime,
             defAdhocChannel, aggScanTimer, WMEenabled;
    int32_t CCXFeatures;
    uint32_t authServerType, TTLSInnerMethod, PMKcaching, trayIcon;
    CRYPT adminPassword;
} SDCGlobalConfig;

typedef struct {
    int32_t cardState;
    char configName[CONFIG_NAME_SZ];
    char SSID[SSID_SZ];
    unsigned char client_MAC[6], AP_MAC[6], client_IP[4], AP_IP[4];
    char APName[AP_NAME_SZ];
    char clientName[CLIENT_NAME_SZ];
    int32_t eapType;
    uint32_t channel;
    int32_t rssi, bitRate, txPower;
    uint32_t beaconPeriod, DTIM;
    int32_t driverVersion;
} CF10G_STATUS;

typedef struct {
    unsigned char MacAddress[6];
    char ssid[SSID_SZ];
    uint32_t channel;
    int32_t rssi, wepType;
} SDC_802_11_BSSID;

typedef struct {
    uint32_t numConfigs, globalConfigPresent, thirdPartyConfigPresent;
} CONFIG_FILE_INFO;

/* One settings file (or the state): the sections it holds. */
typedef struct {
    int hasGlobals, hasThirdParty;
    SDCGlobalConfig globals;
    SDC3rdPartyConfig thirdParty;
    uint32_t numConfigs;
    SDCConfig configs[MAX_CONFIGS];
    char active[CONFIG_NAME_SZ];
} SETTINGS;

typedef struct {
    char ssid[SSID_SZ], name[AP_NAME_SZ];
    unsigned char mac[6], apIP[4], clientIP[4];
    uint32_t channel, beaconPeriod, dtim;
    int32_t rssi, wepType;
} AIR_AP;

/* ---- field tables for the text format ---- */
enum { F_STR, F_INT, F_UINT, F_CRYPT };
typedef struct { const char *name; int type; size_t off, size; } FIELD;
#define FS(s, f) { #f, F_STR, offsetof(s, f), sizeof(((s *)0)->f) }
#define FI(s, f) { #f, F_INT, offsetof(s, f), 4 }
#define FU(s, f) { #f, F_UINT, offsetof(s, f), 4 }
#define FC(s, f) { #f, F_CRYPT, offsetof(s, f), sizeof(CRYPT) }

static const FIELD configFields[] = {
    FS(SDCConfig, configName), FS(SDCConfig, SSID), FS(SDCConfig, clientName), FI(SDCConfig, txPower),
    FI(SDCConfig, authType), FI(SDCConfig, eapType), FI(SDCConfig, powerSave), FI(SDCConfig, wepType),
    FI(SDCConfig, bitRate), FI(SDCConfig, radioMode), FI(SDCConfig, caCertLocation),
    FC(SDCConfig, userName), FC(SDCConfig, userPwd), FC(SDCConfig, PSK), FC(SDCConfig, pacFile),
    FC(SDCConfig, pacPwd), FC(SDCConfig, userCert), FC(SDCConfig, caCert), FC(SDCConfig, WEPKeys),
    { NULL, 0, 0, 0 } };

static const FIELD thirdPartyFields[] = {
    FS(SDC3rdPartyConfig, clientName), FI(SDC3rdPartyConfig, txPower), FI(SDC3rdPartyConfig, powerSave),
    FI(SDC3rdPartyConfig, bitRate), FI(SDC3rdPartyConfig, radioMode), { NULL, 0, 0, 0 } };

static const FIELD globalFields[] = {
    FU(SDCGlobalConfig, fragThreshold), FU(SDCGlobalConfig, RTSThreshold), FI(SDCGlobalConfig, RxDiversity),
    FI(SDCGlobalConfig, TxDiversity), FU(SDCGlobalConfig, authTimeout), FI(SDCGlobalConfig, roamTrigger),
    FI(SDCGlobalConfig, roamDelta), FI(SDCGlobalConfig, roamPeriod), FU(SDCGlobalConfig, BTcoexist),
    FU(SDCGlobalConfig, ledUsed), FU(SDCGlobalConfig, regDomain), FU(SDCGlobalConfig, txMax),
    FU(SDCGlobalConfig, txMaxA), FU(SDCGlobalConfig, pingPayload), FU(SDCGlobalConfig, pingTimeout),
    FU(SDCGlobalConfig, pingDelay), FU(SDCGlobalConfig, radioState), FU(SDCGlobalConfig, FCCtest),
    FU(SDCGlobalConfig, adminOverride), FU(SDCGlobalConfig, adminFiles), FS(SDCGlobalConfig, certPath),
    FU(SDCGlobalConfig, bLRS), FU(SDCGlobalConfig, aLRS), FU(SDCGlobalConfig, avgWindow),
    FU(SDCGlobalConfig, probeDelay), FU(SDCGlobalConfig, suppInfo), FU(SDCGlobalConfig, autoProfile),
    FU(SDCGlobalConfig, DFSchannels), FU(SDCGlobalConfig, scanDFSTime), FU(SDCGlobalConfig, defAdhocChannel),
    FU(SDCGlobalConfig, aggScanTimer), FU(SDCGlobalConfig, WMEenabled), FI(SDCGlobalConfig, CCXFeatures),
    FU(SDCGlobalConfig, authServerType), FU(SDCGlobalConfig, TTLSInnerMethod), FU(SDCGlobalConfig, PMKcaching),
    FU(SDCGlobalConfig, trayIcon), FC(SDCGlobalConfig, adminPassword), { NULL, 0, 0, 0 } };

static const char *wepTypeNames[] = { "OPEN", "OPEN_KEY", "WEP", "WPAPSK_TKIP", "WPA_TKIP_8021X", "WPA2PSK_AES",
    "WPA2_AES_8021X", "CCKM_TKIP", "CCKM_AES", "WPAPSK_AES", "WPA_AES_8021X", "WPA2PSK_TKIP", "WPA2_TKIP_8021X" };
#define NUM_WEPTYPES (int)(sizeof(wepTypeNames) / sizeof(wepTypeNames[0]))

static pthread_mutex_t sdkLock = PTHREAD_MUTEX_INITIALIZER;

/* ---- state folder ---- */
static const char *state_dir(void)
{
    const char *dir = getenv("LCM_STATE_DIR");
    if (dir == NULL || dir[0] == '\0')
        dir = "/tmp/lcm-state";
    mkdir(dir, 0777);
    return dir;
}

static void state_path(char *buf, size_t size, const char *name)
{
    snprintf(buf, size, "%s/%s", state_dir(), name);
}

static void copy_str(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src ? src : "");
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

/* ---- defaults ---- */
static void default_globals(SDCGlobalConfig *g)
{
    memset(g, 0, sizeof(*g));
    g->fragThreshold = 2346;
    g->RTSThreshold = 2347;
    g->RxDiversity = 2;         /* start on the auxiliary antenna */
    g->TxDiversity = 3;         /* on */
    g->authTimeout = 8;
    g->roamTrigger = 70;
    g->roamDelta = 15;
    g->roamPeriod = 10;
    g->regDomain = REGDOM_WW;
    g->txMax = 100;
    g->txMaxA = 100;
    g->pingPayload = 32;
    g->pingTimeout = 5000;
    g->pingDelay = 1000;
    g->radioState = 1;
    snprintf(g->certPath, sizeof(g->certPath), "%s/certs", state_dir());
    g->bLRS = 0xFFFF;
    g->aLRS = 0xFFFF;
    g->avgWindow = 4;
    g->probeDelay = 2;
    g->scanDFSTime = 150;
    g->defAdhocChannel = 1;
    g->aggScanTimer = 5;
    g->WMEenabled = 1;
    g->CCXFeatures = 1;         /* optimized */
    g->trayIcon = 1;
    g->adminFiles = 1;          /* the import/export page is shown */
}

static void default_third_party(SDC3rdPartyConfig *t)
{
    memset(t, 0, sizeof(*t));
    t->powerSave = 2;           /* fast */
    t->radioMode = 6;           /* b/g/a */
}

static void default_config(SDCConfig *c)
{
    memset(c, 0, sizeof(*c));
    c->powerSave = 2;           /* fast */
    c->radioMode = 6;           /* b/g/a */
}

/* ---- text format ---- */
static void write_fields(FILE *f, const void *base, const FIELD *fields)
{
    for (; fields->name; fields++) {
        const char *p = (const char *)base + fields->off;
        fprintf(f, "%s=", fields->name);
        if (fields->type == F_STR) {
            char tmp[CERT_PATH_SZ + 1];
            memcpy(tmp, p, fields->size);
            tmp[fields->size - 1] = '\0';
            fputs(tmp, f);
        } else if (fields->type == F_INT) {
            fprintf(f, "%d", *(const int32_t *)p);
        } else if (fields->type == F_UINT) {
            fprintf(f, "%u", *(const uint32_t *)p);
        } else {
            const CRYPT *c = (const CRYPT *)p;
            uint32_t i, n = c->size > CRYPT_BUFFER_SIZE ? CRYPT_BUFFER_SIZE : c->size;
            for (i = 0; i < n; i++)
                fprintf(f, "%02x", c->buffer[i]);
        }
        fputc('\n', f);
    }
}

static void read_field(void *base, const FIELD *fields, const char *key, const char *value)
{
    for (; fields->name; fields++) {
        char *p;
        if (strcmp(fields->name, key) != 0)
            continue;
        p = (char *)base + fields->off;
        if (fields->type == F_STR) {
            copy_str(p, fields->size, value);
        } else if (fields->type == F_INT) {
            *(int32_t *)p = (int32_t)strtol(value, NULL, 10);
        } else if (fields->type == F_UINT) {
            *(uint32_t *)p = (uint32_t)strtoul(value, NULL, 10);
        } else {
            CRYPT *c = (CRYPT *)p;
            uint32_t n = 0;
            unsigned int byte;
            memset(c, 0, sizeof(*c));
            while (n < CRYPT_BUFFER_SIZE && sscanf(value + 2 * n, "%2x", &byte) == 1 && value[2 * n + 1]) {
                c->buffer[n++] = (unsigned char)byte;
            }
            c->size = n;
        }
        return;
    }
}

/* Reads a settings file; returns 0 when it is missing or not in this format. */
static int read_settings(const char *path, SETTINGS *s)
{
    char line[1024];
    void *section = NULL;
    const FIELD *fields = NULL;
    FILE *f = fopen(path, "r");

    memset(s, 0, sizeof(*s));
    default_globals(&s->globals);
    default_third_party(&s->thirdParty);
    copy_str(s->active, sizeof(s->active), THIRD_PARTY_NAME);
    if (f == NULL)
        return 0;
    if (fgets(line, sizeof(line), f) == NULL || strcmp(trim(line), FILE_HEADER) != 0) {
        fclose(f);
        return 0;
    }
    while (fgets(line, sizeof(line), f) != NULL) {
        char *eq;
        line[strcspn(line, "\r\n")] = '\0';
        if (strcmp(line, "[globals]") == 0) {
            s->hasGlobals = 1;
            section = &s->globals;
            fields = globalFields;
        } else if (strcmp(line, "[thirdparty]") == 0) {
            s->hasThirdParty = 1;
            section = &s->thirdParty;
            fields = thirdPartyFields;
        } else if (strcmp(line, "[profile]") == 0) {
            if (s->numConfigs < MAX_CONFIGS) {
                section = &s->configs[s->numConfigs++];
                default_config((SDCConfig *)section);
                fields = configFields;
            } else {
                section = NULL;
            }
        } else if (strcmp(line, "[state]") == 0) {
            section = NULL;
            fields = NULL;
        } else if ((eq = strchr(line, '=')) != NULL) {
            *eq = '\0';
            if (section != NULL)
                read_field(section, fields, line, eq + 1);
            else if (fields == NULL && strcmp(line, "active") == 0)
                copy_str(s->active, sizeof(s->active), eq + 1);
        }
    }
    fclose(f);
    return 1;
}

static int write_settings(const char *path, const SETTINGS *s, int withState)
{
    char tmp[4200];
    uint32_t i;
    FILE *f;

    snprintf(tmp, sizeof(tmp), "%s.tmp", path);
    f = fopen(tmp, "w");
    if (f == NULL)
        return 0;
    fprintf(f, "%s\n", FILE_HEADER);
    if (withState)
        fprintf(f, "[state]\nactive=%s\n", s->active);
    if (s->hasGlobals) {
        fputs("[globals]\n", f);
        write_fields(f, &s->globals, globalFields);
    }
    if (s->hasThirdParty) {
        fputs("[thirdparty]\n", f);
        write_fields(f, &s->thirdParty, thirdPartyFields);
    }
    for (i = 0; i < s->numConfigs; i++) {
        fputs("[profile]\n", f);
        write_fields(f, &s->configs[i], configFields);
    }
    if (fclose(f) != 0 || rename(tmp, path) != 0) {
        unlink(tmp);
        return 0;
    }
    return 1;
}

/* ---- the radio's state ---- */
static void load_state(SETTINGS *s)
{
    char path[4096];
    state_path(path, sizeof(path), "wifi-sdk.txt");
    read_settings(path, s);
    s->hasGlobals = 1;
    s->hasThirdParty = 1;
}

static int save_state(const SETTINGS *s)
{
    char path[4096];
    state_path(path, sizeof(path), "wifi-sdk.txt");
    return write_settings(path, s, 1);
}

static int find_config(const SETTINGS *s, const char *name)
{
    uint32_t i;
    for (i = 0; name != NULL && i < s->numConfigs; i++)
        if (strcmp(s->configs[i].configName, name) == 0)
            return (int)i;
    return -1;
}

/* A name a new profile may take: not empty, not the third-party config's, not used (except by skip). */
static int name_is_free(const SETTINGS *s, const char *name, int skip)
{
    int i;
    if (name == NULL || name[0] == '\0' || strcmp(name, THIRD_PARTY_NAME) == 0)
        return 0;
    i = find_config(s, name);
    return i < 0 || i == skip;
}

static void terminate_config(SDCConfig *c)
{
    c->configName[CONFIG_NAME_SZ - 1] = '\0';
    c->SSID[SSID_SZ - 1] = '\0';
    c->clientName[CLIENT_NAME_SZ - 1] = '\0';
}

/* The active config must name an existing profile or the third-party config. */
static void fix_active(SETTINGS *s)
{
    if (strcmp(s->active, THIRD_PARTY_NAME) != 0 && find_config(s, s->active) < 0) {
        if (s->numConfigs > 0)
            copy_str(s->active, sizeof(s->active), s->configs[0].configName);
        else
            copy_str(s->active, sizeof(s->active), THIRD_PARTY_NAME);
    }
}

/* ---- the air ---- */
static int parse_mac(const char *s, unsigned char mac[6])
{
    unsigned int octets[6];
    int i;
    if (sscanf(s, "%x%*[:-]%x%*[:-]%x%*[:-]%x%*[:-]%x%*[:-]%x", &octets[0], &octets[1], &octets[2], &octets[3], &octets[4], &octets[5]) != 6)
        return 0;
    for (i = 0; i < 6; i++)
        mac[i] = (unsigned char)octets[i];
    return 1;
}

static void parse_ip(const char *s, unsigned char ip[4])
{
    struct in_addr addr;
    memset(ip, 0, 4);
    if (inet_aton(s, &addr))
        memcpy(ip, &addr.s_addr, 4);
}

static int parse_weptype(const char *s)
{
    int i;
    char *end;
    long v = strtol(s, &end, 10);
    if (*s != '\0' && *end == '\0')
        return (int)v;
    if (strncasecmp(s, "WEPTYPE_", 8) == 0)
        s += 8;
    for (i = 0; i < NUM_WEPTYPES; i++)
        if (strcasecmp(s, wepTypeNames[i]) == 0)
            return i;
    return 0;
}

/* Reads wifi-air.txt into aps; returns how many access points it lists. */
static int read_air(AIR_AP *aps, int max)
{
    char path[4096], line[1024];
    int n = 0;
    FILE *f;

    state_path(path, sizeof(path), "wifi-air.txt");
    f = fopen(path, "r");
    if (f == NULL)
        return 0;
    while (n < max && fgets(line, sizeof(line), f) != NULL) {
        char *field[10] = { 0 };
        char *p = line, *t;
        int k = 0;
        AIR_AP *ap = &aps[n];

        line[strcspn(line, "\r\n")] = '\0';
        if (trim(line)[0] == '#' || trim(line)[0] == '\0')
            continue;
        while (k < 10 && p != NULL) {
            t = strchr(p, '|');
            if (t != NULL)
                *t++ = '\0';
            field[k++] = trim(p);
            p = t;
        }
        if (k < 5 || field[0][0] == '\0')
            continue;
        memset(ap, 0, sizeof(*ap));
        copy_str(ap->ssid, sizeof(ap->ssid), field[0]);
        if (!parse_mac(field[1], ap->mac))
            continue;
        ap->channel = (uint32_t)strtoul(field[2], NULL, 10);
        ap->rssi = (int32_t)strtol(field[3], NULL, 10);
        ap->wepType = parse_weptype(field[4]);
        if (k > 5)
            parse_ip(field[5], ap->apIP);
        if (k > 6)
            parse_ip(field[6], ap->clientIP);
        if (k > 7)
            copy_str(ap->name, sizeof(ap->name), field[7]);
        ap->beaconPeriod = k > 8 && field[8][0] ? (uint32_t)strtoul(field[8], NULL, 10) : 100;
        ap->dtim = k > 9 && field[9][0] ? (uint32_t)strtoul(field[9], NULL, 10) : 1;
        n++;
    }
    fclose(f);
    return n;
}

/* The radio's own MAC: locally administered, from the machine's id. */
static void client_mac(unsigned char mac[6])
{
    char id[64] = "";
    unsigned int octet;
    int i;
    FILE *f = fopen("/etc/machine-id", "r");
    if (f != NULL) {
        if (fgets(id, sizeof(id), f) == NULL)
            id[0] = '\0';
        fclose(f);
    }
    mac[0] = 0x02;
    for (i = 1; i < 6; i++)
        mac[i] = (sscanf(id + 2 * i, "%2x", &octet) == 1) ? (unsigned char)octet : 0;
}

/* Rate (500 kbit/s units) the link would run at for a signal level. */
static int32_t rate_for_rssi(int32_t rssi)
{
    if (rssi >= -65) return 108;
    if (rssi >= -70) return 96;
    if (rssi >= -75) return 72;
    if (rssi >= -80) return 48;
    if (rssi >= -85) return 22;
    if (rssi >= -90) return 4;
    return 2;
}

/* The strongest access point with the active profile's SSID, or -1. */
static int associated_ap(const SETTINGS *s, AIR_AP *aps, int n, int *cfg)
{
    int i, best = -1;
    *cfg = find_config(s, s->active);
    if (!s->globals.radioState || *cfg < 0 || s->configs[*cfg].SSID[0] == '\0')
        return -1;
    for (i = 0; i < n; i++)
        if (strcmp(aps[i].ssid, s->configs[*cfg].SSID) == 0 && (best < 0 || aps[i].rssi > aps[best].rssi))
            best = i;
    return best;
}

/* ---- exported: radio and driver ---- */
int GetOSVersion(uint32_t *major, uint32_t *minor)
{
    struct utsname u;
    unsigned int release_major = 0, release_minor = 0;
    if (uname(&u) != 0)
        return SDCERR_FAIL;
    sscanf(u.release, "%u.%u", &release_major, &release_minor);
    *major = release_major;
    *minor = release_minor;
    return SDCERR_SUCCESS;
}

static int set_radio(uint32_t on)
{
    SETTINGS s;
    int ok;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    s.globals.radioState = on;
    ok = save_state(&s);
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_FAIL;
}

int RadioEnable(void) { return set_radio(1); }
int RadioDisable(void) { return set_radio(0); }

int GetCurrentStatus(CF10G_STATUS *st)
{
    static AIR_AP aps[MAX_APS];
    SETTINGS s;
    int n, ap, cfg;

    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    n = read_air(aps, MAX_APS);
    ap = associated_ap(&s, aps, n, &cfg);
    memset(st, 0, sizeof(*st));
    st->driverVersion = DRIVER_VERSION;
    client_mac(st->client_MAC);
    copy_str(st->configName, sizeof(st->configName), s.active);
    copy_str(st->clientName, sizeof(st->clientName), cfg >= 0 ? s.configs[cfg].clientName : s.thirdParty.clientName);
    if (!s.globals.radioState) {
        st->cardState = USER_RADIO_OFF;
    } else if (ap < 0) {
        st->cardState = CARD_NOT_ASSOCIATED;
    } else {
        const SDCConfig *c = &s.configs[cfg];
        st->cardState = CARD_ASSOCIATED;
        copy_str(st->SSID, sizeof(st->SSID), aps[ap].ssid);
        copy_str(st->APName, sizeof(st->APName), aps[ap].name);
        memcpy(st->AP_MAC, aps[ap].mac, 6);
        memcpy(st->AP_IP, aps[ap].apIP, 4);
        memcpy(st->client_IP, aps[ap].clientIP, 4);
        st->eapType = c->eapType;
        st->channel = aps[ap].channel;
        st->rssi = aps[ap].rssi;
        st->bitRate = c->bitRate != 0 && c->bitRate < rate_for_rssi(aps[ap].rssi) ? c->bitRate : rate_for_rssi(aps[ap].rssi);
        st->txPower = c->txPower != 0 ? c->txPower : (int32_t)(aps[ap].channel > 14 ? s.globals.txMaxA : s.globals.txMax);
        st->beaconPeriod = aps[ap].beaconPeriod;
        st->DTIM = aps[ap].dtim;
    }
    pthread_mutex_unlock(&sdkLock);
    return SDCERR_SUCCESS;
}

int GetBSSIDList(SDC_802_11_BSSID *list, uint32_t *count)
{
    static AIR_AP aps[MAX_APS];
    SETTINGS s;
    int i, n;

    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    if (!s.globals.radioState) {
        pthread_mutex_unlock(&sdkLock);
        *count = 0;
        return SDCERR_FAIL;
    }
    n = read_air(aps, MAX_APS);
    for (i = 0; i < n && (uint32_t)i < *count; i++) {
        memset(&list[i], 0, sizeof(list[i]));
        memcpy(list[i].MacAddress, aps[i].mac, 6);
        copy_str(list[i].ssid, sizeof(list[i].ssid), aps[i].ssid);
        list[i].channel = aps[i].channel;
        list[i].rssi = aps[i].rssi;
        list[i].wepType = aps[i].wepType;
    }
    *count = (uint32_t)n;
    pthread_mutex_unlock(&sdkLock);
    return SDCERR_SUCCESS;
}

int GetCurrentDomainEx(void)
{
    SETTINGS s;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    pthread_mutex_unlock(&sdkLock);
    return s.globals.regDomain == REGDOM_GET_CURRENT ? REGDOM_WW : (int)s.globals.regDomain;
}

int LRD_WF_GetInterfaceName(char *ifname)
{
    static AIR_AP aps[MAX_APS];
    struct ifaddrs *list, *ifa;
    SETTINGS s;
    uint32_t want;
    int ap, cfg, n;
    int found = 0;

    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    n = read_air(aps, MAX_APS);
    ap = associated_ap(&s, aps, n, &cfg);
    if (ap >= 0)
        memcpy(&want, aps[ap].clientIP, 4);
    else
        want = htonl(INADDR_LOOPBACK);
    pthread_mutex_unlock(&sdkLock);
    ifname[0] = '\0';
    if (getifaddrs(&list) != 0)
        return SDCERR_FAIL;
    for (ifa = list; ifa != NULL && !found; ifa = ifa->ifa_next) {
        if (ifa->ifa_addr != NULL && ifa->ifa_netmask != NULL && ifa->ifa_addr->sa_family == AF_INET) {
            uint32_t addr = ((struct sockaddr_in *)ifa->ifa_addr)->sin_addr.s_addr;
            uint32_t mask = ((struct sockaddr_in *)ifa->ifa_netmask)->sin_addr.s_addr;
            if ((addr & mask) == (want & mask)) {
                copy_str(ifname, INTERFACE_NAME_SZ, ifa->ifa_name);
                found = 1;
            }
        }
    }
    freeifaddrs(list);
    return found ? SDCERR_SUCCESS : SDCERR_FAIL;
}

/* ---- exported: profiles, global and third-party settings ---- */
int sanitizeProfiles(void)
{
    SETTINGS s;
    uint32_t i, total;
    int ok;

    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    total = s.numConfigs;
    s.numConfigs = 0;
    for (i = 0; i < total; i++) {
        SDCConfig c = s.configs[i];
        terminate_config(&c);
        if (c.wepType < 0 || c.wepType >= NUM_WEPTYPES) c.wepType = 0;
        if (c.eapType < 0 || c.eapType > 7) c.eapType = 0;
        if (c.authType < 0 || c.authType > 2) c.authType = 0;
        if (c.powerSave < 0 || c.powerSave > 2) c.powerSave = 2;
        if (c.radioMode < 0 || c.radioMode > 12) c.radioMode = 6;
        if (c.txPower < 0) c.txPower = 0;
        if (c.bitRate < 0 || c.bitRate > 108) c.bitRate = 0;
        if (c.caCertLocation < 0 || c.caCertLocation > 4) c.caCertLocation = 0;
        /* nameless profiles and later ones with a name already taken are dropped */
        if (name_is_free(&s, c.configName, -1))
            s.configs[s.numConfigs++] = c;
    }
    if (s.numConfigs == 0) {
        default_config(&s.configs[0]);
        copy_str(s.configs[0].configName, CONFIG_NAME_SZ, DEFAULT_PROFILE_NAME);
        s.numConfigs = 1;
        copy_str(s.active, sizeof(s.active), DEFAULT_PROFILE_NAME);
    }
    fix_active(&s);
    ok = save_state(&s);
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_FAIL;
}

int GetGlobalSettings(SDCGlobalConfig *g)
{
    SETTINGS s;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    *g = s.globals;
    pthread_mutex_unlock(&sdkLock);
    return SDCERR_SUCCESS;
}

int SetGlobalSettings(const SDCGlobalConfig *g)
{
    SETTINGS s;
    int ok;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    s.globals = *g;
    s.globals.certPath[CERT_PATH_SZ - 1] = '\0';
    if (s.globals.adminPassword.size == 0 || s.globals.adminPassword.size > CRYPT_BUFFER_SIZE)
        s.globals.adminPassword.size = CRYPT_BUFFER_SIZE;
    ok = save_state(&s);
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_FAIL;
}

int Get3rdPartyConfig(SDC3rdPartyConfig *t)
{
    SETTINGS s;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    *t = s.thirdParty;
    pthread_mutex_unlock(&sdkLock);
    return SDCERR_SUCCESS;
}

int Set3rdPartyConfig(const SDC3rdPartyConfig *t)
{
    SETTINGS s;
    int ok;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    s.thirdParty = *t;
    s.thirdParty.clientName[CLIENT_NAME_SZ - 1] = '\0';
    ok = save_state(&s);
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_FAIL;
}

int CreateConfig(SDCConfig *c)
{
    default_config(c);
    return SDCERR_SUCCESS;
}

int AddConfig(const SDCConfig *c)
{
    SETTINGS s;
    int err = SDCERR_SUCCESS;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    if (!name_is_free(&s, c->configName, -1))
        err = SDCERR_INVALID_NAME;
    else if (s.numConfigs >= MAX_CONFIGS)
        err = SDCERR_INSUFFICIENT_MEMORY;
    else {
        s.configs[s.numConfigs] = *c;
        terminate_config(&s.configs[s.numConfigs++]);
        if (!save_state(&s))
            err = SDCERR_FAIL;
    }
    pthread_mutex_unlock(&sdkLock);
    return err;
}

int ModifyConfig(const char *name, const SDCConfig *c)
{
    SETTINGS s;
    int i, err = SDCERR_SUCCESS;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    i = find_config(&s, name);
    if (i < 0)
        err = SDCERR_INVALID_CONFIG;
    else if (!name_is_free(&s, c->configName, i))
        err = SDCERR_INVALID_NAME;
    else {
        if (strcmp(s.active, name) == 0)
            copy_str(s.active, sizeof(s.active), c->configName);
        s.configs[i] = *c;
        terminate_config(&s.configs[i]);
        if (!save_state(&s))
            err = SDCERR_FAIL;
    }
    pthread_mutex_unlock(&sdkLock);
    return err;
}

int DeleteConfig(const char *name)
{
    SETTINGS s;
    int i, err = SDCERR_SUCCESS;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    i = find_config(&s, name);
    if (i < 0)
        err = SDCERR_INVALID_CONFIG;
    else {
        memmove(&s.configs[i], &s.configs[i + 1], (s.numConfigs - i - 1) * sizeof(SDCConfig));
        s.numConfigs--;
        fix_active(&s);
        if (!save_state(&s))
            err = SDCERR_FAIL;
    }
    pthread_mutex_unlock(&sdkLock);
    return err;
}

int GetConfig(const char *name, SDCConfig *c)
{
    SETTINGS s;
    int i;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    i = find_config(&s, name);
    if (i >= 0)
        *c = s.configs[i];
    pthread_mutex_unlock(&sdkLock);
    return i >= 0 ? SDCERR_SUCCESS : SDCERR_INVALID_CONFIG;
}

int GetAllConfigs(SDCConfig *configs, uint32_t *num)
{
    SETTINGS s;
    uint32_t i;
    int err = SDCERR_SUCCESS;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    for (i = 0; i < s.numConfigs && i < *num; i++)
        configs[i] = s.configs[i];
    if (s.numConfigs > *num)
        err = SDCERR_INSUFFICIENT_MEMORY;
    *num = s.numConfigs;
    pthread_mutex_unlock(&sdkLock);
    return err;
}

int SetAllConfigs(uint32_t num, const SDCConfig *configs)
{
    SETTINGS s;
    uint32_t i;
    int err = SDCERR_SUCCESS;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    if (num > MAX_CONFIGS)
        err = SDCERR_INSUFFICIENT_MEMORY;
    s.numConfigs = 0;
    for (i = 0; err == SDCERR_SUCCESS && i < num; i++) {
        if (!name_is_free(&s, configs[i].configName, -1))
            err = SDCERR_INVALID_NAME;
        else {
            s.configs[s.numConfigs] = configs[i];
            terminate_config(&s.configs[s.numConfigs++]);
        }
    }
    if (err == SDCERR_SUCCESS) {
        fix_active(&s);
        if (!save_state(&s))
            err = SDCERR_FAIL;
    }
    pthread_mutex_unlock(&sdkLock);
    return err;
}

int GetNumConfigs(uint32_t *num)
{
    SETTINGS s;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    *num = s.numConfigs;
    pthread_mutex_unlock(&sdkLock);
    return SDCERR_SUCCESS;
}

int GetCurrentConfig(uint32_t *index, char *name)
{
    SETTINGS s;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    fix_active(&s);
    *index = (uint32_t)(find_config(&s, s.active) + 1);
    copy_str(name, CONFIG_NAME_SZ, s.active);
    pthread_mutex_unlock(&sdkLock);
    return SDCERR_SUCCESS;
}

int ActivateConfig(const char *name)
{
    SETTINGS s;
    int err = SDCERR_SUCCESS;
    pthread_mutex_lock(&sdkLock);
    load_state(&s);
    if (name == NULL || (strcmp(name, THIRD_PARTY_NAME) != 0 && find_config(&s, name) < 0))
        err = SDCERR_INVALID_CONFIG;
    else {
        copy_str(s.active, sizeof(s.active), name);
        if (!save_state(&s))
            err = SDCERR_FAIL;
    }
    pthread_mutex_unlock(&sdkLock);
    return err;
}

/* ---- exported: settings files ---- */
int GetConfigFileInfo(const char *filename, CONFIG_FILE_INFO *info)
{
    static SETTINGS f;
    int ok;
    pthread_mutex_lock(&sdkLock);
    ok = filename != NULL && read_settings(filename, &f);
    if (ok) {
        info->numConfigs = f.numConfigs;
        info->globalConfigPresent = f.hasGlobals ? 1 : 0;
        info->thirdPartyConfigPresent = f.hasThirdParty ? 1 : 0;
    }
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_INVALID_FILE;
}

int ImportSettings(const char *filename, SDC3rdPartyConfig *thirdParty, SDCGlobalConfig *globals,
                   SDCConfig *configs, uint32_t maxConfigs, int import3rdParty, int importGlobals,
                   int importProfiles, uint32_t *numConfigs)
{
    static SETTINGS f;
    uint32_t i;
    int ok;
    pthread_mutex_lock(&sdkLock);
    ok = filename != NULL && read_settings(filename, &f);
    if (ok) {
        if (import3rdParty && f.hasThirdParty)
            *thirdParty = f.thirdParty;
        if (importGlobals && f.hasGlobals)
            *globals = f.globals;
        *numConfigs = 0;
        for (i = 0; importProfiles && i < f.numConfigs && i < maxConfigs; i++)
            configs[(*numConfigs)++] = f.configs[i];
    }
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_INVALID_FILE;
}

int ExportSettings(const char *filename, const SDC3rdPartyConfig *thirdParty, const SDCGlobalConfig *globals,
                   const SDCConfig *configs, uint32_t numConfigs, int export3rdParty, int exportGlobals,
                   int exportProfiles)
{
    static SETTINGS f;
    uint32_t i;
    int ok;
    pthread_mutex_lock(&sdkLock);
    memset(&f, 0, sizeof(f));
    f.hasThirdParty = export3rdParty;
    f.hasGlobals = exportGlobals;
    if (export3rdParty)
        f.thirdParty = *thirdParty;
    if (exportGlobals)
        f.globals = *globals;
    for (i = 0; exportProfiles && i < numConfigs && i < MAX_CONFIGS; i++)
        f.configs[f.numConfigs++] = configs[i];
    ok = filename != NULL && filename[0] != '\0' && write_settings(filename, &f, 0);
    pthread_mutex_unlock(&sdkLock);
    return ok ? SDCERR_SUCCESS : SDCERR_FAIL;
}

/* ---- exported: credentials, kept in the config's CRYPT fields ---- */
static void set_crypt_str(CRYPT *c, const char *s)
{
    memset(c, 0, sizeof(*c));
    copy_str((char *)c->buffer, CRYPT_BUFFER_SIZE, s);
    c->size = (uint32_t)strlen((char *)c->buffer);
}

static void get_crypt_str(const CRYPT *c, char *out)
{
    uint32_t n = c->size < CRYPT_BUFFER_SIZE ? c->size : CRYPT_BUFFER_SIZE - 1;
    memcpy(out, c->buffer, n);
    out[n] = '\0';
}

static void set_crypt_bytes(CRYPT *c, const unsigned char *b, int len)
{
    memset(c, 0, sizeof(*c));
    if (len > CRYPT_BUFFER_SIZE)
        len = CRYPT_BUFFER_SIZE;
    if (b != NULL && len > 0)
        memcpy(c->buffer, b, (size_t)len);
    c->size = len > 0 ? (uint32_t)len : 0;
}

static void get_crypt_bytes(const CRYPT *c, unsigned char *b, int len)
{
    int n = (int)c->size < len ? (int)c->size : len;
    if (b == NULL || len <= 0)
        return;
    memset(b, 0, (size_t)len);
    memcpy(b, c->buffer, (size_t)n);
}

int GetPSK(const SDCConfig *c, char *psk)
{
    get_crypt_str(&c->PSK, psk);
    return SDCERR_SUCCESS;
}

int SetPSK(SDCConfig *c, const char *psk)
{
    set_crypt_str(&c->PSK, psk);
    return SDCERR_SUCCESS;
}

int GetLEAPCred(const SDCConfig *c, char *user, char *pwd)
{
    get_crypt_str(&c->userName, user);
    get_crypt_str(&c->userPwd, pwd);
    return SDCERR_SUCCESS;
}

int SetLEAPCred(SDCConfig *c, const char *user, const char *pwd)
{
    set_crypt_str(&c->userName, user);
    set_crypt_str(&c->userPwd, pwd);
    return SDCERR_SUCCESS;
}

int GetEAPFASTCred(const SDCConfig *c, char *user, char *pwd, char *pacFile, char *pacPwd)
{
    get_crypt_str(&c->userName, user);
    get_crypt_str(&c->userPwd, pwd);
    get_crypt_str(&c->pacFile, pacFile);
    get_crypt_str(&c->pacPwd, pacPwd);
    return SDCERR_SUCCESS;
}

int SetEAPFASTCred(SDCConfig *c, const char *user, const char *pwd, const char *pacFile, const char *pacPwd)
{
    set_crypt_str(&c->userName, user);
    set_crypt_str(&c->userPwd, pwd);
    set_crypt_str(&c->pacFile, pacFile);
    set_crypt_str(&c->pacPwd, pacPwd);
    return SDCERR_SUCCESS;
}

/* PEAP-MSCHAP, PEAP-GTC, EAP-TTLS */
int GetPasswordCACred(const SDCConfig *c, char *user, char *pwd, int32_t *caLoc, unsigned char *caCert, int caLen)
{
    get_crypt_str(&c->userName, user);
    get_crypt_str(&c->userPwd, pwd);
    *caLoc = c->caCertLocation;
    get_crypt_bytes(&c->caCert, caCert, caLen);
    return SDCERR_SUCCESS;
}

int SetPasswordCACred(SDCConfig *c, const char *user, const char *pwd, int32_t caLoc, const unsigned char *caCert, int caLen)
{
    set_crypt_str(&c->userName, user);
    set_crypt_str(&c->userPwd, pwd);
    c->caCertLocation = caLoc;
    set_crypt_bytes(&c->caCert, caCert, caLen);
    return SDCERR_SUCCESS;
}

/* EAP-TLS, PEAP-TLS */
int GetCertCACred(const SDCConfig *c, char *user, unsigned char *userCert, int userLen, int32_t *caLoc,
                  unsigned char *caCert, int caLen)
{
    get_crypt_str(&c->userName, user);
    get_crypt_bytes(&c->userCert, userCert, userLen);
    *caLoc = c->caCertLocation;
    get_crypt_bytes(&c->caCert, caCert, caLen);
    return SDCERR_SUCCESS;
}

int SetCertCACred(SDCConfig *c, const char *user, const unsigned char *userCert, int userLen, int32_t caLoc,
                  const unsigned char *caCert, int caLen)
{
    set_crypt_str(&c->userName, user);
    set_crypt_bytes(&c->userCert, userCert, userLen);
    c->caCertLocation = caLoc;
    set_crypt_bytes(&c->caCert, caCert, caLen);
    return SDCERR_SUCCESS;
}

/* WEPKeys buffer: four keys of WEP_KEY_SZ bytes, their four lengths, the transmit key (1..4). */
int SetWEPKey(SDCConfig *c, int keyIndex, int32_t length, const unsigned char *key, int keyBytes, unsigned char txKey)
{
    unsigned char *w = c->WEPKeys.buffer;
    int n = length == WEPLEN_WEP64 ? 5 : length == WEPLEN_WEP128 ? 13 : 0;
    if (keyIndex < 1 || keyIndex > 4 || n == 0)
        return SDCERR_INVALID_PARAMETER;
    if (c->WEPKeys.size != WEP_CRYPT_SIZE)
        memset(&c->WEPKeys, 0, sizeof(c->WEPKeys));
    memset(w + (keyIndex - 1) * WEP_KEY_SZ, 0, WEP_KEY_SZ);
    memcpy(w + (keyIndex - 1) * WEP_KEY_SZ, key, (size_t)(keyBytes < n ? keyBytes : n));
    w[WEP_LEN_OFFSET + keyIndex - 1] = (unsigned char)length;
    if (txKey != 0)
        w[WEP_TX_OFFSET] = (unsigned char)keyIndex;
    c->WEPKeys.size = WEP_CRYPT_SIZE;
    return SDCERR_SUCCESS;
}

int GetMultipleWEPKeys(const SDCConfig *c, int *txKey, int32_t *len1, unsigned char *key1, int32_t *len2,
                       unsigned char *key2, int32_t *len3, unsigned char *key3, int32_t *len4, unsigned char *key4)
{
    int32_t *lens[4] = { len1, len2, len3, len4 };
    unsigned char *keys[4] = { key1, key2, key3, key4 };
    int valid = c->WEPKeys.size == WEP_CRYPT_SIZE;
    int k;
    for (k = 0; k < 4; k++) {
        *lens[k] = valid ? c->WEPKeys.buffer[WEP_LEN_OFFSET + k] : WEPLEN_NOT_SET;
        memset(keys[k], 0, WEP_KEY_SZ);
        if (valid)
            memcpy(keys[k], c->WEPKeys.buffer + k * WEP_KEY_SZ, WEP_KEY_SZ);
    }
    *txKey = valid ? c->WEPKeys.buffer[WEP_TX_OFFSET] : 0;
    return SDCERR_SUCCESS;
}
