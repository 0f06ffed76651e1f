/*
 * Stand-in for the native network filtering library SollenixNetApi (the maker's driver API and
 * protocol filter, not rebuilt). Protocol-filter objects and their streams are kept in memory for
 * real; there is no driver, so no connection id is known and the connection calls fail.
 * Built into libSollenixNetApi.so by tests/run.sh.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define NF_STATUS_INVALID_ENDPOINT_ID (-2)

typedef struct {
    unsigned char *data;
    uint64_t size, capacity, position;
} pf_stream;

typedef struct {
    int type, read_only, stream_count;
    pf_stream *streams;
} pf_object;

pf_object *PFObject_create(int type, int stream_count)
{
    pf_object *object = calloc(1, sizeof(pf_object));
    if (object == NULL) return NULL;
    object->type = type;
    object->stream_count = stream_count < 0 ? 0 : stream_count;
    object->streams = calloc(object->stream_count ? object->stream_count : 1, sizeof(pf_stream));
    return object;
}

int PFObject_getType(pf_object *object) { return object->type; }
void PFObject_setType(pf_object *object, int type) { object->type = type; }
int PFObject_isReadOnly(pf_object *object) { return object->read_only; }
int PFObject_setReadOnly(pf_object *object, int value) { object->read_only = value; return 1; }
int PFObject_getStreamCount(pf_object *object) { return object->stream_count; }

pf_stream *PFObject_getStream(pf_object *object, int index)
{
    return index < 0 || index >= object->stream_count ? NULL : &object->streams[index];
}

void PFObject_clear(pf_object *object)
{
    for (int i = 0; i < object->stream_count; i++) {
        free(object->streams[i].data);
        memset(&object->streams[i], 0, sizeof(pf_stream));
    }
}

pf_object *PFObject_clone(pf_object *object)
{
    pf_object *copy = PFObject_create(object->type, object->stream_count);
    if (copy == NULL) return NULL;
    copy->read_only = object->read_only;
    for (int i = 0; i < object->stream_count; i++) {
        pf_stream *from = &object->streams[i], *to = &copy->streams[i];
        if (from->size > 0 && (to->data = malloc(from->size)) != NULL) {
            memcpy(to->data, from->data, from->size);
            to->size = to->capacity = from->size;
        }
    }
    return copy;
}

/* The new object takes over the streams' contents; the original keeps empty streams. */
pf_object *PFObject_detach(pf_object *object)
{
    pf_object *detached = PFObject_create(object->type, object->stream_count);
    if (detached == NULL) return NULL;
    detached->read_only = object->read_only;
    memcpy(detached->streams, object->streams, object->stream_count * sizeof(pf_stream));
    memset(object->streams, 0, object->stream_count * sizeof(pf_stream));
    return detached;
}

void PFObject_free(pf_object *object)
{
    if (object == NULL) return;
    PFObject_clear(object);
    free(object->streams);
    free(object);
}

uint64_t PFStream_size(pf_stream *stream) { return stream->size; }

uint32_t PFStream_write(pf_stream *stream, const void *buffer, uint32_t length)
{
    uint64_t end = stream->position + length;
    if (end > stream->capacity) {
        uint64_t capacity = stream->capacity ? stream->capacity : 256;
        while (capacity < end) capacity *= 2;
        unsigned char *data = realloc(stream->data, capacity);
        if (data == NULL) return 0;
        stream->data = data;
        stream->capacity = capacity;
    }
    if (stream->position > stream->size) memset(stream->data + stream->size, 0, stream->position - stream->size);
    memcpy(stream->data + stream->position, buffer, length);
    stream->position = end;
    if (end > stream->size) stream->size = end;
    return length;
}

uint32_t PFStream_read(pf_stream *stream, void *buffer, uint32_t length)
{
    if (stream->position >= stream->size) return 0;
    uint64_t left = stream->size - stream->position;
    uint32_t count = left < length ? (uint32_t)left : length;
    memcpy(buffer, stream->data + stream->position, count);
    stream->position += count;
    return count;
}

/* origin: 0 from the start, 1 from the current position, 2 from the end. */
uint64_t PFStream_seek(pf_stream *stream, int64_t offset, int origin)
{
    int64_t base = origin == 1 ? (int64_t)stream->position : origin == 2 ? (int64_t)stream->size : 0;
    int64_t position = base + offset;
    stream->position = position < 0 ? 0 : (uint64_t)position;
    return stream->position;
}

/* No driver: no connection id is known. */
int pf_addFilter(uint64_t id, int type, int flags, int target, int type_base) { return 0; }
int pf_isFilterActive(uint64_t id, int type) { return 0; }
int pf_canDisableFiltering(uint64_t id) { return 0; }
int pf_postObject(uint64_t id, pf_object *object) { return 0; }

int nf_tcpPostSend(uint64_t id, const void *buf, int len) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_tcpPostReceive(uint64_t id, const void *buf, int len) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_tcpSetConnectionState(uint64_t id, int suspended) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_tcpDisableFiltering(uint64_t id) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_tcpClose(uint64_t id) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_udpPostSend(uint64_t id, const void *address, const void *buf, int len, const void *options) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_udpPostReceive(uint64_t id, const void *address, const void *buf, int len, const void *options) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_udpSetConnectionState(uint64_t id, int suspended) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_udpDisableFiltering(uint64_t id) { return NF_STATUS_INVALID_ENDPOINT_ID; }
int nf_getUDPConnInfo(uint64_t id, void *info) { return NF_STATUS_INVALID_ENDPOINT_ID; }

/* Driver rules (032 DriverApi): counted, with no driver to apply them; the TCP timeout is kept and
 * the previous one returned. */
static int g_rule_count;
static unsigned int g_tcp_timeout;
void nf_free(void) { g_rule_count = 0; }
int nf_deleteRules(void) { g_rule_count = 0; return 0; }
int nf_addRuleEx(const void *rule, int to_head) { if (rule == NULL) return -1; g_rule_count++; return 0; }
unsigned int nf_setTCPTimeout(unsigned int timeout) { unsigned int previous = g_tcp_timeout; g_tcp_timeout = timeout; return previous; }
