/*
 * Stand-in for the Windows host's user32.dll calls that VideoScreen and BVVideo make to minimise
 * and restore the program's own window around the C02 training (FindWindow by title, ShowWindow,
 * GetForegroundWindow, GetActiveWindow, SetWindowLong). There is one window, the program's: its
 * handle is 1, FindWindow finds it by any title, and ShowWindow keeps the last show command so the
 * host can read it (User32_LastShow: 2 minimised, 3 maximised, 1 restored, 0 never shown).
 * Built as libuser32.dll.so beside the program by stubs/C02/C02.targets.
 */
#include <stdint.h>

static int lastShow;

int ShowWindow(intptr_t hwnd, int nCmdShow)
{
    if (hwnd == 0)
    {
        return 0;
    }
    lastShow = nCmdShow;
    return 1;
}

intptr_t GetForegroundWindow(void)
{
    return 1;
}

intptr_t GetActiveWindow(void)
{
    return 1;
}

int SetWindowLong(intptr_t hWnd, int nIndex, unsigned int dwNewLong)
{
    (void)hWnd;
    (void)nIndex;
    (void)dwNewLong;
    return 0;
}

intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
    (void)lpClassName;
    (void)lpWindowName;
    return 1;
}

int User32_LastShow(void)
{
    return lastShow;
}

void User32_Reset(void)
{
    lastShow = 0;
}
