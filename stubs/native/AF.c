/* Stand-in for AF.dll, the cloud storage client that module b imports, built as libAF.so for
 * Mono. The cloud is the local folder named by the environment variable CLOUD_ROOT, the folder
 * that the SkyDrive stand-in (stubs/RaldeVik) answers from too. A sign-in service, so only a
 * plain replacement: a user can log in when the folder holds a folder of that name, and the
 * password is not checked. A file id is the file's path under the folder; the file is opened
 * on first use and forgotten when closed. Only the members that module b calls. */
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include "wide.h"

#define AF_OK 0
#define AF_ERROR -1

struct open_file {
    char *id;
    int fd;
    struct open_file *next;
};

static pthread_mutex_t client_lock = PTHREAD_MUTEX_INITIALIZER;
static int logged_in;
static struct open_file *open_files;

/* CLOUD_ROOT/relative, malloc'd; NULL when CLOUD_ROOT is not set. */
static char *cloud_path(const char *relative)
{
    const char *root = getenv("CLOUD_ROOT");
    if (root == NULL || root[0] == 0)
        return NULL;
    size_t length = strlen(root) + strlen(relative) + 2;
    char *path = malloc(length);
    if (path != NULL) {
        strcpy(path, root);
        strcat(path, "/");
        strcat(path, relative);
    }
    return path;
}

/* The open file for id, opened on first use; NULL when not logged in or it can't be opened.
 * Called with client_lock held. */
static struct open_file *find_file(const wchar16 *file_id, int open_missing)
{
    if (!logged_in)
        return NULL;
    char *id = wide_to_utf8_path(file_id);
    if (id == NULL)
        return NULL;
    for (struct open_file *file = open_files; file != NULL; file = file->next) {
        if (strcmp(file->id, id) == 0) {
            free(id);
            return file;
        }
    }
    char *path = open_missing ? cloud_path(id) : NULL;
    int fd = path != NULL ? open(path, O_RDONLY | O_CLOEXEC) : -1;
    free(path);
    struct open_file *file = fd >= 0 ? malloc(sizeof(struct open_file)) : NULL;
    if (file == NULL) {
        if (fd >= 0)
            close(fd);
        free(id);
        return NULL;
    }
    file->id = id;
    file->fd = fd;
    file->next = open_files;
    open_files = file;
    return file;
}

int AF_Login(const wchar16 *username, const wchar16 *password)
{
    (void)password;
    char *name = wide_to_utf8_path(username);
    char *path = name != NULL && name[0] != 0 ? cloud_path(name) : NULL;
    struct stat info;
    int found = path != NULL && stat(path, &info) == 0 && S_ISDIR(info.st_mode);
    free(path);
    free(name);
    pthread_mutex_lock(&client_lock);
    logged_in = found;
    pthread_mutex_unlock(&client_lock);
    return found ? AF_OK : AF_ERROR;
}

/* The bytes read, 0 at the end of the file, -1 on failure. */
int AF_ReadFile(const wchar16 *file_id, unsigned char *buffer, int count)
{
    pthread_mutex_lock(&client_lock);
    struct open_file *file = find_file(file_id, 1);
    int result = file != NULL && count >= 0 ? (int)read(file->fd, buffer, (size_t)count) : AF_ERROR;
    pthread_mutex_unlock(&client_lock);
    return result < 0 ? AF_ERROR : result;
}

/* Moves to distance bytes from the start; the new position, or -1. */
int64_t AF_SetFilePointer(const wchar16 *file_id, int64_t distance)
{
    pthread_mutex_lock(&client_lock);
    struct open_file *file = find_file(file_id, 1);
    int64_t result = file != NULL ? (int64_t)lseek(file->fd, (off_t)distance, SEEK_SET) : AF_ERROR;
    pthread_mutex_unlock(&client_lock);
    return result;
}

int64_t AF_GetFilePointer(const wchar16 *file_id)
{
    pthread_mutex_lock(&client_lock);
    struct open_file *file = find_file(file_id, 1);
    int64_t result = file != NULL ? (int64_t)lseek(file->fd, 0, SEEK_CUR) : AF_ERROR;
    pthread_mutex_unlock(&client_lock);
    return result;
}

/* 0 when the file was open, -1 otherwise. */
int AF_CloseFile(const wchar16 *file_id)
{
    pthread_mutex_lock(&client_lock);
    struct open_file *file = find_file(file_id, 0);
    int result = AF_ERROR;
    if (file != NULL) {
        struct open_file **link = &open_files;
        while (*link != file)
            link = &(*link)->next;
        *link = file->next;
        close(file->fd);
        free(file->id);
        free(file);
        result = AF_OK;
    }
    pthread_mutex_unlock(&client_lock);
    return result;
}
