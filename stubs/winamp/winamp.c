/*
 * Stand-in for Winamp's main window and the Win32 calls that the plug-in makes (USER32.DLL and
 * KERNEL32.DLL, mapped here by UnplayedPlaylist.dll.config). It is not Winamp: a window handle is
 * the address of two function pointers that the stand-in host (Winamp.cs) fills in, and the
 * messages sent or posted to it are handed to those functions.
 */
#define _GNU_SOURCE
#include <locale.h>
#include <stdint.h>
#include <stddef.h>
#include <sys/mman.h>
#include <wctype.h>

typedef intptr_t (*message_handler)(uint32_t nMsg, int32_t wParam, int32_t lParam);

typedef struct {
    message_handler send;
    message_handler post;
} window;

intptr_t SendMessage(window *hWnd, uint32_t nMsg, int32_t wParam, int32_t lParam)
{
    return hWnd->send(nMsg, wParam, lParam);
}

int32_t PostMessage(window *hWnd, uint32_t nMsg, int32_t wParam, int32_t lParam)
{
    return hWnd->post(nMsg, wParam, lParam) != 0;
}

/* Case-insensitive comparison of two null-terminated UTF-16 strings. */
int32_t lstrcmpi(const uint16_t *lpString1, const uint16_t *lpString2)
{
    static int localeSet = 0;
    if (!localeSet) {
        setlocale(LC_CTYPE, "C.UTF-8");
        localeSet = 1;
    }
    for (;; lpString1++, lpString2++) {
        wint_t c1 = towlower(*lpString1), c2 = towlower(*lpString2);
        if (c1 != c2 || c1 == 0)
            return (c1 > c2) - (c1 < c2);
    }
}

/* Zeroed memory below 2 GiB, since the plug-in reads the address of its block with int.Parse. */
void *AllocLow(size_t size)
{
    for (uintptr_t hint = 0x10000000; hint < 0x80000000u; hint += 0x1000000) {
        void *p = mmap((void *)hint, size, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == (void *)hint)
            return p;
        if (p != MAP_FAILED)
            munmap(p, size);
    }
    return NULL;
}
