/* Stand-in for the three user32.dll functions that LauncherForm calls, built into libuser32.so
   beside LANLauncher.exe. This host has no window manager to ask: there is no foreground window,
   and the keyboard layout is the US English one. */
#include <stdint.h>

void *GetForegroundWindow(void)
{
    return 0;
}

int GetWindowThreadProcessId(void *handleWindow, int *processId)
{
    if (processId)
        *processId = 0;
    return 0;
}

void *GetKeyboardLayout(int threadId)
{
    return (void *)(intptr_t)0x04090409;
}
