/*
 * Camera stand-in (a device): a USB camera at /dev/video0 for OpenCV's V4L2 capture, which
 * VideoCapture.Open(0) uses (002 GetVideoCaptureHelper, the AutoCal OCR and camera steps).
 * Preloaded into mono (LD_PRELOAD=libcamerashim.so, beside or after libptyshim.so), it answers
 * the open of /dev/video0 with an eventfd that polls as readable, and that file's V4L2 ioctls as
 * a capture device with one fixed format, BGR24, at the size of the image named by
 * RENRANO_CAMERA_IMAGE (a binary PPM, "P6", as `convert picture.png picture.ppm` writes). Its
 * mmap'ed buffers hold that image (read at the first open), so every frame shows it. Without the
 * variable (or with a file it can't read) opening the camera fails as it does with no camera.
 * The code shows the frames in an OpenCV window, which this OpenCV draws with GTK 3; Mono's
 * Windows Forms loads GTK 2 (for its colours) into the same process, and the two can't share one.
 * So while the variable is set, the process's load of GTK 2 is refused (Windows Forms then uses
 * its own built-in colours).
 *
 *   gcc -shared -fPIC -O2 -o libcamerashim.so camerashim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/eventfd.h>
#include <sys/mman.h>
#include <time.h>
#include <unistd.h>
#include <linux/videodev2.h>

#define DEVICE "/dev/video0"
#define BUFFERS 4

static int cam_fd = -1;
static int width, height;
static unsigned char *image;          /* BGR, width * height * 3 */
static size_t frame_size, buffer_span; /* buffer_span: frame_size rounded up to a page */
static unsigned int buffer_count, sequence, next_dequeue;
static int queued[BUFFERS], streaming;

#define REAL(name) \
    static __typeof__(&name) real_##name; \
    if (!real_##name) real_##name = (__typeof__(&name))dlsym(RTLD_NEXT, #name)

/* Reads a binary PPM into image (as BGR); 0 when it can't. */
static int load_image(void)
{
    const char *path = getenv("RENRANO_CAMERA_IMAGE");
    int field[3], n = 0, c, maxval, sample;
    size_t i;
    FILE *f;

    if (image)
        return 1;
    if (!path || !(f = fopen(path, "rb")))
        return 0;
    if (fgetc(f) != 'P' || fgetc(f) != '6')
    {
        fclose(f);
        return 0;
    }
    while (n < 3)
    {
        c = fgetc(f);
        if (c == '#')
            while (c != '\n' && c != EOF)
                c = fgetc(f);
        else if (c >= '0' && c <= '9')
        {
            ungetc(c, f);
            if (fscanf(f, "%d", &field[n++]) != 1)
                break;
        }
        else if (c == EOF)
            break;
    }
    fgetc(f); /* the one whitespace after maxval */
    width = field[0], height = field[1], maxval = field[2];
    if (n < 3 || width <= 0 || height <= 0 || (maxval != 255 && maxval != 65535))
    {
        fclose(f);
        return 0;
    }
    sample = maxval == 255 ? 1 : 2; /* 16-bit samples: the high byte is kept */
    frame_size = (size_t)width * height * 3;
    image = malloc(frame_size * sample);
    if (!image || fread(image, sample, frame_size, f) != frame_size)
    {
        free(image);
        image = NULL;
        fclose(f);
        return 0;
    }
    fclose(f);
    for (i = 0; i < frame_size; i += 3) /* RGB to BGR */
    {
        unsigned char r = image[i * sample];
        image[i] = image[(i + 2) * sample];
        image[i + 1] = image[(i + 1) * sample];
        image[i + 2] = r;
    }
    buffer_span = (frame_size + 4095) & ~(size_t)4095;
    return 1;
}

static int open_camera(const char *path)
{
    if (!path || strcmp(path, DEVICE) != 0 || !load_image())
        return -2;
    if (cam_fd >= 0)
    {
        errno = EBUSY;
        return -1;
    }
    cam_fd = eventfd(1, EFD_NONBLOCK | EFD_CLOEXEC); /* always readable, for select/poll */
    buffer_count = sequence = next_dequeue = streaming = 0;
    memset(queued, 0, sizeof queued);
    return cam_fd;
}

int open(const char *path, int flags, ...)
{
    REAL(open);
    va_list ap;
    int mode, fd = open_camera(path);

    if (fd != -2)
        return fd;
    va_start(ap, flags);
    mode = va_arg(ap, int);
    va_end(ap);
    return real_open(path, flags, mode);
}

int open64(const char *path, int flags, ...)
{
    REAL(open64);
    va_list ap;
    int mode, fd = open_camera(path);

    if (fd != -2)
        return fd;
    va_start(ap, flags);
    mode = va_arg(ap, int);
    va_end(ap);
    return real_open64(path, flags, mode);
}

int close(int fd)
{
    REAL(close);
    if (fd >= 0 && fd == cam_fd)
        cam_fd = -1;
    return real_close(fd);
}

static void fill_format(struct v4l2_format *f)
{
    memset(&f->fmt.pix, 0, sizeof f->fmt.pix);
    f->fmt.pix.width = width;
    f->fmt.pix.height = height;
    f->fmt.pix.pixelformat = V4L2_PIX_FMT_BGR24;
    f->fmt.pix.field = V4L2_FIELD_NONE;
    f->fmt.pix.bytesperline = width * 3;
    f->fmt.pix.sizeimage = frame_size;
    f->fmt.pix.colorspace = V4L2_COLORSPACE_SRGB;
}

static void fill_buffer(struct v4l2_buffer *b, unsigned int index)
{
    b->index = index;
    b->type = V4L2_BUF_TYPE_VIDEO_CAPTURE;
    b->memory = V4L2_MEMORY_MMAP;
    b->m.offset = index * buffer_span;
    b->length = buffer_span;
    b->field = V4L2_FIELD_NONE;
    b->flags = V4L2_BUF_FLAG_MAPPED | V4L2_BUF_FLAG_TIMESTAMP_MONOTONIC | (queued[index] ? V4L2_BUF_FLAG_QUEUED : 0);
}

/* A camera's answer to one request; -1 with errno as a driver sets it. */
static int camera_ioctl(unsigned long request, void *arg)
{
    switch (request)
    {
    case VIDIOC_QUERYCAP:
    {
        struct v4l2_capability *cap = arg;
        memset(cap, 0, sizeof *cap);
        strcpy((char *)cap->driver, "camerashim");
        strcpy((char *)cap->card, "Camera stand-in");
        strcpy((char *)cap->bus_info, "platform:camerashim");
        cap->version = 0x060100;
        cap->device_caps = V4L2_CAP_VIDEO_CAPTURE | V4L2_CAP_STREAMING;
        cap->capabilities = cap->device_caps | V4L2_CAP_DEVICE_CAPS;
        return 0;
    }
    case VIDIOC_ENUM_FMT:
    {
        struct v4l2_fmtdesc *d = arg;
        if (d->index != 0 || d->type != V4L2_BUF_TYPE_VIDEO_CAPTURE)
            break;
        memset(d->description, 0, sizeof d->description);
        strcpy((char *)d->description, "BGR24");
        d->pixelformat = V4L2_PIX_FMT_BGR24;
        d->flags = 0;
        return 0;
    }
    case VIDIOC_G_FMT:
    case VIDIOC_S_FMT:
    case VIDIOC_TRY_FMT:
        if (((struct v4l2_format *)arg)->type != V4L2_BUF_TYPE_VIDEO_CAPTURE)
            break;
        fill_format(arg); /* the one format and size this camera has, whatever was asked */
        return 0;
    case VIDIOC_G_PARM:
    case VIDIOC_S_PARM:
    {
        struct v4l2_streamparm *p = arg;
        if (p->type != V4L2_BUF_TYPE_VIDEO_CAPTURE)
            break;
        memset(&p->parm.capture, 0, sizeof p->parm.capture);
        p->parm.capture.capability = V4L2_CAP_TIMEPERFRAME;
        p->parm.capture.timeperframe.numerator = 1;
        p->parm.capture.timeperframe.denominator = 30;
        return 0;
    }
    case VIDIOC_G_INPUT:
        *(int *)arg = 0;
        return 0;
    case VIDIOC_S_INPUT:
        if (*(int *)arg != 0)
            break;
        return 0;
    case VIDIOC_ENUMINPUT:
    {
        struct v4l2_input *in = arg;
        if (in->index != 0)
            break;
        memset(in, 0, sizeof *in);
        strcpy((char *)in->name, "Camera");
        in->type = V4L2_INPUT_TYPE_CAMERA;
        return 0;
    }
    case VIDIOC_REQBUFS:
    {
        struct v4l2_requestbuffers *r = arg;
        if (r->type != V4L2_BUF_TYPE_VIDEO_CAPTURE || r->memory != V4L2_MEMORY_MMAP)
            break;
        if (streaming)
        {
            errno = EBUSY;
            return -1;
        }
        buffer_count = r->count > BUFFERS ? BUFFERS : r->count;
        r->count = buffer_count;
        memset(queued, 0, sizeof queued);
        return 0;
    }
    case VIDIOC_QUERYBUF:
    case VIDIOC_QBUF:
    {
        struct v4l2_buffer *b = arg;
        if (b->type != V4L2_BUF_TYPE_VIDEO_CAPTURE || b->index >= buffer_count)
            break;
        if (request == VIDIOC_QBUF)
            queued[b->index] = 1;
        fill_buffer(b, b->index);
        return 0;
    }
    case VIDIOC_DQBUF:
    {
        struct v4l2_buffer *b = arg;
        unsigned int i, index;
        struct timespec now;
        if (b->type != V4L2_BUF_TYPE_VIDEO_CAPTURE || !streaming)
            break;
        for (i = 0; i < buffer_count; i++)
        {
            index = (next_dequeue + i) % buffer_count;
            if (queued[index])
                break;
        }
        if (i == buffer_count)
            break;
        usleep(33000); /* about 30 frames a second, as the format says */
        queued[index] = 0;
        next_dequeue = (index + 1) % buffer_count;
        fill_buffer(b, index);
        b->flags |= V4L2_BUF_FLAG_DONE;
        b->bytesused = frame_size;
        b->sequence = sequence++;
        clock_gettime(CLOCK_MONOTONIC, &now);
        b->timestamp.tv_sec = now.tv_sec;
        b->timestamp.tv_usec = now.tv_nsec / 1000;
        return 0;
    }
    case VIDIOC_STREAMON:
    case VIDIOC_STREAMOFF:
        if (*(int *)arg != V4L2_BUF_TYPE_VIDEO_CAPTURE)
            break;
        streaming = request == VIDIOC_STREAMON;
        if (!streaming)
            memset(queued, 0, sizeof queued);
        return 0;
    }
    errno = EINVAL; /* controls, standards, frame sizes...: none on this camera */
    return -1;
}

int ioctl(int fd, unsigned long request, ...)
{
    REAL(ioctl);
    va_list ap;
    void *arg;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (fd >= 0 && fd == cam_fd)
        return camera_ioctl(request, arg);
    return real_ioctl(fd, request, arg);
}

void *dlopen(const char *file, int flags)
{
    REAL(dlopen);
    if (file && strstr(file, "libgtk-x11-2.0") && getenv("RENRANO_CAMERA_IMAGE"))
        return real_dlopen("/GTK 2 is refused while the camera stand-in is on", flags); /* fails, setting dlerror */
    return real_dlopen(file, flags);
}

/* A buffer's mapping: fresh memory holding the image (the frame never changes). */
static void *map_buffer(size_t length, off_t offset)
{
    REAL(mmap);
    void *p;

    if (offset < 0 || offset % buffer_span != 0 || offset / buffer_span >= buffer_count || length > buffer_span)
    {
        errno = EINVAL;
        return MAP_FAILED;
    }
    p = real_mmap(NULL, length, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
    if (p != MAP_FAILED)
        memcpy(p, image, length < frame_size ? length : frame_size);
    return p;
}

void *mmap(void *addr, size_t length, int prot, int flags, int fd, off_t offset)
{
    REAL(mmap);
    if (fd >= 0 && fd == cam_fd)
        return map_buffer(length, offset);
    return real_mmap(addr, length, prot, flags, fd, offset);
}

void *mmap64(void *addr, size_t length, int prot, int flags, int fd, off_t offset)
{
    REAL(mmap64);
    if (fd >= 0 && fd == cam_fd)
        return map_buffer(length, offset);
    return real_mmap64(addr, length, prot, flags, fd, offset);
}
