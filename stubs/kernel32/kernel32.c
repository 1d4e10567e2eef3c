/*
 * Stand-in for kernel32.dll's global atom table (GlobalAddAtom, GlobalFindAtom, GlobalDeleteAtom)
 * off Windows. The table is system-wide as on Windows: it lives in one file shared by every
 * process (KERNEL32_ATOM_TABLE, else /tmp/kernel32-atoms), locked with flock while it is read and
 * written. Each line is "<atom> <reference count> <name>"; names compare without case and atoms
 * are numbered from 0xC000 as string atoms are. Mono passes the strings as UTF-8.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>

#define MAX_ATOMS 0x4000
#define MAX_NAME 255

typedef struct { unsigned short atom; unsigned count; char name[MAX_NAME + 1]; } entry;

static entry table[MAX_ATOMS];
static int used;

static FILE *open_table(void)
{
    const char *path = getenv("KERNEL32_ATOM_TABLE");
    int fd = open(path && *path ? path : "/tmp/kernel32-atoms", O_RDWR | O_CREAT, 0666);
    if (fd < 0)
        return NULL;
    flock(fd, LOCK_EX);
    FILE *f = fdopen(fd, "r+");
    unsigned atom, count;
    char line[MAX_NAME + 32];
    used = 0;
    while (f && used < MAX_ATOMS && fgets(line, sizeof line, f))
    {
        int at = 0;
        if (sscanf(line, "%u %u %n", &atom, &count, &at) < 2 || at == 0)
            continue;
        line[strcspn(line, "\n")] = 0;
        table[used].atom = (unsigned short)atom;
        table[used].count = count;
        snprintf(table[used].name, sizeof table[used].name, "%s", line + at);
        used++;
    }
    return f;
}

static void close_table(FILE *f, int changed)
{
    if (changed)
    {
        rewind(f);
        if (ftruncate(fileno(f), 0) == 0)
            for (int i = 0; i < used; i++)
                fprintf(f, "%u %u %s\n", table[i].atom, table[i].count, table[i].name);
        fflush(f);
    }
    flock(fileno(f), LOCK_UN);
    fclose(f);
}

static int find(const char *name)
{
    for (int i = 0; i < used; i++)
        if (strcasecmp(table[i].name, name) == 0)
            return i;
    return -1;
}

unsigned short GlobalFindAtom(const char *name)
{
    FILE *f = open_table();
    if (!f || !name)
        return f ? (close_table(f, 0), 0) : 0;
    int i = find(name);
    unsigned short atom = i < 0 ? 0 : table[i].atom;
    close_table(f, 0);
    return atom;
}

unsigned short GlobalAddAtom(const char *name)
{
    FILE *f = open_table();
    if (!f || !name || !*name || strlen(name) > MAX_NAME || strchr(name, '\n'))
        return f ? (close_table(f, 0), 0) : 0;
    int i = find(name);
    if (i >= 0)
    {
        table[i].count++;
    }
    else
    {
        unsigned short atom = 0xC000;
        for (int j = 0; j < used; j++)
            if (table[j].atom >= atom)
                atom = table[j].atom + 1;
        if (used == MAX_ATOMS || atom == 0)
            return close_table(f, 0), 0;
        i = used++;
        table[i].atom = atom;
        table[i].count = 1;
        snprintf(table[i].name, sizeof table[i].name, "%s", name);
    }
    unsigned short atom = table[i].atom;
    close_table(f, 1);
    return atom;
}

/* Returns 0 on success and the atom itself when it is not in the table, as kernel32 does. */
unsigned short GlobalDeleteAtom(unsigned short atom)
{
    FILE *f = open_table();
    if (!f)
        return atom;
    for (int i = 0; i < used; i++)
    {
        if (table[i].atom != atom)
            continue;
        if (--table[i].count == 0)
            table[i] = table[--used];
        close_table(f, 1);
        return 0;
    }
    close_table(f, 0);
    return atom;
}
