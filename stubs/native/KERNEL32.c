/* Stand-in for KERNEL32.dll, the part of the Windows API that module b calls, built as
 * libKERNEL32.so for Mono: files opened by UTF-16 path, and reversible pointer encoding.
 * Only the members that module b calls. */
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <sys/file.h>
#include <unistd.h>
#include "wide.h"

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1u
#define CREATE_ALWAYS 2u
#define OPEN_EXISTING 3u
#define OPEN_ALWAYS 4u
#define TRUNCATE_EXISTING 5u
#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)

/* The handle is the file descriptor; -1 on failure. A share mode of 0 takes the file
 * exclusively, any other mode takes it shared, so an exclusive open and any other open
 * refuse each other. */
void *CreateFileW(const wchar16 *path, uint32_t access, uint32_t share, void *security,
                  uint32_t creation, uint32_t flags, void *template_file)
{
    (void)security;
    (void)flags;
    (void)template_file;
    int mode;
    if ((access & GENERIC_READ) && (access & GENERIC_WRITE))
        mode = O_RDWR;
    else if (access & GENERIC_WRITE)
        mode = O_WRONLY;
    else
        mode = O_RDONLY;
    switch (creation) {
    case CREATE_NEW: mode |= O_CREAT | O_EXCL; break;
    case CREATE_ALWAYS: mode |= O_CREAT | O_TRUNC; break;
    case OPEN_EXISTING: break;
    case OPEN_ALWAYS: mode |= O_CREAT; break;
    case TRUNCATE_EXISTING: mode |= O_TRUNC; break;
    default: return INVALID_HANDLE_VALUE;
    }

    char *name = wide_to_utf8_path(path);
    if (name == NULL)
        return INVALID_HANDLE_VALUE;
    int fd = open(name, mode | O_CLOEXEC, 0666);
    free(name);
    if (fd < 0)
        return INVALID_HANDLE_VALUE;
    if (flock(fd, (share == 0 ? LOCK_EX : LOCK_SH) | LOCK_NB) != 0) {
        close(fd);
        return INVALID_HANDLE_VALUE;
    }
    return (void *)(intptr_t)fd;
}

int CloseHandle(void *handle)
{
    return close((int)(intptr_t)handle) == 0;
}

/* Module b keeps encoded pointers in 32-bit fields, so a pointer is encoded as its place in a
 * table, mixed with a per-process cookie, and the value stays below 2^31. */
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;
static void **table;
static uint32_t table_count;
static uint32_t table_size;
static uint32_t cookie;

void *EncodePointer(void *pointer)
{
    pthread_mutex_lock(&table_lock);
    if (cookie == 0)
        cookie = (((uint32_t)getpid() * 2654435761u) & 0x3FFF0000u) | 0x10000u;
    uint32_t index = 0;
    while (index < table_count && table[index] != pointer)
        index++;
    if (index == table_count) {
        if (table_count == table_size) {
            uint32_t size = table_size == 0 ? 64 : table_size * 2;
            void **grown = realloc(table, size * sizeof(void *));
            if (grown == NULL) {
                pthread_mutex_unlock(&table_lock);
                return NULL;
            }
            table = grown;
            table_size = size;
        }
        table[table_count++] = pointer;
    }
    pthread_mutex_unlock(&table_lock);
    return (void *)(uintptr_t)((index + 1) ^ cookie);
}

/* Only the low 32 bits count, as module b sign-extends the field it reads. A value that
 * EncodePointer never gave decodes to NULL. */
void *DecodePointer(void *encoded)
{
    uint32_t index = ((uint32_t)(uintptr_t)encoded ^ cookie) - 1;
    void *pointer = NULL;
    pthread_mutex_lock(&table_lock);
    if (cookie != 0 && index < table_count)
        pointer = table[index];
    pthread_mutex_unlock(&table_lock);
    return pointer;
}
