/* Stand-in for the modem lines of a serial port on a pseudo-terminal, for runs and tests only.
   Linux answers ENOTTY when Mono 6.8 reads or sets the modem lines of a pseudo-terminal, so
   SerialPort.Open fails on a socat pair. Loaded with LD_PRELOAD, this answers those calls as a port
   whose lines are all low and accept any setting. Built by .ci/run: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (!real)
    {
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    }
    int result = real(fd, request, argument);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)argument = 0;
        }
        result = 0;
    }
    return result;
}
