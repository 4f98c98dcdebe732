/* Stand-in for Windows' WLAN service (Wlanapi.dll), which this machine lacks, with no Wi-Fi device.
   The interfaces are the comma-separated names in WLAN_INTERFACES; a scan appends the interface's
   name as a line to the file named by WLAN_SCAN_LOG. Built as libWlanapi.so, the name Mono looks for. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INVALID_PARAMETER 87

/* Windows' layout: a 4-byte count and index, then the items of 532 bytes each. */
typedef struct {
    uint8_t guid[16];
    uint16_t description[256];
    uint32_t state;
} interface_info;
_Static_assert(sizeof(interface_info) == 532, "WLAN_INTERFACE_INFO is 532 bytes");

typedef struct {
    uint32_t count;
    uint32_t index;
    interface_info items[];
} interface_list;

/* Splits WLAN_INTERFACES at its commas; the names point into *buffer. The caller frees both. */
static uint32_t interface_names(char **buffer, char ***names)
{
    const char *value = getenv("WLAN_INTERFACES");
    char *rest = *buffer = strdup(value ? value : ""), *name;
    uint32_t count = 0;
    *names = NULL;
    while ((name = strtok_r(rest, ",", &rest))) {
        *names = realloc(*names, (count + 1) * sizeof(char *));
        (*names)[count++] = name;
    }
    return count;
}

/* The interface's GUID: two FNV-1a hashes of its name. */
static void guid_of(const char *name, uint8_t guid[16])
{
    uint64_t halves[2] = { 14695981039346656037ULL, 1099511628211ULL };
    for (int h = 0; h < 2; h++)
        for (const char *c = name; *c; c++)
            halves[h] = (halves[h] ^ (uint8_t)*c) * 1099511628211ULL;
    memcpy(guid, halves, 16);
}

int WlanOpenHandle(uint32_t client_version, void *reserved, uint32_t *negotiated_version, void **handle)
{
    *negotiated_version = 2;
    *handle = malloc(1);
    return 0;
}

int WlanEnumInterfaces(void *handle, void *reserved, interface_list **list)
{
    char *buffer, **names;
    uint32_t count = interface_names(&buffer, &names);
    *list = calloc(1, sizeof(interface_list) + count * sizeof(interface_info));
    (*list)->count = count;
    for (uint32_t i = 0; i < count; i++) {
        guid_of(names[i], (*list)->items[i].guid);
        for (int c = 0; c < 255 && names[i][c]; c++)
            (*list)->items[i].description[c] = (uint8_t)names[i][c];
    }
    free(names);
    free(buffer);
    return 0;
}

int WlanScan(void *handle, const uint8_t *interface_guid, void *ssid, void *ie_data, void *reserved)
{
    char *buffer, **names;
    uint32_t count = interface_names(&buffer, &names), i;
    uint8_t guid[16];
    for (i = 0; i < count; i++) {
        guid_of(names[i], guid);
        if (memcmp(guid, interface_guid, 16) == 0)
            break;
    }
    const char *log_path = getenv("WLAN_SCAN_LOG");
    FILE *log = i < count && log_path ? fopen(log_path, "a") : NULL;
    if (log) {
        fprintf(log, "%s\n", names[i]);
        fclose(log);
    }
    free(names);
    free(buffer);
    return i < count ? 0 : ERROR_INVALID_PARAMETER;
}

void WlanFreeMemory(void *memory)
{
    free(memory);
}

int WlanCloseHandle(void *handle, void *reserved)
{
    free(handle);
    return 0;
}
