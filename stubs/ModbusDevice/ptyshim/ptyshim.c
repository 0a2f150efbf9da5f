/*
 * Part of the serial device stand-in (see ../src/Program.cs): lets Mono's System.IO.Ports.SerialPort
 * open a pseudo-terminal such as the /dev/ttyUSB* link socat makes. Mono sets DTR/RTS when it opens
 * a port, and a pty has no modem lines: the ioctls answer ENOTTY and the open fails with
 * "Inappropriate ioctl for device". Preloaded into mono (LD_PRELOAD=libptyshim.so), this answers
 * the modem-line ioctls on such a file as a port with DTR, RTS, CTS, DSR and CD up. Setting the
 * lines (which Mono does right after opening) also drops input queued while the port was closed,
 * since socat keeps the pty alive between opens and a real port starts empty. Nothing else changes.
 *
 *   gcc -shared -fPIC -O2 -o libptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    rc = real_ioctl(fd, request, arg);
    if (rc == -1 && errno == ENOTTY)
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
            return 0;
        }
        if (request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
        {
            tcflush(fd, TCIFLUSH);
            return 0;
        }
    }
    return rc;
}
