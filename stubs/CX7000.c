/* Stand-in for the CX7000 printer's driver DLL: logs each command to CX7000.log. */
#include <stdio.h>

static int Log(const char *cmd, const char *fileName)
{
    FILE *log = fopen("CX7000.log", "a");
    if (!log)
        return 2;
    fprintf(log, "%s%s\n", cmd, fileName);
    fclose(log);
    return 0;
}

int CX_PrintCard(int hWnd, const char *fileName)
{
    FILE *f = fopen(fileName, "rb");
    if (!f)
        return 1;
    fclose(f);
    return Log("print ", fileName);
}

int CX_RetryRetransfer(int hWnd)
{
    return Log("retransfer", "");
}

int CX_RetryNGCard(int hWnd)
{
    return Log("ngcard", "");
}
