/*
 * Stand-in for the console calls that MsgUtil imports from Windows' Kernel32.dll, which Mono
 * does not map: AttachConsole, AllocConsole, FreeConsole and ExitProcess. The program's config
 * maps Kernel32.dll to this library. There is no parent console to attach to here, and the
 * process already writes to the terminal it was started from.
 */
#include <stdlib.h>

int AttachConsole(int processId)
{
    return 0;
}

int AllocConsole(void)
{
    return 0;
}

int FreeConsole(void)
{
    return 0;
}

void ExitProcess(unsigned int exitCode)
{
    exit((int)exitCode);
}
