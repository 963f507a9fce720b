/* Shared by the native stand-ins: Windows' wchar_t is a 16-bit UTF-16 unit, not Linux's
 * 4-byte one, so wide strings from module b are read as uint16_t. */
#ifndef STUBS_WIDE_H
#define STUBS_WIDE_H

#include <stdint.h>
#include <stdlib.h>

typedef uint16_t wchar16;

/* A malloc'd UTF-8 copy of a UTF-16 string, with backslashes turned into slashes, as Windows
 * takes either in a path. NULL when out of memory. */
static char *wide_to_utf8_path(const wchar16 *text)
{
    size_t length = 0;
    while (text[length] != 0)
        length++;
    char *out = malloc(length * 3 + 1);
    if (out == NULL)
        return NULL;
    char *cursor = out;
    for (size_t i = 0; i < length; i++) {
        uint32_t unit = text[i];
        if (unit >= 0xD800 && unit < 0xDC00 && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000) {
            unit = 0x10000 + ((unit - 0xD800) << 10) + (text[i + 1] - 0xDC00);
            i++;
        }
        if (unit == '\\') {
            *cursor++ = '/';
        } else if (unit < 0x80) {
            *cursor++ = (char)unit;
        } else if (unit < 0x800) {
            *cursor++ = (char)(0xC0 | (unit >> 6));
            *cursor++ = (char)(0x80 | (unit & 0x3F));
        } else if (unit < 0x10000) {
            *cursor++ = (char)(0xE0 | (unit >> 12));
            *cursor++ = (char)(0x80 | ((unit >> 6) & 0x3F));
            *cursor++ = (char)(0x80 | (unit & 0x3F));
        } else {
            *cursor++ = (char)(0xF0 | (unit >> 18));
            *cursor++ = (char)(0x80 | ((unit >> 12) & 0x3F));
            *cursor++ = (char)(0x80 | ((unit >> 6) & 0x3F));
            *cursor++ = (char)(0x80 | (unit & 0x3F));
        }
    }
    *cursor = 0;
    return out;
}

#endif
