/*
 * Stand-in for the native filtering core SollenixCore (the maker's engine, not rebuilt).
 * It keeps the state the managed bindings set (init, developer flags, logger, exception
 * filter) and answers the calls they make; it filters nothing.
 * Built into libSollenixCore.so by tests/run.sh.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>
#include <errno.h>
#include <netdb.h>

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

static void gm_clear(void);

void cyvinix_corelibs_deinit(void)
{
    gm_clear();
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

/* ---- Userscripts GM storage: (userscript, property) -> value, kept while the core is initialized. */

typedef struct { const uint8_t *data; uint32_t size; } ag_buffer;
typedef struct { char *userscript, *name, *value; } gm_entry;
enum { AGBGM_OK = 0, AGBGM_NO_KEY_IN_DB = 1, AGBGM_ERROR = 2 };

static gm_entry *g_gm;
static size_t g_gm_count;

static char *copy_string(const char *text, size_t length)
{
    char *copy = malloc(length + 1);
    memcpy(copy, text, length);
    copy[length] = '\0';
    return copy;
}

static void gm_remove_at(size_t i)
{
    free(g_gm[i].userscript);
    free(g_gm[i].name);
    free(g_gm[i].value);
    g_gm[i] = g_gm[--g_gm_count];
}

static void gm_clear(void)
{
    while (g_gm_count > 0) {
        gm_remove_at(g_gm_count - 1);
    }
}

static gm_entry *gm_find(const char *userscript, const char *name)
{
    for (size_t i = 0; i < g_gm_count; i++) {
        if (strcmp(g_gm[i].userscript, userscript) == 0 && strcmp(g_gm[i].name, name) == 0) {
            return &g_gm[i];
        }
    }
    return NULL;
}

int agc_userscript_get_property(const char *userscript, const char *name, ag_buffer *out)
{
    if (!g_initialized || userscript == NULL || name == NULL || out == NULL) {
        return AGBGM_ERROR;
    }
    gm_entry *entry = gm_find(userscript, name);
    if (entry == NULL) {
        return AGBGM_NO_KEY_IN_DB;
    }
    out->size = (uint32_t)strlen(entry->value);
    out->data = (const uint8_t *)copy_string(entry->value, out->size);
    return AGBGM_OK;
}

int agc_userscript_set_property(const char *userscript, const char *name, const ag_buffer *value)
{
    if (!g_initialized || userscript == NULL || name == NULL || value == NULL) {
        return AGBGM_ERROR;
    }
    gm_entry *entry = gm_find(userscript, name);
    if (entry == NULL) {
        g_gm = realloc(g_gm, (g_gm_count + 1) * sizeof *g_gm);
        entry = &g_gm[g_gm_count++];
        entry->userscript = copy_string(userscript, strlen(userscript));
        entry->name = copy_string(name, strlen(name));
    } else {
        free(entry->value);
    }
    entry->value = copy_string(value->data == NULL ? "" : (const char *)value->data, value->data == NULL ? 0 : value->size);
    return AGBGM_OK;
}

int agc_userscript_delete_property(const char *userscript, const char *name)
{
    if (!g_initialized || userscript == NULL || name == NULL) {
        return AGBGM_ERROR;
    }
    gm_entry *entry = gm_find(userscript, name);
    if (entry != NULL) {
        gm_remove_at((size_t)(entry - g_gm));
    }
    return AGBGM_OK;
}

int agc_userscript_delete_all_values(const char *userscript)
{
    if (!g_initialized || userscript == NULL) {
        return AGBGM_ERROR;
    }
    for (size_t i = g_gm_count; i > 0; i--) {
        if (strcmp(g_gm[i - 1].userscript, userscript) == 0) {
            gm_remove_at(i - 1);
        }
    }
    return AGBGM_OK;
}

/* The names handle is an array of pointers to the distinct userscript names. */
int agc_userscript_get_names(ag_buffer *out)
{
    if (!g_initialized || out == NULL) {
        return AGBGM_ERROR;
    }
    const char **names = malloc((g_gm_count + 1) * sizeof *names);
    uint32_t count = 0;
    for (size_t i = 0; i < g_gm_count; i++) {
        uint32_t j = 0;
        while (j < count && strcmp(names[j], g_gm[i].userscript) != 0) {
            j++;
        }
        if (j == count) {
            names[count++] = g_gm[i].userscript;
        }
    }
    out->data = (const uint8_t *)names;
    out->size = count;
    return AGBGM_OK;
}

void agc_userscript_get_name(const ag_buffer *names, uint32_t index, ag_buffer *out)
{
    if (names != NULL && out != NULL && index < names->size) {
        const char *name = ((const char *const *)names->data)[index];
        out->data = (const uint8_t *)name;
        out->size = (uint32_t)strlen(name);
    }
}

void agc_userscript_deinit_names(ag_buffer *names)
{
    if (names != NULL) {
        free((void *)names->data);
        names->data = NULL;
        names->size = 0;
    }
}

/* The values handle is an array of pointers to the userscript's entries. */
int agc_userscript_get_values(const char *userscript, ag_buffer *out)
{
    if (!g_initialized || userscript == NULL || out == NULL) {
        return AGBGM_ERROR;
    }
    const gm_entry **values = malloc((g_gm_count + 1) * sizeof *values);
    uint32_t count = 0;
    for (size_t i = 0; i < g_gm_count; i++) {
        if (strcmp(g_gm[i].userscript, userscript) == 0) {
            values[count++] = &g_gm[i];
        }
    }
    out->data = (const uint8_t *)values;
    out->size = count;
    return AGBGM_OK;
}

void agc_userscript_get_nth_value(const ag_buffer *values, uint32_t index, ag_buffer *name, ag_buffer *value)
{
    if (values != NULL && index < values->size) {
        const gm_entry *entry = ((const gm_entry *const *)values->data)[index];
        if (name != NULL) {
            name->data = (const uint8_t *)entry->name;
            name->size = (uint32_t)strlen(entry->name);
        }
        if (value != NULL) {
            value->data = (const uint8_t *)entry->value;
            value->size = (uint32_t)strlen(entry->value);
        }
    }
}

void agc_userscript_deinit_values(ag_buffer *values) { agc_userscript_deinit_names(values); }

void agc_free_buffer(ag_buffer *buffer)
{
    if (buffer != NULL) {
        free((void *)buffer->data);
        buffer->data = NULL;
        buffer->size = 0;
    }
}

/* ---- Fake DNS: the stand-in binds the UDP port on the loopback address and answers nothing. */

enum { ACFD_OK = 0, ACFD_ERROR = 1 };
typedef struct { int socket; uint32_t port; } fake_dns;

int agcfd_create(uint32_t port, fake_dns **out)
{
    *out = NULL;
    struct sockaddr_in address = {0};
    address.sin_family = AF_INET;
    address.sin_port = htons((uint16_t)port);
    address.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    int s = socket(AF_INET, SOCK_DGRAM, 0);
    socklen_t length = sizeof address;
    if (s < 0 || bind(s, (struct sockaddr *)&address, sizeof address) != 0
        || getsockname(s, (struct sockaddr *)&address, &length) != 0) {
        if (s >= 0) {
            close(s);
        }
        return ACFD_ERROR;
    }
    *out = malloc(sizeof **out);
    (*out)->socket = s;
    (*out)->port = ntohs(address.sin_port);
    return ACFD_OK;
}

uint32_t agcfd_get_listen_port(const fake_dns *dns) { return dns == NULL ? 0 : dns->port; }

void agcfd_free(fake_dns *dns)
{
    if (dns != NULL) {
        close(dns->socket);
        free(dns);
    }
}

/* Proxy server (cyvinix_proxy_*): a TCP listener on the configured address and port (0 = a free port);
 * it accepts nothing and filters nothing. Start results follow AGProxyServerStartStatus. */
typedef struct {
    const char *listen_address;
    int32_t listen_port, num_threads, local_api_server_port, manual_proxy_port, local_dns_proxy_tcp_port;
    uint8_t filter_dns_transparently;
} cyvinix_proxy_settings;

typedef struct { struct sockaddr_in address; int fd; } cyvinix_proxy;

enum { AG_PSS_OK, AG_PSS_ERROR, AG_PSS_PORT_ALREADY_IN_USE, AG_PSS_LISTEN_ACCESS_DENIED };

cyvinix_proxy *cyvinix_proxy_create(const cyvinix_proxy_settings *settings, const void *callbacks)
{
    (void)callbacks;
    if (settings == NULL || settings->listen_port < 0 || settings->listen_port > 65535) {
        return NULL;
    }
    cyvinix_proxy *proxy = calloc(1, sizeof(cyvinix_proxy));
    proxy->fd = -1;
    proxy->address.sin_family = AF_INET;
    proxy->address.sin_port = htons((uint16_t)settings->listen_port);
    const char *address = settings->listen_address != NULL && *settings->listen_address ? settings->listen_address : "127.0.0.1";
    if (inet_pton(AF_INET, address, &proxy->address.sin_addr) != 1) {
        free(proxy);
        return NULL;
    }
    return proxy;
}

int cyvinix_proxy_start(cyvinix_proxy *proxy)
{
    if (proxy == NULL) {
        return AG_PSS_ERROR;
    }
    proxy->fd = socket(AF_INET, SOCK_STREAM, 0);
    if (proxy->fd < 0) {
        return AG_PSS_ERROR;
    }
    if (bind(proxy->fd, (struct sockaddr *)&proxy->address, sizeof(proxy->address)) != 0 || listen(proxy->fd, 16) != 0) {
        int result = errno == EADDRINUSE ? AG_PSS_PORT_ALREADY_IN_USE : errno == EACCES ? AG_PSS_LISTEN_ACCESS_DENIED : AG_PSS_ERROR;
        close(proxy->fd);
        proxy->fd = -1;
        return result;
    }
    log_message(3, "proxy started (stand-in)");
    return AG_PSS_OK;
}

/* values: AGProxyServerProperties (the port the proxy listens on). */
void cyvinix_proxy_properties(cyvinix_proxy *proxy, uint16_t *values)
{
    struct sockaddr_in bound;
    socklen_t length = sizeof(bound);
    if (proxy == NULL || values == NULL || proxy->fd < 0 || getsockname(proxy->fd, (struct sockaddr *)&bound, &length) != 0) {
        return;
    }
    *values = ntohs(bound.sin_port);
}

int32_t cyvinix_proxy_prepare_for_reconfig(cyvinix_proxy *proxy) { return proxy == NULL ? 1 : 0; }

void cyvinix_proxy_close(cyvinix_proxy *proxy)
{
    if (proxy == NULL) {
        return;
    }
    if (proxy->fd >= 0) {
        close(proxy->fd);
    }
    free(proxy);
}

/* System DNS change notices: counted, nothing is cached here to flush. */
static int g_dns_changed_notices;
void agc_notify_sys_dns_changed(void) { g_dns_changed_notices++; }
void agpu_notify_sys_dns_changed(void) { g_dns_changed_notices++; }

/* Resolves through the system resolver into 128-byte sockaddr records with the Windows family numbers
 * (2, 23) that the managed converter reads; 0 on success. */
int32_t agpu_resolve_host(const char *host, ag_buffer *out)
{
    struct addrinfo hints = {0}, *list = NULL, *item;
    if (host == NULL || out == NULL) {
        return 1;
    }
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, NULL, &hints, &list) != 0) {
        return 1;
    }
    uint32_t count = 0;
    for (item = list; item != NULL; item = item->ai_next) {
        count++;
    }
    uint8_t *records = calloc(count == 0 ? 1 : count, 128);
    count = 0;
    for (item = list; item != NULL; item = item->ai_next) {
        uint8_t *record = records + count * 128;
        if (item->ai_family == AF_INET) {
            *(int16_t *)record = 2;
            memcpy(record + 4, &((struct sockaddr_in *)item->ai_addr)->sin_addr, 4);
        } else if (item->ai_family == AF_INET6) {
            *(int16_t *)record = 23;
            memcpy(record + 8, &((struct sockaddr_in6 *)item->ai_addr)->sin6_addr, 16);
        } else {
            continue;
        }
        count++;
    }
    freeaddrinfo(list);
    out->data = records;
    out->size = count;
    return 0;
}

void agpu_free_ips(ag_buffer *ips)
{
    if (ips != NULL) {
        free((void *)ips->data);
        ips->data = NULL;
        ips->size = 0;
    }
}

/* A DNS response for a proxy session: the stand-in proxy carries no sessions, so it is dropped. */
void cyvinix_proxy_handle_dns_message(cyvinix_proxy *proxy, uint64_t id, uint16_t request_id, ag_buffer reply)
{
    (void)proxy; (void)id; (void)request_id; (void)reply;
    log_message(4, "dns message for a session the stand-in proxy does not have");
}

/* Filtering log: rule templates for a processed request. The stand-in offers one plain template per
 * request, the host rule that undoes (blocked request) or makes (any other) the request's outcome;
 * a template generates its own text. Cookie and HTML element events get no templates. */
typedef struct {
    uint64_t session_id, request_id;
    const char *app_path;
    uint64_t process_id;
    int32_t protocol, main_request_status, request_status, modified_content_reason, modified_meta_reason,
        request_blocked_reason, request_failed_reason, filter_action;
    uint8_t third_party;
    int32_t resource_type;
    const char *request_url, *host;
} ag_request_processed_event;

typedef struct { char *text; } ag_rule_template;

typedef struct {
    ag_rule_template **templates;
    uint32_t num_templates, allowed_options, required_options, suggested_options;
    int32_t code;
} ag_filtering_log_action;

enum { AG_FLA_NONE, AG_FLA_BLOCK, AG_FLA_UNBLOCK };
#define AG_REQ_ST_BLOCKED (1 << 1)

static ag_filtering_log_action *action_with_template(char *text, int32_t code)
{
    ag_filtering_log_action *action = calloc(1, sizeof(*action));
    action->code = code;
    if (text != NULL) {
        action->templates = calloc(1, sizeof(ag_rule_template *));
        action->templates[0] = calloc(1, sizeof(ag_rule_template));
        action->templates[0]->text = text;
        action->num_templates = 1;
    }
    return action;
}

ag_filtering_log_action *agc_get_filtering_log_action(const ag_request_processed_event *event)
{
    if (event == NULL || event->host == NULL) {
        return NULL;
    }
    int blocked = (event->request_status & AG_REQ_ST_BLOCKED) != 0;
    size_t length = strlen(event->host) + 6;
    char *text = malloc(length);
    snprintf(text, length, "%s||%s^", blocked ? "@@" : "", event->host);
    return action_with_template(text, blocked ? AG_FLA_UNBLOCK : AG_FLA_BLOCK);
}

ag_filtering_log_action *agc_get_filtering_log_action_for_rule(const ag_request_processed_event *event, const char *rule)
{
    (void)event;
    if (rule == NULL) {
        return action_with_template(NULL, AG_FLA_NONE);
    }
    return action_with_template(strdup(rule), strncmp(rule, "@@", 2) == 0 ? AG_FLA_UNBLOCK : AG_FLA_BLOCK);
}

ag_filtering_log_action *agc_get_filtering_log_action_for_modified_cookie(const void *event, const void *cookie)
{
    (void)event; (void)cookie;
    return action_with_template(NULL, AG_FLA_NONE);
}

ag_filtering_log_action *agc_get_filtering_log_action_on_html_element_removed(const void *event, const void *html)
{
    (void)event; (void)html;
    return action_with_template(NULL, AG_FLA_NONE);
}

void agc_free_rule_template(ag_rule_template *rule_template)
{
    if (rule_template != NULL) {
        free(rule_template->text);
        free(rule_template);
    }
}

void agc_free_filtering_log_action(ag_filtering_log_action *action)
{
    if (action == NULL) {
        return;
    }
    for (uint32_t i = 0; i < action->num_templates; i++) {
        agc_free_rule_template(action->templates[i]);
    }
    free(action->templates);
    free(action);
}

ag_rule_template *agc_copy_rule_template(const ag_rule_template *rule_template)
{
    if (rule_template == NULL) {
        return NULL;
    }
    ag_rule_template *copy = calloc(1, sizeof(*copy));
    copy->text = strdup(rule_template->text);
    return copy;
}

char *agc_rule_template_to_string(const ag_rule_template *rule_template)
{
    return rule_template == NULL ? NULL : strdup(rule_template->text);
}

/* Options: AGRuleGenerationOptions declares none, so the rule is the template's text. */
char *agc_generate_rule_with_options(const ag_rule_template *rule_template, const void *event, uint32_t options)
{
    (void)event; (void)options;
    return agc_rule_template_to_string(rule_template);
}

void agc_free_string(char *str) { free(str); }

/* ---- Userscript parser (USCR_*): reads the "// ==UserScript==" block into the meta JSON the managed
 * UserscriptMeta reads; with USCR_FDLRES the @require/@resource bodies come through the download callback. */

enum { USCR_EOK = 0, USCR_EMETA, USCR_EPARAM, USCR_EREQ, USCR_ERESOURSE };
typedef int (*cbd_http_download_t)(void *arg, const char *url, void *result);
typedef struct { cbd_http_download_t cb; void *arg; } cbd_http_download;
typedef struct { char *text; size_t length, capacity; } text_builder;

void USCR_init(void) {}
cbd_http_download *USCR_alloc_cbd_http_download_t(void) { return calloc(1, sizeof(cbd_http_download)); }
void USCR_free_cbd_http_download_t(cbd_http_download *handler) { free(handler); }

void USCR_assign_cbd_http_download_t(cbd_http_download *handler, cbd_http_download_t cb, void *arg)
{
    handler->cb = cb;
    handler->arg = arg;
}

/* The callback hands the downloaded data back here; result is the ag_buffer the download fills. */
int userscript_http_download_result(ag_buffer *result, const ag_buffer *data)
{
    result->data = (const uint8_t *)copy_string((const char *)data->data, data->size);
    result->size = data->size;
    return 0;
}

static int download(const cbd_http_download *handler, const char *url, ag_buffer *out)
{
    out->data = NULL;
    out->size = 0;
    if (handler == NULL || handler->cb == NULL || handler->cb(handler->arg, url, out) != 0 || out->data == NULL) {
        free((void *)out->data);
        return -1;
    }
    return 0;
}

static void append(text_builder *b, const char *text, size_t length)
{
    if (b->length + length + 1 > b->capacity) {
        b->capacity = (b->length + length + 1) * 2;
        b->text = realloc(b->text, b->capacity);
    }
    memcpy(b->text + b->length, text, length);
    b->length += length;
    b->text[b->length] = '\0';
}

static void append_json_string(text_builder *b, const char *text, size_t length)
{
    char escaped[8];
    append(b, "\"", 1);
    for (size_t i = 0; i < length; i++) {
        unsigned char c = (unsigned char)text[i];
        if (c == '"' || c == '\\') {
            escaped[0] = '\\';
            escaped[1] = (char)c;
            append(b, escaped, 2);
        } else if (c < 0x20) {
            snprintf(escaped, sizeof(escaped), "\\u%04x", c);
            append(b, escaped, 6);
        } else {
            append(b, (const char *)&text[i], 1);
        }
    }
    append(b, "\"", 1);
}

static const char *skip_spaces(const char *p, const char *end)
{
    while (p < end && (*p == ' ' || *p == '\t')) p++;
    return p;
}

static const char *const ARRAY_KEYS[] = {"include", "exclude", "match", "connect", "grant", "require", "resource"};
enum { ARRAY_KEY_COUNT = 7, REQUIRE = 5, RESOURCE = 6 };

/* Reads the meta block of script into JSON; returns USCR_EOK or an error code. */
static int make_meta_json(const cbd_http_download *handler, const char *script, size_t size, uint32_t flags,
                          text_builder *json)
{
    static const char START[] = "==UserScript==", END[] = "==/UserScript==";
    text_builder arrays[ARRAY_KEY_COUNT] = {{0}};
    const char *p = script, *end = script + size;
    int in_block = 0, has_name = 0, noframes = 0, result = USCR_EOK;
    append(json, "{", 1);
    while (p < end && result == USCR_EOK) {
        const char *eol = memchr(p, '\n', (size_t)(end - p));
        const char *line_end = eol == NULL ? end : eol, *q = skip_spaces(p, line_end);
        while (line_end > q && (line_end[-1] == '\r' || line_end[-1] == ' ' || line_end[-1] == '\t')) line_end--;
        p = eol == NULL ? end : eol + 1;
        if (line_end - q < 2 || q[0] != '/' || q[1] != '/') continue;
        q = skip_spaces(q + 2, line_end);
        if ((size_t)(line_end - q) == strlen(START) && memcmp(q, START, strlen(START)) == 0) { in_block = 1; continue; }
        if ((size_t)(line_end - q) == strlen(END) && memcmp(q, END, strlen(END)) == 0) { in_block = 2; break; }
        if (in_block != 1 || q >= line_end || *q != '@') continue;
        const char *key = ++q;
        while (q < line_end && *q != ' ' && *q != '\t') q++;
        size_t key_length = (size_t)(q - key);
        const char *value = skip_spaces(q, line_end);
        size_t value_length = (size_t)(line_end - value);
        int array = -1;
        for (int i = 0; i < ARRAY_KEY_COUNT; i++) {
            if (strlen(ARRAY_KEYS[i]) == key_length && memcmp(ARRAY_KEYS[i], key, key_length) == 0) array = i;
        }
        if (key_length == 8 && memcmp(key, "noframes", 8) == 0) { noframes = 1; continue; }
        if (array < 0) {
            has_name |= key_length == 4 && memcmp(key, "name", 4) == 0 && value_length > 0;
            if (json->length > 1) append(json, ",", 1);
            append_json_string(json, key, key_length);
            append(json, ":", 1);
            append_json_string(json, value, value_length);
            continue;
        }
        text_builder *list = &arrays[array];
        append(list, list->length == 0 ? "[" : ",", 1);
        if (array != REQUIRE && array != RESOURCE) { append_json_string(list, value, value_length); continue; }
        const char *url = value;
        append(list, "{", 1);
        if (array == RESOURCE) {
            while (url < line_end && *url != ' ' && *url != '\t') url++;
            append(list, "\"name\":", 7);
            append_json_string(list, value, (size_t)(url - value));
            append(list, ",", 1);
            url = skip_spaces(url, line_end);
        }
        append(list, "\"url\":", 6);
        append_json_string(list, url, (size_t)(line_end - url));
        if (flags & 1) {
            char *url_text = copy_string(url, (size_t)(line_end - url));
            ag_buffer body;
            if (download(handler, url_text, &body) != 0) {
                result = array == REQUIRE ? USCR_EREQ : USCR_ERESOURSE;
            } else {
                append(list, ",\"content\":", 11);
                append_json_string(list, (const char *)body.data, body.size);
                free((void *)body.data);
            }
            free(url_text);
        }
        append(list, "}", 1);
    }
    if (result == USCR_EOK && (in_block != 2 || !has_name)) result = USCR_EMETA;
    append(json, json->length > 1 ? ",\"noframes\":" : "\"noframes\":", json->length > 1 ? 12 : 11);
    append(json, noframes ? "true" : "false", noframes ? 4 : 5);
    for (int i = 0; i < ARRAY_KEY_COUNT; i++) {
        if (arrays[i].length == 0) continue;
        append(json, ",", 1);
        append_json_string(json, ARRAY_KEYS[i], strlen(ARRAY_KEYS[i]));
        append(json, ":", 1);
        append(json, arrays[i].text, arrays[i].length);
        append(json, "]", 1);
        free(arrays[i].text);
    }
    append(json, "}", 1);
    return result;
}

int USCR_parse(const cbd_http_download *handler, const char *path, const ag_buffer *script, const ag_buffer *old_meta,
               ag_buffer *out_meta, uint32_t flags)
{
    (void)old_meta;
    if (path == NULL || script == NULL || script->data == NULL || out_meta == NULL) return USCR_EPARAM;
    text_builder json = {0};
    int result = make_meta_json(handler, (const char *)script->data, script->size, flags, &json);
    if (result != USCR_EOK) { free(json.text); return result; }
    out_meta->data = (const uint8_t *)json.text;
    out_meta->size = (uint32_t)json.length;
    return USCR_EOK;
}

/* The @version of the script at update_url, compared with version part by part. */
static int compare_versions(const char *a, const char *b)
{
    while (*a != '\0' || *b != '\0') {
        char *next_a, *next_b;
        long x = strtol(a, &next_a, 10), y = strtol(b, &next_b, 10);
        if (x != y) return x < y ? -1 : 1;
        a = next_a + strcspn(next_a, ".");
        b = next_b + strcspn(next_b, ".");
        a += *a == '.';
        b += *b == '.';
    }
    return 0;
}

/* 0: a newer version is at update_url; 1: none; negative: an error. */
int USCR_is_update_avail(const cbd_http_download *handler, const char *version, const char *update_url)
{
    ag_buffer body;
    if (version == NULL || update_url == NULL) return -USCR_EPARAM;
    if (download(handler, update_url, &body) != 0) return -USCR_EREQ;
    text_builder json = {0};
    int result = make_meta_json(NULL, (const char *)body.data, body.size, 0, &json);
    free((void *)body.data);
    const char *found = result == USCR_EOK ? strstr(json.text, "\"version\":\"") : NULL;
    int answer = -USCR_EMETA;
    if (found != NULL) {
        char *remote = copy_string(found + 11, strcspn(found + 11, "\""));
        answer = compare_versions(remote, version) > 0 ? 0 : 1;
        free(remote);
    }
    free(json.text);
    return answer;
}

/* The script's and its meta's file names, from the last path segment of download_url. */
int AG_save_userscript(const char *download_url, char **script_file, char **meta_file)
{
    if (download_url == NULL || script_file == NULL || meta_file == NULL) return USCR_EPARAM;
    size_t length = strcspn(download_url, "?#");
    const char *name = download_url + length;
    while (name > download_url && name[-1] != '/' && name[-1] != '\\' && name[-1] != ':') name--;
    length = (size_t)(download_url + strcspn(download_url, "?#") - name);
    if (length == 0) return USCR_EPARAM;
    *script_file = copy_string(name, length);
    *meta_file = malloc(length + 6);
    memcpy(*meta_file, name, length);
    memcpy(*meta_file + length, ".meta", 6);
    return USCR_EOK;
}

/* Network filter handler (032 AGNFApi): no driver here; init succeeds and the options are kept. */
static int g_nf_driver_mode, g_nf_local_api_redirected, g_nf_warp_dns_workaround;
static uint16_t g_nf_dns_ports[3];
int32_t nf_initAG(const void *driver_config, const uint16_t *rules_path, const uint16_t *truncated_hosts_rules_path) { return 0; }
void AGNFHandlerSetOptions(int driver_mode, const void *original_servers, int original_servers_count,
    uint16_t udp_dns_port, uint16_t tcp_dns_port, uint16_t tls_dns_port, uint64_t current_process_id)
{
    g_nf_driver_mode = driver_mode;
    g_nf_dns_ports[0] = udp_dns_port; g_nf_dns_ports[1] = tcp_dns_port; g_nf_dns_ports[2] = tls_dns_port;
}
void AGNFHandlerSetLocalApiRedirected(uint8_t redirected) { g_nf_local_api_redirected = redirected; }
void AGNFHandlerSetWarpDnsWorkaround(uint8_t enabled) { g_nf_warp_dns_workaround = enabled; }
