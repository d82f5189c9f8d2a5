/* Stand-in for the Windows INI-file function of kernel32 that src/INIFile.cs reads with
   (GetPrivateProfileStringA semantics, ANSI strings; nothing calls the write function INIFile also imports).
   Built into libkernel32.so by Kernel32.targets; Mono resolves [DllImport("kernel32")] to it. */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <unistd.h>

/* Windows treats a backslash as a directory separator: prefer the name with '/' in its place unless only the name as given exists. */
static FILE *open_ini(const char *path, const char *mode, char *buf, size_t size)
{
    if (!strchr(path, '\\')) return fopen(path, mode);
    snprintf(buf, size, "%s", path);
    for (char *c = buf; *c; c++) if (*c == '\\') *c = '/';
    return fopen(access(buf, F_OK) != 0 && access(path, F_OK) == 0 ? path : buf, mode);
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Returns 1 when line is "[section]" and sets *name to it. */
static int is_section(char *line, char **name)
{
    char *s = trim(line), *e;
    if (*s != '[' || !(e = strchr(s, ']'))) return 0;
    *e = 0; *name = trim(s + 1);
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    char line[1024], alt[1024], *name;
    int in = 0, found = 0;
    FILE *f = open_ini(path, "r", alt, sizeof alt);
    if (size <= 0) return 0;
    snprintf(ret, size, "%s", def ? def : "");
    if (!f) return (int)strlen(ret);
    while (!found && fgets(line, sizeof line, f)) {
        char *eq;
        if (is_section(line, &name)) { in = strcasecmp(name, section) == 0; continue; }
        if (!in || !(eq = strchr(line, '='))) continue;
        *eq = 0;
        if (strcasecmp(trim(line), key) == 0) { snprintf(ret, size, "%s", trim(eq + 1)); found = 1; }
    }
    fclose(f);
    return (int)strlen(ret);
}
