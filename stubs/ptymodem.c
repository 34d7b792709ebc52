/* Stand-in for a serial port's modem lines, not part of uSMS: an LD_PRELOAD library for trying uSMS
   on the pseudo-terminal of stubs/phone. Mono's SerialPort.Open sets DTR/RTS with TIOCMGET/TIOCMSET,
   which a pty refuses with ENOTTY; there it reports no lines set and succeeds.
   gcc -shared -fPIC -o stubs/ptymodem.so stubs/ptymodem.c -ldl */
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
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result < 0 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return result;
}
