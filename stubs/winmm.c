/*
 * Stand-in for Windows' winmm.dll (the sound API), built as libwinmm.so beside Shapes.exe,
 * where Mono finds it for [DllImport("winmm.dll")]. It plays nothing: PlaySound writes one
 * line naming the sound to stderr and, as the real call does for a file sound, returns 1 when
 * the file exists and 0 when it does not. The module and flags arguments are not used.
 */
#include <stdio.h>
#include <unistd.h>

int PlaySound(const char *name, void *module, unsigned int flags)
{
    (void)module;
    (void)flags;
    fprintf(stderr, "PlaySound: %s\n", name ? name : "(none)");
    return name != NULL && access(name, F_OK) == 0;
}
