/*
 * Stand-in for the modem lines of a serial device: a preload library (LD_PRELOAD) for the socat
 * pseudo-terminal loopback of loopback.sh. A pseudo-terminal has no modem lines, so the kernel
 * refuses TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC with ENOTTY or EINVAL, and Mono's
 * SerialPort.Open fails. Here those four calls succeed when the kernel refuses them on a terminal
 * (TIOCMGET reports no lines set); every other call passes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = NULL;
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (real_ioctl == NULL)
    {
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) && isatty(fd)
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = 0;
        }
        return 0;
    }
    return result;
}
