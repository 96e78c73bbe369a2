/* Stand-in for the user32.dll calls that src/ makes through DllImport. FindWindow reports as open the windows
 * whose titles or class names are listed, separated by '|', in the environment variable WIN32_WINDOWS (a
 * window's handle is its place in that list, from 1). ShowWindow prints each call and keeps whether the window
 * is shown, which IsWindowVisible (called by the tests) gives back. Game.csproj builds it into libuser32.so. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char hidden[256];

long FindWindow(const char *class_name, const char *title)
{
    const char *name = title ? title : class_name, *list = getenv("WIN32_WINDOWS"), *p;
    long handle = 1;
    size_t n;
    if (!name || !list) return 0;
    for (p = list;; p += n + 1, handle++) {
        n = strcspn(p, "|");
        if (n == strlen(name) && strncmp(p, name, n) == 0) return handle;
        if (!p[n]) return 0;
    }
}

int IsWindowVisible(int hwnd)
{
    return hwnd > 0 && hwnd < (int)sizeof hidden && !hidden[hwnd];
}

int ShowWindow(int hwnd, int cmd)
{
    int was_visible = IsWindowVisible(hwnd);
    printf("ShowWindow %d %d\n", hwnd, cmd);
    fflush(stdout);
    if (hwnd > 0 && hwnd < (int)sizeof hidden) hidden[hwnd] = cmd == 0;
    return was_visible;
}
