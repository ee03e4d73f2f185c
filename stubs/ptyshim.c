/*
 * Stand-in glue for the serial line on machines without one: an LD_PRELOAD library that lets
 * Mono's SerialPort open a pseudo-terminal. Opening a port sets the modem lines (DTR, RTS) with
 * TIOCMGET/TIOCMSET, which a Linux pty refuses with ENOTTY; here those calls, and only when they
 * fail that way, report success (TIOCMGET: no line set). Every other ioctl goes to the real one.
 * A real serial port also starts with nothing to read when it is opened, while a pty keeps what
 * arrived when nobody had it open (say, a meter's late answer after a stopped read): so when Mono
 * reads or sets the modem lines on opening a pty, the input waiting there is dropped too.
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        tcflush(fd, TCIFLUSH);
        return 0;
    }
    return result;
}
