/* nvml.dll (NVIDIA surucusu) yerine gecen stand-in (Windows disi, Mono dllmap ile).
 * Programin tanimladigi 17 nvml* cagrisi, tek GPU (sayi 1, indeks 0).
 * Degerler STUB_MACHINE klasorundeki nvml.txt dosyasindan ("<anahtar> = <deger>",
 * NVML'in kendi birimleriyle) her cagrida yeniden okunur. Anahtar yoksa
 * NVML_ERROR_NOT_SUPPORTED doner ve hicbir sey yazilmaz; dosya yoksa nvmlInit_v2 basarisiz. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NVML_SUCCESS 0
#define NVML_ERROR_INVALID_ARGUMENT 2
#define NVML_ERROR_NOT_SUPPORTED 3
#define NVML_ERROR_DRIVER_NOT_LOADED 9

typedef struct { unsigned int gpu, memory; } nvmlUtilization_t;
typedef struct { unsigned long long total, free, used; } nvmlMemory_t;

static FILE *dosya(void)
{
    char yol[4096];
    const char *dir = getenv("STUB_MACHINE");
    if (dir == NULL) return NULL;
    snprintf(yol, sizeof yol, "%s/nvml.txt", dir);
    return fopen(yol, "r");
}

/* Anahtarin degerini deger'e yazar; bulunursa 1 */
static int oku(const char *anahtar, char *deger, size_t n)
{
    char satir[1024];
    int bulundu = 0;
    FILE *f = dosya();
    if (f == NULL) return 0;
    while (!bulundu && fgets(satir, sizeof satir, f)) {
        char *p = satir, *esit = strchr(satir, '='), *son;
        while (*p == ' ' || *p == '\t') p++;
        if (*p == '#' || esit == NULL) continue;
        for (son = esit; son > p && (son[-1] == ' ' || son[-1] == '\t'); son--);
        if ((size_t)(son - p) != strlen(anahtar) || strncmp(p, anahtar, son - p) != 0) continue;
        for (p = esit + 1; *p == ' ' || *p == '\t'; p++);
        for (son = p + strlen(p); son > p && strchr(" \t\r\n", son[-1]); son--);
        *son = '\0';
        snprintf(deger, n, "%s", p);
        bulundu = 1;
    }
    fclose(f);
    return bulundu;
}

static int sayi(const char *anahtar, unsigned long long *v)
{
    char d[64];
    if (!oku(anahtar, d, sizeof d)) return 0;
    *v = strtoull(d, NULL, 0);
    return 1;
}

static int uint_yaz(const char *anahtar, unsigned int *out)
{
    unsigned long long v;
    if (!sayi(anahtar, &v)) return NVML_ERROR_NOT_SUPPORTED;
    *out = (unsigned int)v;
    return NVML_SUCCESS;
}

int nvmlInit_v2(void)
{
    FILE *f = dosya();
    if (f == NULL) return NVML_ERROR_DRIVER_NOT_LOADED;
    fclose(f);
    return NVML_SUCCESS;
}

int nvmlShutdown(void) { return NVML_SUCCESS; }

int nvmlDeviceGetCount_v2(unsigned int *c) { *c = 1; return NVML_SUCCESS; }

int nvmlDeviceGetHandleByIndex_v2(unsigned int i, void **d)
{
    if (i != 0) return NVML_ERROR_INVALID_ARGUMENT;
    *d = (void *)1;
    return NVML_SUCCESS;
}

int nvmlDeviceGetName(void *d, char *s, unsigned int len)
{
    char ad[256];
    if (!oku("name", ad, sizeof ad)) return NVML_ERROR_NOT_SUPPORTED;
    snprintf(s, len, "%s", ad);
    return NVML_SUCCESS;
}

int nvmlDeviceGetTemperature(void *d, int sensor, unsigned int *t) { return uint_yaz("temperature", t); }
int nvmlDeviceGetPowerUsage(void *d, unsigned int *mw) { return uint_yaz("power_usage", mw); }
int nvmlDeviceGetPowerManagementLimit(void *d, unsigned int *mw) { return uint_yaz("power_limit", mw); }
int nvmlDeviceGetPowerManagementDefaultLimit(void *d, unsigned int *mw) { return uint_yaz("default_power_limit", mw); }
int nvmlDeviceGetEnforcedPowerLimit(void *d, unsigned int *mw) { return uint_yaz("enforced_power_limit", mw); }
int nvmlDeviceGetClockInfo(void *d, int type, unsigned int *mhz) { return uint_yaz("clock", mhz); }
int nvmlDeviceGetMaxClockInfo(void *d, int type, unsigned int *mhz) { return uint_yaz("max_clock", mhz); }
int nvmlDeviceGetCurrPcieLinkGeneration(void *d, unsigned int *g) { return uint_yaz("pcie_gen", g); }
int nvmlDeviceGetCurrPcieLinkWidth(void *d, unsigned int *w) { return uint_yaz("pcie_width", w); }

int nvmlDeviceGetCurrentClocksThrottleReasons(void *d, unsigned long long *r)
{
    return sayi("throttle_reasons", r) ? NVML_SUCCESS : NVML_ERROR_NOT_SUPPORTED;
}

int nvmlDeviceGetUtilizationRates(void *d, nvmlUtilization_t *u)
{
    return uint_yaz("utilization", &u->gpu);
}

int nvmlDeviceGetMemoryInfo(void *d, nvmlMemory_t *m)
{
    return sayi("memory_total", &m->total) ? NVML_SUCCESS : NVML_ERROR_NOT_SUPPORTED;
}
