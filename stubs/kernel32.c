/* Stand-in for kernel32's GetPrivateProfileString: reads a plain INI file on Linux. */
#include <stdio.h>
#include <string.h>
#include <strings.h>

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *ret, int size, const char *file)
{
    char line[1024], *eq, *value = NULL;
    int inApp = 0;
    FILE *f = fopen(file, "r");
    while (f && !value && fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        eq = strchr(line, '=');
        if (line[0] == '[')
        {
            line[strcspn(line, "]")] = 0;
            inApp = !strcasecmp(line + 1, app);
        }
        else if (inApp && eq)
        {
            *eq = 0;
            if (!strcasecmp(line, key))
                value = eq + 1;
        }
    }
    if (f)
        fclose(f);
    snprintf(ret, size, "%s", value ? value : def);
    return strlen(ret);
}
