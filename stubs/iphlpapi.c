/*
 * Stand-in for Windows CE's IP helper, iphlpapi.dll.
 *   GetAdaptersInfo  - the machine's network interfaces that hold an address on 127.0.0.0/8 (the
 *                      Wi-Fi stand-in names the radio's interface the same way, by the local
 *                      interface holding the client address), as IP_ADAPTER_INFO records: name,
 *                      index, hardware address, address and mask, lease times.
 *   IpReleaseAddress - the adapter (by index) gives up its address: it is listed with 0.0.0.0
 *                      until renewed. Released adapters are kept in $LCM_STATE_DIR/ip-leases.txt.
 *   IpRenewAddress   - the adapter takes its interface's address again, with a new lease.
 */
#include <arpa/inet.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define NO_ERROR 0
#define ERROR_INVALID_PARAMETER 87
#define ERROR_BUFFER_OVERFLOW 111
#define ERROR_NO_DATA 232
#define MAX_ADAPTER_NAME_LENGTH 256
#define MAX_ADAPTER_DESCRIPTION_LENGTH 128
#define MAX_ADAPTER_ADDRESS_LENGTH 8
#define MAX_ADAPTER_NAME 128
#define MIB_IF_TYPE_ETHERNET 6
#define MIB_IF_TYPE_LOOPBACK 24
#define MAX_ADAPTERS 16
#define LEASE_SECONDS (24 * 3600)

typedef struct IP_ADDR_STRING {
    struct IP_ADDR_STRING *Next;
    char IpAddress[16];
    char IpMask[16];
    uint32_t Context;
} IP_ADDR_STRING;

typedef struct IP_ADAPTER_INFO {
    struct IP_ADAPTER_INFO *Next;
    uint32_t ComboIndex;
    char AdapterName[MAX_ADAPTER_NAME_LENGTH + 4];
    char Description[MAX_ADAPTER_DESCRIPTION_LENGTH + 4];
    uint32_t AddressLength;
    unsigned char Address[MAX_ADAPTER_ADDRESS_LENGTH];
    uint32_t Index;
    uint32_t Type;
    uint32_t DhcpEnabled;
    IP_ADDR_STRING *CurrentIpAddress;
    IP_ADDR_STRING IpAddressList;
    IP_ADDR_STRING GatewayList;
    IP_ADDR_STRING DhcpServer;
    int32_t HaveWins;
    IP_ADDR_STRING PrimaryWinsServer;
    IP_ADDR_STRING SecondaryWinsServer;
    int64_t LeaseObtained;
    int64_t LeaseExpires;
} IP_ADAPTER_INFO;

typedef struct {
    int32_t Index;
    uint16_t Name[MAX_ADAPTER_NAME];
} IP_ADAPTER_INDEX_MAP;

/* Lease state of one adapter: released, and when its address was last obtained. */
struct lease { char name[IF_NAMESIZE]; int released; int64_t obtained; };

static const char *state_dir(void)
{
    const char *dir = getenv("LCM_STATE_DIR");
    if (dir == NULL || dir[0] == '\0')
        dir = "/tmp/lcm-state";
    mkdir(dir, 0777);
    return dir;
}

static int load_leases(struct lease *leases)
{
    char path[4096];
    long long obtained;
    int n = 0;
    FILE *f;
    snprintf(path, sizeof path, "%s/ip-leases.txt", state_dir());
    f = fopen(path, "r");
    if (f == NULL)
        return 0;
    while (n < MAX_ADAPTERS && fscanf(f, "%15s %d %lld", leases[n].name, &leases[n].released, &obtained) == 3)
        leases[n++].obtained = obtained;
    fclose(f);
    return n;
}

static void save_leases(const struct lease *leases, int n)
{
    char path[4096];
    int i;
    FILE *f;
    snprintf(path, sizeof path, "%s/ip-leases.txt", state_dir());
    f = fopen(path, "w");
    if (f == NULL)
        return;
    for (i = 0; i < n; i++)
        fprintf(f, "%s %d %lld\n", leases[i].name, leases[i].released, (long long)leases[i].obtained);
    fclose(f);
}

static struct lease *find_lease(struct lease *leases, int *n, const char *name)
{
    int i;
    for (i = 0; i < *n; i++)
        if (strcmp(leases[i].name, name) == 0)
            return &leases[i];
    if (*n == MAX_ADAPTERS)
        return NULL;
    memset(&leases[*n], 0, sizeof leases[*n]);
    snprintf(leases[*n].name, sizeof leases[*n].name, "%s", name);
    leases[*n].obtained = (int64_t)time(NULL);
    return &leases[(*n)++];
}

/* The adapters: one per interface with an address on 127.0.0.0/8 (its first such address). */
static int list_adapters(IP_ADAPTER_INFO *out)
{
    struct ifaddrs *list, *ifa;
    struct lease leases[MAX_ADAPTERS], *l;
    int n = 0, nleases, i, dup;
    char path[300];
    unsigned int mac[6];
    FILE *f;

    if (getifaddrs(&list) != 0)
        return 0;
    nleases = load_leases(leases);
    for (ifa = list; ifa != NULL && n < MAX_ADAPTERS; ifa = ifa->ifa_next) {
        struct in_addr addr, mask;
        if (ifa->ifa_addr == NULL || ifa->ifa_netmask == NULL || ifa->ifa_addr->sa_family != AF_INET)
            continue;
        addr = ((struct sockaddr_in *)ifa->ifa_addr)->sin_addr;
        mask = ((struct sockaddr_in *)ifa->ifa_netmask)->sin_addr;
        if ((ntohl(addr.s_addr) >> 24) != 127)
            continue;
        for (i = dup = 0; i < n; i++)
            dup |= strcmp(out[i].AdapterName, ifa->ifa_name) == 0;
        if (dup)
            continue;
        memset(&out[n], 0, sizeof out[n]);
        snprintf(out[n].AdapterName, sizeof out[n].AdapterName, "%s", ifa->ifa_name);
        snprintf(out[n].Description, sizeof out[n].Description, "%s network interface", ifa->ifa_name);
        out[n].Index = out[n].ComboIndex = if_nametoindex(ifa->ifa_name);
        out[n].Type = (ifa->ifa_flags & IFF_LOOPBACK) ? MIB_IF_TYPE_LOOPBACK : MIB_IF_TYPE_ETHERNET;
        out[n].DhcpEnabled = 1;
        snprintf(path, sizeof path, "/sys/class/net/%s/address", ifa->ifa_name);
        f = fopen(path, "r");
        if (f != NULL) {
            if (fscanf(f, "%x:%x:%x:%x:%x:%x", &mac[0], &mac[1], &mac[2], &mac[3], &mac[4], &mac[5]) == 6) {
                out[n].AddressLength = 6;
                for (i = 0; i < 6; i++)
                    out[n].Address[i] = (unsigned char)mac[i];
            }
            fclose(f);
        }
        l = find_lease(leases, &nleases, ifa->ifa_name);
        if (l != NULL && l->released) {
            strcpy(out[n].IpAddressList.IpAddress, "0.0.0.0");
            strcpy(out[n].IpAddressList.IpMask, "0.0.0.0");
        } else {
            inet_ntop(AF_INET, &addr, out[n].IpAddressList.IpAddress, sizeof out[n].IpAddressList.IpAddress);
            inet_ntop(AF_INET, &mask, out[n].IpAddressList.IpMask, sizeof out[n].IpAddressList.IpMask);
            if (l != NULL) {
                out[n].LeaseObtained = l->obtained;
                out[n].LeaseExpires = l->obtained + LEASE_SECONDS;
            }
        }
        strcpy(out[n].GatewayList.IpAddress, "0.0.0.0");
        strcpy(out[n].GatewayList.IpMask, "0.0.0.0");
        strcpy(out[n].DhcpServer.IpAddress, out[n].IpAddressList.IpAddress);
        strcpy(out[n].DhcpServer.IpMask, "255.255.255.255");
        n++;
    }
    freeifaddrs(list);
    return n;
}

uint32_t GetAdaptersInfo(IP_ADAPTER_INFO *pAdapterInfo, uint32_t *pOutBufLen)
{
    IP_ADAPTER_INFO adapters[MAX_ADAPTERS];
    uint32_t need;
    int i, n;

    if (pOutBufLen == NULL)
        return ERROR_INVALID_PARAMETER;
    n = list_adapters(adapters);
    if (n == 0)
        return ERROR_NO_DATA;
    need = (uint32_t)(n * sizeof(IP_ADAPTER_INFO));
    if (pAdapterInfo == NULL || *pOutBufLen < need) {
        *pOutBufLen = need;
        return ERROR_BUFFER_OVERFLOW;
    }
    for (i = 0; i < n; i++) {
        pAdapterInfo[i] = adapters[i];
        pAdapterInfo[i].Next = i + 1 < n ? &pAdapterInfo[i + 1] : NULL;
        pAdapterInfo[i].CurrentIpAddress = &pAdapterInfo[i].IpAddressList;
    }
    return NO_ERROR;
}

static uint32_t set_released(const IP_ADAPTER_INDEX_MAP *map, int released)
{
    IP_ADAPTER_INFO adapters[MAX_ADAPTERS];
    struct lease leases[MAX_ADAPTERS], *l;
    int i, n, nleases;

    if (map == NULL)
        return ERROR_INVALID_PARAMETER;
    n = list_adapters(adapters);
    for (i = 0; i < n && adapters[i].Index != (uint32_t)map->Index; i++)
        ;
    if (i == n || map->Index == 0)
        return ERROR_INVALID_PARAMETER;
    nleases = load_leases(leases);
    l = find_lease(leases, &nleases, adapters[i].AdapterName);
    if (l == NULL)
        return ERROR_INVALID_PARAMETER;
    l->released = released;
    if (!released)
        l->obtained = (int64_t)time(NULL);
    save_leases(leases, nleases);
    return NO_ERROR;
}

uint32_t IpReleaseAddress(IP_ADAPTER_INDEX_MAP *AdapterInfo)
{
    return set_released(AdapterInfo, 1);
}

uint32_t IpRenewAddress(IP_ADAPTER_INDEX_MAP *AdapterInfo)
{
    return set_released(AdapterInfo, 0);
}
