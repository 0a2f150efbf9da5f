/*
 * Stand-in for the oscilloscope maker's WDF file-access library (DLM3000HD.dll, DLM3000.dll,
 * DLM5000HD.dll, DLM5000.dll), which can't be had here. It is built by SampleNet.csproj with the
 * machine's C compiler as a native shared library (any CPU gcc targets, x86-64 or Arm64) and
 * copied under each of those names into the DLL folder that FormWelbetor.GetDLLPath points at.
 *
 * It reads the plain waveform file that the network oscilloscope stand-in
 * (stubs/NetworkOscilloscope) writes:
 *
 *   %WDF <model> ...                 first line: marker and model name
 *   TRACES <n>
 *   TRACE <name> <vResolution> <vOffset> <count>     then <count> integer samples, for each trace
 *
 * A sample times vResolution plus vOffset is the voltage. Only block 0 exists. Only the functions
 * FormWelbetor calls are exported. Every function returns 0 on success and a negative code on error.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define WDF_MAX_FILES 16
#define WDF_OK 0
#define WDF_ERR_FILE -1
#define WDF_ERR_FORMAT -2
#define WDF_ERR_HANDLE -3
#define WDF_ERR_PARAM -4

/* Same field order and types as FormWelbetor.WDFAccessParam. */
typedef struct {
    uint32_t version;
    uint32_t trace;
    uint32_t block;
    int32_t start;
    int32_t count;
    int32_t ppRate;
    int32_t waveType;
    int32_t dataType;
    int32_t cntOut;
    void *dst;
    int32_t box;
    int32_t compMode;
    int32_t rsv1;
    int32_t rsv2;
    int32_t rsv3;
    int32_t rsv4;
} WDFAccessParam;

typedef struct {
    double vResolution;
    double vOffset;
    int32_t count;
    int16_t *samples;
} WdfTrace;

typedef struct {
    int used;
    uint32_t traceNumber;
    WdfTrace *traces;
} WdfFile;

static WdfFile files[WDF_MAX_FILES];

static void free_file(WdfFile *f)
{
    for (uint32_t i = 0; i < f->traceNumber; i++)
        free(f->traces[i].samples);
    free(f->traces);
    memset(f, 0, sizeof(*f));
}

static WdfFile *get_file(int handle)
{
    if (handle < 1 || handle > WDF_MAX_FILES || !files[handle - 1].used)
        return NULL;
    return &files[handle - 1];
}

static WdfTrace *get_trace(int handle, uint32_t trace, uint32_t block)
{
    WdfFile *f = get_file(handle);
    if (f == NULL || trace >= f->traceNumber || block != 0)
        return NULL;
    return &f->traces[trace];
}

int WdfOpenFile(int *handle, const char *fileName)
{
    char line[256];
    int slot = -1;
    *handle = 0;
    for (int i = 0; i < WDF_MAX_FILES; i++) {
        if (!files[i].used) {
            slot = i;
            break;
        }
    }
    if (slot < 0)
        return WDF_ERR_HANDLE;

    FILE *fp = fopen(fileName, "r");
    if (fp == NULL)
        return WDF_ERR_FILE;

    WdfFile *f = &files[slot];
    unsigned n = 0;
    int ok = fgets(line, sizeof line, fp) != NULL && strstr(line, "%WDF") != NULL
        && fscanf(fp, " TRACES %u", &n) == 1 && n > 0;
    if (ok) {
        f->traces = calloc(n, sizeof(WdfTrace));
        f->traceNumber = n;
        f->used = 1;
        for (unsigned t = 0; ok && t < n; t++) {
            WdfTrace *tr = &f->traces[t];
            ok = fscanf(fp, " TRACE %*s %lf %lf %d", &tr->vResolution, &tr->vOffset, &tr->count) == 3
                && tr->count > 0;
            if (ok)
                tr->samples = malloc(sizeof(int16_t) * tr->count);
            for (int32_t i = 0; ok && i < tr->count; i++) {
                int v;
                ok = fscanf(fp, "%d", &v) == 1;
                tr->samples[i] = (int16_t)v;
            }
        }
    }
    fclose(fp);
    if (!ok) {
        if (f->used)
            free_file(f);
        return WDF_ERR_FORMAT;
    }
    *handle = slot + 1;
    return WDF_OK;
}

int WdfCloseFile(int *handle)
{
    WdfFile *f = get_file(*handle);
    if (f == NULL)
        return WDF_ERR_HANDLE;
    free_file(f);
    *handle = 0;
    return WDF_OK;
}

int WdfGetTraceNumber(int handle, uint32_t *traceNumber)
{
    WdfFile *f = get_file(handle);
    *traceNumber = 0;
    if (f == NULL)
        return WDF_ERR_HANDLE;
    *traceNumber = f->traceNumber;
    return WDF_OK;
}

int WdfGetVResolution(int handle, uint32_t trace, uint32_t block, double *vResolution)
{
    WdfTrace *tr = get_trace(handle, trace, block);
    *vResolution = 0;
    if (tr == NULL)
        return WDF_ERR_PARAM;
    *vResolution = tr->vResolution;
    return WDF_OK;
}

int WdfGetVOffset(int handle, uint32_t trace, uint32_t block, double *vOffset)
{
    WdfTrace *tr = get_trace(handle, trace, block);
    *vOffset = 0;
    if (tr == NULL)
        return WDF_ERR_PARAM;
    *vOffset = tr->vOffset;
    return WDF_OK;
}

int WdfGetBlockSize(int handle, uint32_t trace, uint32_t block, int *blockSize)
{
    WdfTrace *tr = get_trace(handle, trace, block);
    *blockSize = 0;
    if (tr == NULL)
        return WDF_ERR_PARAM;
    *blockSize = tr->count;
    return WDF_OK;
}

/* Copies param->count raw 16-bit samples from param->start of the trace into param->dst. */
int WdfGetScaleWave(int handle, WDFAccessParam *param)
{
    WdfTrace *tr = get_trace(handle, param->trace, param->block);
    param->cntOut = 0;
    if (tr == NULL || param->dst == NULL || param->start < 0 || param->count < 0 || param->start > tr->count)
        return WDF_ERR_PARAM;
    int32_t n = param->count;
    if (n > tr->count - param->start)
        n = tr->count - param->start;
    memcpy(param->dst, tr->samples + param->start, sizeof(int16_t) * n);
    param->cntOut = n;
    return WDF_OK;
}
