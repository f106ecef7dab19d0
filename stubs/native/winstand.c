/*
 * Stand-in for the Windows libraries the plug-in calls (shell32, and later user32, advapi32 and
 * winspool), for Linux only: the plug-in's .dll.config maps those DLL names here under Mono.
 * Strings arrive as UTF-8 (Mono's marshalling of ANSI strings).
 */
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

/* shell32 FindExecutable: this machine has no file associations, so it answers as Windows does for
 * a file without one: SE_ERR_FNF (2) when the file is missing, else SE_ERR_NOASSOC (31), and an
 * empty result. */
intptr_t FindExecutable(const char *file, const char *directory, char *result)
{
    char path[PATH_MAX];
    if (result) result[0] = '\0';
    if (file == NULL) return 2;
    if (file[0] != '/' && directory != NULL && directory[0] != '\0')
        snprintf(path, sizeof path, "%s/%s", directory, file);
    else
        snprintf(path, sizeof path, "%s", file);
    return access(path, F_OK) == 0 ? 31 : 2;
}
