/*
 * Stand-in for Windows' resource loading (Kernel32 LoadLibrary/FreeLibrary, User32 LoadString/
 * LoadBitmap, and Gdi32 DeleteObject for the bitmaps LoadBitmap makes). A "resource library" here
 * is a plain text file, one resource a line:
 *     string <id> <text>
 *     bitmap <name> <image file, relative to the resource file's folder>
 * Backslashes in the path are taken as folder separators. LoadBitmap returns a libgdiplus
 * bitmap, which is what Mono's Image.FromHbitmap takes as a bitmap handle.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    uintptr_t version;
    void *debug_callback;
    int suppress_background_thread;
    int suppress_external_codecs;
} gdiplus_startup_input;

extern int GdiplusStartup(uintptr_t *token, const gdiplus_startup_input *input, void *output);
extern int GdipCreateBitmapFromFile(const uint16_t *filename, void **bitmap);
extern int GdipDisposeImage(void *image);

typedef struct {
    char folder[4096];
    char *text;
} library;

void *LoadLibrary(const char *path)
{
    char name[4096];
    snprintf(name, sizeof name, "%s", path);
    for (char *p = name; *p; p++)
        if (*p == '\\')
            *p = '/';
    FILE *file = fopen(name, "rb");
    if (!file)
        return NULL;
    library *lib = calloc(1, sizeof(library));
    fseek(file, 0, SEEK_END);
    long size = ftell(file);
    rewind(file);
    lib->text = calloc(size + 1, 1);
    if (fread(lib->text, 1, size, file) != (size_t)size)
        size = 0;
    fclose(file);
    char *slash = strrchr(name, '/');
    if (slash)
        *slash = 0;
    snprintf(lib->folder, sizeof lib->folder, "%s", slash ? name : ".");
    return lib;
}

void *FreeLibrary(void *handle)
{
    library *lib = handle;
    if (!lib)
        return NULL;
    free(lib->text);
    free(lib);
    return (void *)1;
}

/* The value of the line "<kind> <key> <value>", or NULL. */
static const char *find(library *lib, const char *kind, const char *key, size_t *length)
{
    size_t kind_len = strlen(kind), key_len = strlen(key);
    for (const char *line = lib->text; line && *line; line = strchr(line, '\n') ? strchr(line, '\n') + 1 : NULL) {
        if (strncmp(line, kind, kind_len) == 0 && line[kind_len] == ' '
            && strncmp(line + kind_len + 1, key, key_len) == 0 && line[kind_len + 1 + key_len] == ' ') {
            const char *value = line + kind_len + key_len + 2;
            *length = strcspn(value, "\r\n");
            return value;
        }
    }
    return NULL;
}

/* Copies the string's text and returns its length; 0 when there is no such string. */
intptr_t LoadString(void *handle, int id, char *buffer, int size)
{
    char key[32];
    size_t length;
    snprintf(key, sizeof key, "%d", id);
    const char *text = handle ? find(handle, "string", key, &length) : NULL;
    if (!text || size <= 0)
        return 0;
    if (length > (size_t)size - 1)
        length = size - 1;
    memcpy(buffer, text, length);
    buffer[length] = 0;
    return (intptr_t)length;
}

void *LoadBitmap(void *handle, const char *name)
{
    size_t length;
    library *lib = handle;
    const char *file = lib ? find(lib, "bitmap", name, &length) : NULL;
    if (!file)
        return NULL;
    char path[8192];
    snprintf(path, sizeof path, "%s/%.*s", lib->folder, (int)length, file);
    uint16_t wide[8192];
    size_t i = 0;
    for (; path[i] && i + 1 < sizeof wide / sizeof wide[0]; i++)
        wide[i] = path[i] == '\\' ? '/' : (unsigned char)path[i];
    wide[i] = 0;
    uintptr_t token;
    gdiplus_startup_input input = { 1, NULL, 0, 0 };
    void *bitmap = NULL;
    GdiplusStartup(&token, &input, NULL);
    if (GdipCreateBitmapFromFile(wide, &bitmap) != 0)
        return NULL;
    return bitmap;
}

int DeleteObject(void *bitmap)
{
    return bitmap && GdipDisposeImage(bitmap) == 0;
}
