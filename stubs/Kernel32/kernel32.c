/* Stand-in for the two Windows INI-file functions of kernel32 that src/INIFile.cs imports
   (GetPrivateProfileStringA / WritePrivateProfileStringA semantics, ANSI strings).
   Built into libkernel32.so by Kernel32.targets; Mono resolves [DllImport("kernel32")] to it. */
#include <stdio.h>
#include <stdlib.h>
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

/* Sets key=val in section (val NULL deletes the key, key NULL deletes the section); rewrites the file. */
long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char line[1024], copy[1024], alt[1024], *name;
    int in = 0, done = 0, seen = 0;
    size_t cap = 4096, len = 0;
    char *out = malloc(cap);
    FILE *f = open_ini(path, "r", alt, sizeof alt);
    if (!out) return 0;
#define EMIT(s) do { size_t n = strlen(s); while (len + n + 1 > cap) out = realloc(out, cap *= 2); memcpy(out + len, s, n); len += n; } while (0)
    while (f && fgets(line, sizeof line, f)) {
        snprintf(copy, sizeof copy, "%s", line);
        if (is_section(copy, &name)) {
            if (in && !done && key && val) { EMIT(key); EMIT("="); EMIT(val); EMIT("\n"); done = 1; }
            in = strcasecmp(name, section) == 0;
            seen |= in;
            if (in && !key) continue;
        } else if (in) {
            char *eq = strchr(copy, '=');
            if (!key) continue;
            if (eq) { *eq = 0; if (strcasecmp(trim(copy), key) == 0) {
                if (val && !done) { EMIT(key); EMIT("="); EMIT(val); EMIT("\n"); }
                done = 1; continue; } }
        }
        EMIT(line);
        if (len && out[len - 1] != '\n') EMIT("\n");
    }
    if (f) fclose(f);
    if (!done && key && val) {
        if (!seen) { EMIT("["); EMIT(section); EMIT("]\n"); }
        else if (in) { /* section was last in the file */ }
        EMIT(key); EMIT("="); EMIT(val); EMIT("\n");
    }
#undef EMIT
    f = open_ini(path, "w", alt, sizeof alt);
    if (!f) { free(out); return 0; }
    fwrite(out, 1, len, f);
    fclose(f);
    free(out);
    return 1;
}
