/* Stand-in for the host system's user32 (not the real thing): there is no window here, so the messages only return. */
#include <stdint.h>

intptr_t SendMessage(void *hWnd, unsigned int msg, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}

int PostMessage(void *hWnd, unsigned int msg, uintptr_t wParam, intptr_t lParam)
{
    return 1;
}
