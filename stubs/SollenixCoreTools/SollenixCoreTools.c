/*
 * Stand-in for the native certificate library SollenixCoreTools (the maker's library, not
 * rebuilt). Instead of the Windows or NSS certificate store it keeps certificates as files
 * under $SOLLENIX_CERT_STORE_DIR (default /tmp/sollenix-cert-store)/<store>/<name>.der.
 * Built into libSollenixCoreTools.so (and the 64-bit name) by tests/run.sh.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

enum { AGCICR_ERROR = -1, AGCICR_NOT_INSTALLED = 0, AGCICR_INSTALLED = 1 };
enum { AGPCR_SUCCESS = 0, AGPCR_SYS_OPEN_STORE = 5, AGPCR_SYS_NO_CERT = 6, AGPCR_SYS_DEL_CERT = 7,
       AGPCR_SYS_ADD_CERT = 8, AGPCR_BAD_DATA = 10 };

typedef struct {
    const char *name;
    struct { const uint8_t *data; uint32_t size; } cert_data;
    const char *system_store_name;
    const char *subject;
    const char *firefox_password;
    const char *nss_certutil_path;
} cyvinix_proxy_cert_props;

typedef void (*logger_callback_t)(void *attachment, int level, const char *message, size_t length);
static logger_callback_t g_logger;
static void *g_logger_attachment;
static int g_log_level = 3;
static void (*g_exception_filter)(void *);

void logger_set_log_level(int level) { g_log_level = level; }
void logger_set_callback(logger_callback_t callback, void *attachment)
{
    g_logger = callback;
    g_logger_attachment = attachment;
}
void cyvinix_set_unhandled_exception_filter(void (*filter)(void *)) { g_exception_filter = filter; }

static void log_message(int level, const char *message)
{
    if (g_logger != NULL && level <= g_log_level) {
        g_logger(g_logger_attachment, level, message, strlen(message));
    }
}

static int store_dir(int store, char *out, size_t size)
{
    const char *root = getenv("SOLLENIX_CERT_STORE_DIR");
    if (root == NULL || *root == '\0') {
        root = "/tmp/sollenix-cert-store";
    }
    if (mkdir(root, 0700) != 0 && errno != EEXIST) {
        return -1;
    }
    snprintf(out, size, "%s/%s", root, store == 0 ? "SYSTEM" : "FIREFOX");
    return (mkdir(out, 0700) != 0 && errno != EEXIST) ? -1 : 0;
}

static int cert_path(const cyvinix_proxy_cert_props *props, int store, char *out, size_t size)
{
    char dir[4096];
    if (props == NULL || props->name == NULL || *props->name == '\0' || strchr(props->name, '/') != NULL
        || store_dir(store, dir, sizeof dir) != 0) {
        return -1;
    }
    snprintf(out, size, "%s/%s.der", dir, props->name);
    return 0;
}

int32_t cyvinix_proxy_cert_install(const cyvinix_proxy_cert_props *props, int store)
{
    char path[4200];
    if (props == NULL || props->cert_data.data == NULL || props->cert_data.size == 0) {
        return AGPCR_BAD_DATA;
    }
    if (cert_path(props, store, path, sizeof path) != 0) {
        return AGPCR_SYS_OPEN_STORE;
    }
    FILE *file = fopen(path, "wb");
    if (file == NULL) {
        return AGPCR_SYS_ADD_CERT;
    }
    size_t written = fwrite(props->cert_data.data, 1, props->cert_data.size, file);
    fclose(file);
    log_message(3, "certificate installed (stand-in store)");
    return written == props->cert_data.size ? AGPCR_SUCCESS : AGPCR_SYS_ADD_CERT;
}

uint32_t cyvinix_proxy_cert_remove(const cyvinix_proxy_cert_props *props, int store)
{
    char path[4200];
    if (cert_path(props, store, path, sizeof path) != 0) {
        return AGPCR_SYS_OPEN_STORE;
    }
    if (remove(path) != 0) {
        return errno == ENOENT ? AGPCR_SYS_NO_CERT : AGPCR_SYS_DEL_CERT;
    }
    return AGPCR_SUCCESS;
}

/* Installed means: a certificate of that name holds exactly these bytes. */
int32_t cyvinix_proxy_cert_is_installed(const cyvinix_proxy_cert_props *props, int store, int32_t *error)
{
    char path[4200];
    if (props == NULL || props->cert_data.data == NULL || cert_path(props, store, path, sizeof path) != 0) {
        if (error != NULL) {
            *error = props == NULL || props->cert_data.data == NULL ? AGPCR_BAD_DATA : AGPCR_SYS_OPEN_STORE;
        }
        return AGCICR_ERROR;
    }
    FILE *file = fopen(path, "rb");
    if (file == NULL) {
        return AGCICR_NOT_INSTALLED;
    }
    uint8_t *buffer = malloc(props->cert_data.size + 1);
    size_t read = buffer == NULL ? 0 : fread(buffer, 1, props->cert_data.size + 1, file);
    fclose(file);
    int same = buffer != NULL && read == props->cert_data.size
               && memcmp(buffer, props->cert_data.data, read) == 0;
    free(buffer);
    return same ? AGCICR_INSTALLED : AGCICR_NOT_INSTALLED;
}
