/* Stand-in for the kernel32 calls that src/ makes through DllImport: GetPrivateProfileString and
 * GetPrivateProfileInt. They read the INI file for real: section and key match in any case, a missing file or
 * key gives the default, a string is cut to the buffer's size, an integer is read from the value's leading
 * digits (the default when there are none). Game.csproj builds it into libkernel32.so. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (isspace((unsigned char)*s)) s++;
    while (end > s && isspace((unsigned char)end[-1])) *--end = 0;
    return s;
}

/* Copies the value of key in section of file into value; 0 when the file, the section or the key is missing. */
static int lookup(const char *section, const char *key, const char *file, char *value, size_t size)
{
    char line[1024], *s, *mark;
    int in_section = 0, found = 0;
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    while (!found && fgets(line, sizeof line, f)) {
        s = trim(line);
        if (*s == '[') {
            if ((mark = strchr(s, ']')) != NULL) *mark = 0;
            in_section = strcasecmp(trim(s + 1), section) == 0;
        } else if (in_section && (mark = strchr(s, '=')) != NULL) {
            *mark = 0;
            if (strcasecmp(trim(s), key) == 0) {
                snprintf(value, size, "%s", trim(mark + 1));
                found = 1;
            }
        }
    }
    fclose(f);
    return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size,
                            const char *file)
{
    char value[1024];
    if (size <= 0) return 0;
    if (!lookup(section, key, file, value, sizeof value)) snprintf(value, sizeof value, "%s", def ? def : "");
    snprintf(ret, size, "%s", value);
    return (int)strlen(ret);
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char value[1024];
    if (!lookup(section, key, file, value, sizeof value) || !isdigit((unsigned char)value[0])) return def;
    return atoi(value);
}
