/*
 * Stand-in for the Windows IP helper library (iphlpapi.dll, a Windows host library), for the calls the
 * managed TCP and UDP tables make. This machine has no Windows connection tables: both report no
 * connections (an empty owner-pid table), so nothing is closed.
 * Built into libiphlpapi.so by tests/run.sh.
 */
#include <stdint.h>
#include <string.h>

#define NO_ERROR 0
#define ERROR_INSUFFICIENT_BUFFER 122

static uint32_t empty_table(void *table, int32_t *size)
{
    if (size == NULL) {
        return 87;
    }
    if (table == NULL || *size < 4) {
        *size = 4;
        return ERROR_INSUFFICIENT_BUFFER;
    }
    memset(table, 0, 4);
    return NO_ERROR;
}

uint32_t GetExtendedTcpTable(void *table, int32_t *size, int order, int family, int table_class, int reserved)
{
    (void)order; (void)family; (void)table_class; (void)reserved;
    return empty_table(table, size);
}

uint32_t GetExtendedUdpTable(void *table, int32_t *size, int order, int family, int table_class, int reserved)
{
    (void)order; (void)family; (void)table_class; (void)reserved;
    return empty_table(table, size);
}
