/*
 * Stand-in for Windows' user32.dll, which Mono on Linux lacks: built into libuser32.so and found
 * through LD_LIBRARY_PATH. It holds only the calls the program makes. There is no Windows desktop
 * here, so SystemParametersInfoW prints the wallpaper path it was handed in the desktop's place,
 * and the hotkey calls print what they were handed; all of them return success.
 */
#include <stdio.h>
#include <stdint.h>

#define SPI_SETDESKWALLPAPER 20

/* Prints a UTF-16 string, as Windows' wide calls take it, as UTF-8. */
static void print_wide(const uint16_t *s)
{
    for (; s && *s; s++) {
        unsigned c = *s;
        if (c < 0x80) {
            putchar(c);
        } else if (c < 0x800) {
            putchar(0xC0 | (c >> 6));
            putchar(0x80 | (c & 0x3F));
        } else {
            putchar(0xE0 | (c >> 12));
            putchar(0x80 | ((c >> 6) & 0x3F));
            putchar(0x80 | (c & 0x3F));
        }
    }
}

int SystemParametersInfoW(unsigned action, unsigned param, void *value, unsigned winIni)
{
    if (action == SPI_SETDESKWALLPAPER) {
        printf("user32 stand-in: desktop wallpaper set to ");
        print_wide(value);
        printf(" (flags %u)\n", winIni);
        fflush(stdout);
    }
    return 1;
}

int RegisterHotKey(void *hWnd, int id, unsigned modifiers, unsigned vk)
{
    printf("user32 stand-in: hotkey %d registered: modifiers %u, key %u\n", id, modifiers, vk);
    fflush(stdout);
    return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
    printf("user32 stand-in: hotkey %d unregistered\n", id);
    fflush(stdout);
    return 1;
}
