/*
 * Stand-in for the native filtering core SollenixCore (the maker's engine, not rebuilt).
 * It keeps the state the managed bindings set (init, developer flags, logger, exception
 * filter) and answers the calls they make; it filters nothing.
 * Built into libSollenixCore.so by tests/run.sh.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef void (*logger_callback_t)(void *attachment, int level, const char *message, size_t length);

static logger_callback_t g_logger;
static void *g_logger_attachment;
static int g_log_level = 3;
static void (*g_exception_filter)(void *);
static uint32_t g_developer_flags;
static int g_initialized;

typedef struct {
    const char *core, *content_script, *extended_css, *stealth_script, *userscript_wrapper,
        *scriptlets_library, *ad_blocked_page;
} ag_core_versions;

static const char STAND_IN_VERSION[] = "0.0.0-stand-in";
static ag_core_versions g_versions = {STAND_IN_VERSION, STAND_IN_VERSION, STAND_IN_VERSION, STAND_IN_VERSION,
                                      STAND_IN_VERSION, STAND_IN_VERSION, STAND_IN_VERSION};

static void log_message(int level, const char *message)
{
    if (g_logger != NULL && level <= g_log_level) {
        g_logger(g_logger_attachment, level, message, strlen(message));
    }
}

void logger_set_log_level(int level) { g_log_level = level; }

void logger_set_callback(logger_callback_t callback, void *attachment)
{
    g_logger = callback;
    g_logger_attachment = attachment;
}

void cyvinix_set_unhandled_exception_filter(void (*filter)(void *)) { g_exception_filter = filter; }

/* config: AGCoreConfig*; its first field is the corelibs directory. */
int32_t cyvinix_corelibs_init(const void *config)
{
    if (config == NULL || *(const char *const *)config == NULL) {
        log_message(1, "corelibs init: no configuration");
        return 1;
    }
    g_initialized = 1;
    log_message(3, "corelibs initialized (stand-in)");
    return 0;
}

void cyvinix_corelibs_deinit(void)
{
    g_initialized = 0;
    log_message(3, "corelibs deinitialized (stand-in)");
}

const ag_core_versions *cyvinix_corelibs_versions(void) { return &g_versions; }

/* The settings buffer comes zero-filled; the stand-in has no defaults of its own to add. */
void agc_get_default_filtering_settings(void *settings) { (void)settings; }

void agc_set_developer_mode_flags(uint32_t flags) { g_developer_flags = flags; }
uint32_t agc_get_developer_mode_flags(void) { return g_developer_flags; }
uint64_t agc_huge_callbacks_threshold_ns(void) { return 0; }
const char *agc_get_hardcoded_root_cert_alias(int cert) { (void)cert; return NULL; }
void agc_free(void *ptr) { free(ptr); }
