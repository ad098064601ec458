/*
 * Stand-in for Windows' kernel32.dll, which StatServer calls through DllImport. Not the real
 * library: it holds only GetTickCount64, the milliseconds of a monotonic clock. The build makes
 * libkernel32.so from it, and BridaTec.dll.config maps kernel32.dll to that file under Mono.
 */
#include <stdint.h>
#include <time.h>

uint64_t GetTickCount64(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (uint64_t)now.tv_sec * 1000 + (uint64_t)now.tv_nsec / 1000000;
}
