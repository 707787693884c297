/* kernel32.dll yerine gecen stand-in (Windows disi, Mono dllmap ile).
 * Sadece programin disk icin cagirdiklari: CreateFile, DeviceIoControl, CloseHandle.
 * \\.\PhysicalDrive<N> acilisi STUB_MACHINE klasorundeki PhysicalDrive<N> dosyasina
 * gider; dosya NVMe SMART / Health log sayfasidir ("<ofset>: <hex baytlar>" satirlari)
 * ve her sorguda yeniden okunur. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define IOCTL_STORAGE_QUERY_PROPERTY 0x002d1400u
#define LOG_BOYUT 512

void *CreateFile(const char *name, uint32_t access, uint32_t share, void *sec,
                 uint32_t disp, uint32_t flags, void *tmpl)
{
    const char *dir = getenv("STUB_MACHINE");
    const char *ad = strrchr(name, '\\');
    char yol[4096];
    FILE *f;
    if (dir == NULL || ad == NULL || strncmp(ad + 1, "PhysicalDrive", 13) != 0) return (void *)-1;
    snprintf(yol, sizeof yol, "%s/%s", dir, ad + 1);
    f = fopen(yol, "r");
    if (f == NULL) return (void *)-1;
    fclose(f);
    return strdup(yol);
}

/* Log sayfasini dosyadan okur; listelenmeyen baytlar 0 */
static int log_oku(const char *yol, unsigned char *log)
{
    char satir[4096];
    FILE *f = fopen(yol, "r");
    if (f == NULL) return 0;
    memset(log, 0, LOG_BOYUT);
    while (fgets(satir, sizeof satir, f)) {
        char *p = satir, *son;
        long off;
        while (*p == ' ' || *p == '\t') p++;
        if (*p == '#' || *p == '\n' || *p == '\0') continue;
        off = strtol(p, &son, 10);
        if (*son != ':') continue;
        p = son + 1;
        for (;;) {
            unsigned long b = strtoul(p, &son, 16);
            if (son == p || off < 0 || off >= LOG_BOYUT) break;
            log[off++] = (unsigned char)b;
            p = son;
        }
    }
    fclose(f);
    return 1;
}

/* IOCTL_STORAGE_QUERY_PROPERTY: StorageDeviceProtocolSpecificProperty (50),
 * ProtocolTypeNvme (3), NvmeDataTypeLogPage (2), log 2. Cikti Windows'taki gibi:
 * STORAGE_PROTOCOL_DATA_DESCRIPTOR (Version, Size, 40 baytlik
 * STORAGE_PROTOCOL_SPECIFIC_DATA) ardindan 512 baytlik log. */
int DeviceIoControl(void *h, uint32_t code, void *in, uint32_t inSize,
                    void *out, uint32_t outSize, uint32_t *returned, void *ov)
{
    uint32_t q[8];
    unsigned char log[LOG_BOYUT];
    unsigned char *o = out;
    if (code != IOCTL_STORAGE_QUERY_PROPERTY || inSize < sizeof q || outSize < 48 + LOG_BOYUT) return 0;
    memcpy(q, in, sizeof q);
    if (q[0] != 50 || q[2] != 3 || q[3] != 2 || q[4] != 2) return 0;
    if (!log_oku((const char *)h, log)) return 0;
    memset(o, 0, 48 + LOG_BOYUT);
    q[0] = q[1] = 48;   /* Version, Size */
    q[6] = 40;          /* ProtocolDataOffset */
    q[7] = LOG_BOYUT;   /* ProtocolDataLength */
    memcpy(o, q, sizeof q);
    memcpy(o + 48, log, LOG_BOYUT);
    *returned = 48 + LOG_BOYUT;
    return 1;
}

int CloseHandle(void *h)
{
    free(h);
    return 1;
}
