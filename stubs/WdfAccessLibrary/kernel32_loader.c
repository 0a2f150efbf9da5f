/*
 * Stand-in for the kernel32 functions the programs import, which don't exist on Linux: the three
 * FormWelbetor uses to load the WDF file-access library (LoadLibrary, GetProcAddress, FreeLibrary),
 * handed on to the C library's dynamic loader (dlopen, dlsym, dlclose), and the high-resolution
 * counter of the main assembly's EnsureMinimumExecutionTimeHelper (QueryPerformanceFrequency,
 * QueryPerformanceCounter), over the monotonic clock. SampleNet.exe.config and Renrano's config
 * (Renrano/App.config) map "kernel32" onto this library for those two assemblies;
 * SampleNet.csproj builds it with the machine's C compiler, so it matches the CPU (x86-64 or Arm64).
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <time.h>

/* lpFileName is UTF-16 (CharSet.Unicode); dlopen takes UTF-8. */
void *LoadLibrary(const uint16_t *lpFileName)
{
    size_t len = 0;
    while (lpFileName[len] != 0)
        len++;
    char *path = malloc(len * 4 + 1);
    size_t o = 0;
    for (size_t i = 0; i < len; i++) {
        uint32_t c = lpFileName[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < len) {
            c = 0x10000 + ((c - 0xD800) << 10) + (lpFileName[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) {
            path[o++] = (char)c;
        } else if (c < 0x800) {
            path[o++] = (char)(0xC0 | (c >> 6));
            path[o++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            path[o++] = (char)(0xE0 | (c >> 12));
            path[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            path[o++] = (char)(0x80 | (c & 0x3F));
        } else {
            path[o++] = (char)(0xF0 | (c >> 18));
            path[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            path[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            path[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    path[o] = 0;
    void *module = dlopen(path, RTLD_NOW | RTLD_LOCAL);
    free(path);
    return module;
}

void *GetProcAddress(void *hModule, const char *lpProcName)
{
    return hModule == NULL ? NULL : dlsym(hModule, lpProcName);
}

int FreeLibrary(void *hModule)
{
    return hModule != NULL && dlclose(hModule) == 0;
}

/* The counter counts nanoseconds of CLOCK_MONOTONIC, so its frequency is 10^9 a second. */
int QueryPerformanceFrequency(int64_t *lpFrequency)
{
    *lpFrequency = 1000000000;
    return 1;
}

int QueryPerformanceCounter(int64_t *lpPerformanceCount)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
        return 0;
    *lpPerformanceCount = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
    return 1;
}
