/* Stand-in for the modem-control lines of a real serial port, used with the device stand-ins
 * (stubs/txmdevice, stubs/scale) that sit on a socat pseudo-terminal.
 * Mono's SerialPort.Open sets RTS with ioctl(TIOCMGET/TIOCMSET); a Linux pty answers ENOTTY and
 * Mono then throws "Inappropriate ioctl for device". It also sets parity with tcsetattr, which a
 * pty does not keep (the kernel clears PARENB and forces CS8), so glibc reports EINVAL and Mono
 * throws "Invalid argument" for Even parity (ModBus, the scales).
 * Loaded with LD_PRELOAD, this keeps the line bits per descriptor for a pty slave (Unix98 majors
 * 136..143) and lets those calls succeed, and asks a pty only for the character size and parity
 * it keeps. Every other call, and every other device, goes to the real function unchanged.
 * Build: gcc -shared -fPIC -o libptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

static int lines[4096];

static int is_pty(int fd)
{
    struct stat st;
    return fd >= 0 && fd < 4096 && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && is_pty(fd))
    {
        switch (request)
        {
        case TIOCMGET: *(int *)arg = lines[fd]; return 0;
        case TIOCMSET: lines[fd] = *(int *)arg; return 0;
        case TIOCMBIS: lines[fd] |= *(int *)arg; return 0;
        case TIOCMBIC: lines[fd] &= ~*(int *)arg; return 0;
        }
    }
    return result;
}

int tcsetattr(int fd, int actions, const struct termios *termios_p)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (termios_p && is_pty(fd))
    {
        struct termios kept = *termios_p;
        kept.c_cflag = (kept.c_cflag & ~(CSIZE | PARENB)) | CS8 | CREAD;
        return real_tcsetattr(fd, actions, &kept);
    }
    return real_tcsetattr(fd, actions, termios_p);
}
