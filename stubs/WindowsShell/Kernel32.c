/* Stand-in for kernel32.dll's LocalFree, with which the coordinator's WindowsServicesInformation frees the block
 * that CommandLineToArgvW (Shell32.c) answers. Mono's own configuration maps every "kernel32.dll" import to the
 * process's global symbols (__Internal), so this is built into libshell32.so, which Mono loads with its symbols
 * global for the CommandLineToArgvW call that comes first. Such blocks come from malloc; it answers NULL, as
 * LocalFree does on success. */
#include <stdlib.h>

void *LocalFree(void *memory)
{
    free(memory);
    return NULL;
}
