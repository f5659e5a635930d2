/*
 * Stand-in for Windows' network browser (Netapi32: NetServerEnum at level 101, NetApiBufferFree).
 * Domains and servers come from a plain text file that the NETWORK_SERVER_LIST environment
 * variable names, one server a line: "domain server type-bits" (type bits as in SV_TYPE_*,
 * decimal or 0x hex); lines starting with # are skipped. Names are returned as UTF-16.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SV_TYPE_DOMAIN_ENUM 0x80000000u
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_LEVEL 124

typedef struct {
    int32_t platform_id;
    uint16_t *name;
    int32_t version_major;
    int32_t version_minor;
    int32_t type;
    uint16_t *comment;
} server_info_101;

typedef struct {
    char domain[256];
    char server[256];
    uint32_t type;
} entry;

static uint16_t *to_utf16(const char *text)
{
    size_t n = strlen(text);
    uint16_t *wide = calloc(n + 1, sizeof(uint16_t));
    for (size_t i = 0; i < n; i++)
        wide[i] = (unsigned char)text[i];
    return wide;
}

static void from_utf16(const uint16_t *wide, char *text, size_t size)
{
    size_t i = 0;
    for (; wide[i] && i + 1 < size; i++)
        text[i] = (char)wide[i];
    text[i] = 0;
}

static int read_list(entry **entries)
{
    const char *path = getenv("NETWORK_SERVER_LIST");
    FILE *file = path ? fopen(path, "r") : NULL;
    if (!file)
        return -1;
    int count = 0, size = 16;
    char line[1024];
    *entries = malloc(size * sizeof(entry));
    while (fgets(line, sizeof line, file)) {
        entry e;
        char bits[64];
        if (line[0] == '#' || sscanf(line, "%255s %255s %63s", e.domain, e.server, bits) != 3)
            continue;
        e.type = (uint32_t)strtoul(bits, NULL, 0);
        if (count == size)
            *entries = realloc(*entries, (size *= 2) * sizeof(entry));
        (*entries)[count++] = e;
    }
    fclose(file);
    return count;
}

static int listed(server_info_101 *records, int count, const char *name)
{
    char text[256];
    for (int i = 0; i < count; i++) {
        from_utf16(records[i].name, text, sizeof text);
        if (strcmp(text, name) == 0)
            return 1;
    }
    return 0;
}

/* Domains for SV_TYPE_DOMAIN_ENUM; otherwise the servers of the domain (null: the first domain)
 * that have any of the asked type bits. */
int NetServerEnum(const uint16_t *servername, int level, void **bufptr, int prefmaxlen,
                  int *entriesread, int *totalentries, uint32_t servertype,
                  const uint16_t *domain, void *resume_handle)
{
    entry *entries = NULL;
    *bufptr = NULL;
    *entriesread = *totalentries = 0;
    if (level != 101)
        return ERROR_INVALID_LEVEL;
    int count = read_list(&entries);
    if (count < 0)
        return ERROR_FILE_NOT_FOUND;

    char wanted[256] = "";
    if (domain)
        from_utf16(domain, wanted, sizeof wanted);
    else if (count > 0)
        strcpy(wanted, entries[0].domain);

    server_info_101 *records = calloc(count + 1, sizeof(server_info_101));
    int n = 0;
    for (int i = 0; i < count; i++) {
        const char *name;
        if (servertype == SV_TYPE_DOMAIN_ENUM) {
            if (listed(records, n, entries[i].domain))
                continue;
            name = entries[i].domain;
        } else {
            if (strcmp(entries[i].domain, wanted) != 0 || (entries[i].type & servertype) == 0)
                continue;
            name = entries[i].server;
        }
        records[n].platform_id = 500;
        records[n].name = to_utf16(name);
        records[n].type = (int32_t)entries[i].type;
        records[n].comment = to_utf16("");
        n++;
    }
    free(entries);
    *bufptr = records;
    *entriesread = *totalentries = n;
    return 0;
}

int NetApiBufferFree(void *buffer)
{
    server_info_101 *records = buffer;
    if (!records)
        return 0;
    for (int i = 0; records[i].name; i++) {
        free(records[i].name);
        free(records[i].comment);
    }
    free(records);
    return 0;
}
