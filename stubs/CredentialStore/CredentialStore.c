/* Stand-in for the Windows credential store (Advapi32.dll's CredReadW, CredWriteW and CredFree), which the
 * coordinator's ManagedCredentialsCryptoApi calls through P/Invoke; built as libAdvapi32.so, which Mono loads
 * for "Advapi32.dll". A credential is kept per target name, as a file of that name holding the credential
 * blob, in the folder named by CREDENTIAL_STORE_DIR (default ~/.credential-store). A target never written
 * reads as not found (ERROR_NOT_FOUND). Target names are ASCII, without '/' and not starting with '.'. */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define ERROR_NOT_FOUND 1168
#define ERROR_INVALID_PARAMETER 87

/* CREDENTIALW as ManagedCredentialsCryptoApi.NativeCredential marshals it. */
typedef struct
{
    uint32_t Flags;
    uint32_t Type;
    uint16_t *TargetName;
    uint16_t *Comment;
    uint32_t LastWrittenLow;
    uint32_t LastWrittenHigh;
    uint32_t CredentialBlobSize;
    uint8_t *CredentialBlob;
    uint32_t Persist;
    uint32_t AttributeCount;
    void *Attributes;
    uint16_t *TargetAlias;
    uint16_t *UserName;
} CREDENTIALW;

/* The target's file, its folder created when asked; the name's length, or 0 for a name the store cannot keep. */
static size_t TargetPath(const uint16_t *target, char *path, size_t size, int create)
{
    const char *folder = getenv("CREDENTIAL_STORE_DIR");
    size_t used;
    size_t i;

    if (folder != NULL && folder[0] != 0)
    {
        used = (size_t)snprintf(path, size, "%s", folder);
    }
    else
    {
        used = (size_t)snprintf(path, size, "%s/.credential-store", getenv("HOME") != NULL ? getenv("HOME") : ".");
    }
    if (used + 1 >= size)
    {
        return 0;
    }
    if (create)
    {
        mkdir(path, 0700);
    }
    path[used++] = '/';
    for (i = 0; target != NULL && target[i] != 0; i++)
    {
        if (target[i] >= 0x80 || target[i] == '/' || (i == 0 && target[i] == '.') || used + 1 >= size)
        {
            return 0;
        }
        path[used++] = (char)target[i];
    }
    path[used] = 0;
    return i;
}

int CredWriteW(const CREDENTIALW *credential, uint32_t flags)
{
    char path[4096];
    FILE *file;
    size_t written;

    (void)flags;
    if (credential == NULL || TargetPath(credential->TargetName, path, sizeof(path), 1) == 0)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    file = fopen(path, "wb");
    if (file == NULL)
    {
        return 0;
    }
    written = fwrite(credential->CredentialBlob, 1, credential->CredentialBlobSize, file);
    return fclose(file) == 0 && written == credential->CredentialBlobSize;
}

int CredReadW(const uint16_t *target, uint32_t type, int reservedFlag, CREDENTIALW **credential)
{
    char path[4096];
    size_t length = TargetPath(target, path, sizeof(path), 0);
    FILE *file;
    long size;
    CREDENTIALW *result;

    (void)reservedFlag;
    *credential = NULL;
    if (length == 0)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    file = fopen(path, "rb");
    if (file == NULL)
    {
        errno = ERROR_NOT_FOUND;
        return 0;
    }
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    rewind(file);
    /* One buffer, which CredFree frees: the structure, the target name, the blob. */
    result = size < 0 ? NULL : calloc(1, sizeof(CREDENTIALW) + (length + 1) * sizeof(uint16_t) + (size_t)size);
    if (result == NULL)
    {
        fclose(file);
        return 0;
    }
    result->Type = type;
    result->TargetName = (uint16_t *)(result + 1);
    memcpy(result->TargetName, target, (length + 1) * sizeof(uint16_t));
    result->CredentialBlobSize = (uint32_t)size;
    result->CredentialBlob = size > 0 ? (uint8_t *)(result->TargetName + length + 1) : NULL;
    if (size > 0 && fread(result->CredentialBlob, 1, (size_t)size, file) != (size_t)size)
    {
        fclose(file);
        free(result);
        return 0;
    }
    fclose(file);
    *credential = result;
    return 1;
}

int CredFree(void *buffer)
{
    free(buffer);
    return 1;
}
