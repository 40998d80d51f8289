/* Stand-in for Windows' user32 under Mono: registered window messages and message posting.
 * Build: gcc -shared -fPIC -o libuser32.so stubs/user32/user32.c */
#include <stdint.h>

/* A fixed FNV-1a hash, so the same string gives the same number (0xC000-0xFFFF) in every process. */
int RegisterWindowMessage(const char *name)
{
    uint32_t hash = 2166136261u;
    while (*name)
    {
        hash = (hash ^ (unsigned char)*name++) * 16777619u;
    }
    return 0xC000 + (int)(hash % 0x4000);
}

/* No other windows to deliver to. */
int PostMessage(void *hwnd, int msg, void *wparam, void *lparam)
{
    return 0;
}

int64_t SendMessage(void *hwnd, unsigned int msg, void *wparam, void *lparam)
{
    return 0;
}
