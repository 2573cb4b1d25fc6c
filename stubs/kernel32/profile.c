/* Stand-in for kernel32's private profile functions GetPrivateProfileString and
 * WritePrivateProfileString (ANSI, strings as UTF-8 char*): reads and writes real INI files.
 * A path in Windows form has its backslashes taken as '/' and its folders matched ignoring case.
 * Section and key names match without regard to case; values are read with surrounding blanks and one pair of enclosing quotes removed;
 * lines starting with ';' are comments. A write keeps every other line of the file as it was. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct { char **line; int n; } ini_t;

int resolve_path(const char *In, char *Out, size_t Size);   /* sysinfo.c */

static char *unix_path(const char *path)
{
    char *p = malloc(4096);
    resolve_path(path, p, 4096);
    return p;
}

static void ini_load(ini_t *ini, const char *path)
{
    char *p = unix_path(path), *buf = NULL;
    size_t cap = 0;
    ssize_t len;
    FILE *f = fopen(p, "rb");
    ini->line = NULL;
    ini->n = 0;
    free(p);
    if (!f)
        return;
    while ((len = getline(&buf, &cap, f)) >= 0) {
        while (len > 0 && (buf[len - 1] == '\n' || buf[len - 1] == '\r'))
            buf[--len] = 0;
        ini->line = realloc(ini->line, (ini->n + 1) * sizeof(char *));
        ini->line[ini->n++] = strdup(buf);
    }
    free(buf);
    fclose(f);
}

static int ini_save(ini_t *ini, const char *path)
{
    char *p = unix_path(path);
    FILE *f = fopen(p, "wb");
    int i;
    free(p);
    if (!f)
        return 0;
    for (i = 0; i < ini->n; i++)
        fprintf(f, "%s\r\n", ini->line[i]);
    return fclose(f) == 0;
}

static void ini_free(ini_t *ini)
{
    int i;
    for (i = 0; i < ini->n; i++)
        free(ini->line[i]);
    free(ini->line);
}

static void ini_insert(ini_t *ini, int at, char *text)
{
    ini->line = realloc(ini->line, (ini->n + 1) * sizeof(char *));
    memmove(ini->line + at + 1, ini->line + at, (ini->n - at) * sizeof(char *));
    ini->line[at] = text;
    ini->n++;
}

/* The trimmed text between s and end: *len set, start returned. */
static const char *trim(const char *s, const char *end, size_t *len)
{
    while (s < end && isspace((unsigned char)*s))
        s++;
    while (end > s && isspace((unsigned char)end[-1]))
        end--;
    *len = end - s;
    return s;
}

/* Name of a section header line ("[name]"), or NULL. */
static const char *section_name(const char *line, size_t *len)
{
    const char *s = line, *end;
    while (isspace((unsigned char)*s))
        s++;
    if (*s != '[')
        return NULL;
    end = strchr(s, ']');
    return trim(s + 1, end ? end : s + strlen(s), len);
}

/* Name of a key line ("name=value"), or NULL for comments, blanks and headers. */
static const char *key_name(const char *line, size_t *len)
{
    const char *eq = strchr(line, '='), *s;
    size_t l;
    if (!eq || section_name(line, &l))
        return NULL;
    s = trim(line, eq, len);
    return (*len == 0 || *s == ';') ? NULL : s;
}

static int same(const char *s, size_t len, const char *name)
{
    return strlen(name) == len && strncasecmp(s, name, len) == 0;
}

/* Index of the header of section app, or -1. */
static int find_section(ini_t *ini, const char *app)
{
    size_t len;
    const char *s;
    int i;
    for (i = 0; i < ini->n; i++)
        if ((s = section_name(ini->line[i], &len)) && same(s, len, app))
            return i;
    return -1;
}

/* Index just past the last line of the section whose header is at sec. */
static int section_end(ini_t *ini, int sec)
{
    size_t len;
    int i;
    for (i = sec + 1; i < ini->n; i++)
        if (section_name(ini->line[i], &len))
            break;
    return i;
}

static int find_key(ini_t *ini, int sec, const char *key)
{
    size_t len;
    const char *s;
    int i, end = section_end(ini, sec);
    for (i = sec + 1; i < end; i++)
        if ((s = key_name(ini->line[i], &len)) && same(s, len, key))
            return i;
    return -1;
}

/* Copies s (len chars) into buf of size, cut short to fit; the number of characters copied. */
static unsigned int copy_out(char *buf, unsigned int size, const char *s, size_t len)
{
    if (len > size - 1)
        len = size - 1;
    memcpy(buf, s, len);
    buf[len] = 0;
    return len;
}

/* Reads the value of key in section app into ret; the default when the key is absent. Returns the
 * number of characters copied, not counting the terminating null. */
unsigned int GetPrivateProfileString(const char *app, const char *key, const char *def,
                                     char *ret, unsigned int size, const char *file)
{
    ini_t ini;
    size_t len;
    const char *s;
    unsigned int copied;
    int sec, k;

    if (!ret || size == 0)
        return 0;
    ini_load(&ini, file);
    sec = find_section(&ini, app);
    k = sec < 0 ? -1 : find_key(&ini, sec, key);
    if (k < 0) {
        /* the default, less trailing blanks */
        s = def ? def : "";
        for (len = strlen(s); len > 0 && isspace((unsigned char)s[len - 1]); len--)
            ;
    } else {
        s = strchr(ini.line[k], '=') + 1;
        s = trim(s, s + strlen(s), &len);
        if (len >= 2 && (*s == '"' || *s == '\'') && s[len - 1] == *s) {
            s++;
            len -= 2;
        }
    }
    copied = copy_out(ret, size, s, len);
    ini_free(&ini);
    return copied;
}

/* Sets key in section app to value, adding the file, section or key as needed. Returns nonzero on
 * success. */
int WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
    ini_t ini;
    size_t len;
    const char *name;
    char *text;
    int sec, k, at, ok;

    ini_load(&ini, file);
    sec = find_section(&ini, app);
    if (sec < 0) {
        if (asprintf(&text, "[%s]", app) < 0)
            return 0;
        ini_insert(&ini, ini.n, text);
        sec = ini.n - 1;
    }
    k = find_key(&ini, sec, key);
    if (k >= 0) {
        name = key_name(ini.line[k], &len);
        if (asprintf(&text, "%.*s=%s", (int)len, name, value) < 0)
            return 0;
        free(ini.line[k]);
        ini.line[k] = text;
    } else {
        /* a new key goes after the section's last non-blank line */
        at = section_end(&ini, sec);
        while (at - 1 > sec && (trim(ini.line[at - 1], ini.line[at - 1] + strlen(ini.line[at - 1]), &len), len == 0))
            at--;
        if (asprintf(&text, "%s=%s", key, value) < 0)
            return 0;
        ini_insert(&ini, at, text);
    }
    ok = ini_save(&ini, file);
    ini_free(&ini);
    return ok;
}
