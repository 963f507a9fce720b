/* Stand-in for MSVCR100.dll, the C and C++ runtime that module b imports, built as
 * libMSVCR100.so for Mono. Only the members that module b calls.
 *
 * Module b keeps pointers in 32-bit fields and turns them back into pointers with sign
 * extension, so every block that new, malloc and realloc hand out lies below 2 GiB: one region
 * is mapped low and blocks come out of it, in power-of-two size classes whose freed blocks are
 * reused. Wide strings are 16-bit units, as Windows' wchar_t. Sizes are 32-bit, as module b
 * passes them, so the C library's own declarations are not included here. */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <sys/mman.h>

/* Windows' wchar_t. */
typedef uint16_t wchar16;

#define REGION_SIZE ((size_t)256 << 20)
#define REGION_LIMIT ((uintptr_t)1 << 31)
#define HEADER_SIZE 16
#define CLASS_COUNT 25

static pthread_mutex_t heap_lock = PTHREAD_MUTEX_INITIALIZER;
static unsigned char *region_next;
static unsigned char *region_end;
static void *free_blocks[CLASS_COUNT];

/* Maps the region at the first free address below REGION_LIMIT that the kernel grants. */
static int region_map(void)
{
    for (uintptr_t hint = 0x10000000; hint + REGION_SIZE <= REGION_LIMIT; hint += 0x10000000) {
        void *mapped = mmap((void *)hint, REGION_SIZE, PROT_READ | PROT_WRITE,
                            MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, -1, 0);
        if (mapped == MAP_FAILED)
            continue;
        if ((uintptr_t)mapped + REGION_SIZE <= REGION_LIMIT) {
            region_next = mapped;
            region_end = region_next + REGION_SIZE;
            return 1;
        }
        munmap(mapped, REGION_SIZE);
    }
    return 0;
}

/* Each block starts with a 16-byte header holding its size class; class k spans 16 << k
 * bytes, header included. */
static void *low_alloc(size_t size)
{
    unsigned cls = 0;
    while (cls < CLASS_COUNT && ((size_t)HEADER_SIZE << cls) < size + HEADER_SIZE)
        cls++;
    if (cls == CLASS_COUNT)
        return NULL;

    unsigned char *block = NULL;
    pthread_mutex_lock(&heap_lock);
    if (free_blocks[cls] != NULL) {
        block = free_blocks[cls];
        free_blocks[cls] = *(void **)(block + HEADER_SIZE);
    } else if (region_next != NULL || region_map()) {
        size_t span = (size_t)HEADER_SIZE << cls;
        if ((size_t)(region_end - region_next) >= span) {
            block = region_next;
            region_next += span;
        }
    }
    pthread_mutex_unlock(&heap_lock);
    if (block == NULL)
        return NULL;
    *(uint32_t *)block = cls;
    return block + HEADER_SIZE;
}

static size_t low_usable(void *pointer)
{
    return ((size_t)HEADER_SIZE << *(uint32_t *)((unsigned char *)pointer - HEADER_SIZE)) - HEADER_SIZE;
}

static void low_free(void *pointer)
{
    if (pointer == NULL)
        return;
    unsigned char *block = (unsigned char *)pointer - HEADER_SIZE;
    uint32_t cls = *(uint32_t *)block;
    pthread_mutex_lock(&heap_lock);
    *(void **)pointer = free_blocks[cls];
    free_blocks[cls] = block;
    pthread_mutex_unlock(&heap_lock);
}

/* Byte by byte, so that no call to the process's own memmove is made from here. */
static void *move_bytes(void *dest, const void *src, size_t count)
{
    unsigned char *to = dest;
    const unsigned char *from = src;
    if (to < from) {
        for (size_t i = 0; i < count; i++)
            to[i] = from[i];
    } else if (to > from) {
        for (size_t i = count; i > 0; i--)
            to[i - 1] = from[i - 1];
    }
    return dest;
}

static wchar16 fold_lower(wchar16 unit)
{
    return unit >= 'A' && unit <= 'Z' ? (wchar16)(unit + ('a' - 'A')) : unit;
}

static wchar16 fold_upper(wchar16 unit)
{
    return unit >= 'a' && unit <= 'z' ? (wchar16)(unit - ('a' - 'A')) : unit;
}

void *new(unsigned int size)
{
    return low_alloc(size);
}

void delete(void *pointer)
{
    low_free(pointer);
}

void *malloc(unsigned int size)
{
    return low_alloc(size);
}

void free(void *pointer)
{
    low_free(pointer);
}

/* As the Windows runtime: a null block is a malloc, a size of 0 frees the block. */
void *realloc(void *pointer, unsigned int size)
{
    if (pointer == NULL)
        return low_alloc(size);
    if (size == 0) {
        low_free(pointer);
        return NULL;
    }
    size_t usable = low_usable(pointer);
    if (size <= usable)
        return pointer;
    void *grown = low_alloc(size);
    if (grown == NULL)
        return NULL;
    move_bytes(grown, pointer, usable);
    low_free(pointer);
    return grown;
}

void *memmove(void *dest, const void *src, unsigned int count)
{
    return move_bytes(dest, src, count);
}

/* 0 on success; EINVAL for a null destination or source, ERANGE when the destination is too
 * small. On either of the last two the destination is cleared. */
int wmemcpy_s(wchar16 *dest, unsigned int dest_size, const wchar16 *src, unsigned int count)
{
    if (count == 0)
        return 0;
    if (dest == NULL)
        return EINVAL;
    if (src == NULL || dest_size < count) {
        for (unsigned int i = 0; i < dest_size; i++)
            dest[i] = 0;
        return src == NULL ? EINVAL : ERANGE;
    }
    move_bytes(dest, src, (size_t)count * sizeof(wchar16));
    return 0;
}

/* The "C" locale folds only A to Z. */
int _wcsicmp(const wchar16 *left, const wchar16 *right)
{
    while (*left != 0 && fold_lower(*left) == fold_lower(*right)) {
        left++;
        right++;
    }
    return (int)fold_lower(*left) - (int)fold_lower(*right);
}

wchar16 *_wcslwr(wchar16 *text)
{
    for (wchar16 *cursor = text; *cursor != 0; cursor++)
        *cursor = fold_lower(*cursor);
    return text;
}

wchar16 *_wcsupr(wchar16 *text)
{
    for (wchar16 *cursor = text; *cursor != 0; cursor++)
        *cursor = fold_upper(*cursor);
    return text;
}

/* The last unit, the terminator included, or NULL. */
wchar16 *wcsrchr(const wchar16 *text, wchar16 unit)
{
    const wchar16 *found = NULL;
    do {
        if (*text == unit)
            found = text;
    } while (*text++ != 0);
    return (wchar16 *)found;
}

/* Shuts the runtime down without ending the process: what is buffered is written out. */
void _cexit(void)
{
    fflush(NULL);
}

/* A release build keeps no iterators to orphan. */
void OrphanAll(void *container)
{
    (void)container;
}
