/* Stand-in for the maker's VXI-11 discovery driver pivxi11.dll (Lxi.Vxi11Discovery), which
 * cannot be had here. It sends nothing on the network: the instruments it "finds" are those the
 * setting PIVXI11_INSTRUMENTS names, a comma-separated list of "address[=description]" entries
 * (default "127.0.0.1"), so that discovery reaches the stand-in chassis on this machine.
 * Errors use the library's VXI-11 codes (Vxi11Errors in Lxi.Vxi11Discovery) and pivxi11_GetLastError gives
 * their text. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <arpa/inet.h>

#define VXI_OK 0
#define VXI_NOACCESS 3
#define VXI_PARAMERR 5
#define VXI_INVADDR 21

#define MAX_INSTRUMENTS 32

typedef struct {
    int lockDevice;          /* bool, marshalled as a 4-byte BOOL */
    int lockTimeout;
    int ioTimeout;
    int retryTimeout;
    int communicationTimeout;
    int mode;
} DiscoveryParameters;

typedef struct {
    char Host[255];
    char Name[10];
    char Description[1024];
} CDeviceInfo;

static CDeviceInfo found_list[MAX_INSTRUMENTS];
static int found_count = 0;
static int last_code = VXI_OK;
static char last_message[256] = "No error";

static int fail(int code, const char *message)
{
    last_code = code;
    snprintf(last_message, sizeof last_message, "%s", message);
    return code;
}

static int ok(void)
{
    return fail(VXI_OK, "No error");
}

/* Reads the setting into list; returns the number of instruments. */
static int instruments(CDeviceInfo *list)
{
    const char *setting = getenv("PIVXI11_INSTRUMENTS");
    char buffer[4096];
    int n = 0;
    char *entry, *save = NULL;
    snprintf(buffer, sizeof buffer, "%s", setting && *setting ? setting : "127.0.0.1");
    for (entry = strtok_r(buffer, ",", &save); entry && n < MAX_INSTRUMENTS; entry = strtok_r(NULL, ",", &save)) {
        char *description = strchr(entry, '=');
        if (description)
            *description++ = '\0';
        memset(&list[n], 0, sizeof list[n]);
        snprintf(list[n].Host, sizeof list[n].Host, "%s", entry);
        snprintf(list[n].Name, sizeof list[n].Name, "inst0");
        snprintf(list[n].Description, sizeof list[n].Description, "%s", description ? description : "VXI-11 instrument");
        n++;
    }
    return n;
}

static int check_parameters(DiscoveryParameters p)
{
    if (p.lockTimeout < 0 || p.ioTimeout < 0 || p.retryTimeout < 0 || p.communicationTimeout < 0)
        return fail(VXI_PARAMERR, "Parameter error: negative timeout");
    return VXI_OK;
}

int pivxi11_DiscoveryInstrument(const char *hostname, DiscoveryParameters params, CDeviceInfo *response, int count, int *found)
{
    CDeviceInfo list[MAX_INSTRUMENTS];
    int n, i;
    if (found)
        *found = 0;
    if (!hostname || !response || !found || count <= 0)
        return fail(VXI_PARAMERR, "Parameter error");
    if (check_parameters(params))
        return last_code;
    n = instruments(list);
    for (i = 0; i < n; i++) {
        if (strcmp(list[i].Host, hostname) == 0) {
            response[0] = list[i];
            *found = 1;
            return ok();
        }
    }
    return fail(VXI_NOACCESS, "Device not accessible");
}

int pivxi11_DiscoveryNetwork(const char *broadcastAddress, DiscoveryParameters params, int *found)
{
    struct in_addr address;
    if (found)
        *found = 0;
    if (!found)
        return fail(VXI_PARAMERR, "Parameter error");
    if (check_parameters(params))
        return last_code;
    /* No address, "AllCards" or a dotted IPv4 broadcast address. */
    if (broadcastAddress && strcmp(broadcastAddress, "AllCards") != 0 && inet_pton(AF_INET, broadcastAddress, &address) != 1)
        return fail(VXI_INVADDR, "Invalid address");
    found_count = instruments(found_list);
    *found = found_count;
    return ok();
}

int pivxi11_DiscoveryGetCount(void)
{
    return found_count;
}

int pivxi11_DiscoveryGetData(int index, CDeviceInfo *response, int count, int *found, int mode)
{
    (void)mode;
    if (found)
        *found = 0;
    if (!response || !found || count <= 0 || index < 0 || index >= found_count)
        return fail(VXI_PARAMERR, "Parameter error");
    response[0] = found_list[index];
    *found = 1;
    return ok();
}

void pivxi11_GetLastError(int *code, char *message, int messageBufSize)
{
    if (code)
        *code = last_code;
    if (message && messageBufSize > 0)
        snprintf(message, (size_t)messageBufSize, "%s", last_message);
}
