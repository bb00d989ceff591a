/*
 * Stand-in for the native engine SnapEngine.dll, which drives Windows' shadow copy service and
 * the Dalnefen devices; neither exists here. It keeps its snapshots in memory and reads its
 * volumes from the text file that SNAPENGINE_VOLUMES names, one a line:
 *     drive  volume-GUID-path  model  WWN  [ro]
 * Built as libSnapEngine.so, which Mono loads for the program's "SnapEngine.dll". It exports the
 * calls that the program makes, and returns the engine's own codes (GetSnapErrorMessage's texts).
 * Strings are UTF-16 on the C# side; the stand-in handles ASCII, which drives and ids are.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/random.h>
#include <time.h>
#include <unistd.h>

#define STR 260
#define MAX_VOLUMES 64
#define ATTR_CLIENT_ACCESSIBLE_CONTEXT 0x1D /* persistent, client accessible, no auto release, no writers */
#define ATTR_EXPOSED_LOCALLY 0x00100000

typedef uint16_t wchar16;

/* Laid out as the C# structs in src/SnapEngineApp/SnapEngine.cs declare them. */
typedef struct {
    uint8_t snapshotId[16];
    uint8_t snapshotSetId[16];
    int32_t lSnapshotsCount;
    wchar16 wszSnapshotDeviceObject[STR];
    wchar16 wszOriginalVolumeName[STR];
    wchar16 wszOriginatingMachine[STR];
    wchar16 wszServiceMachine[STR];
    wchar16 wszExposedName[STR];
    wchar16 wszExposedPath[STR];
    int32_t lSnapshotAttributes;
    int64_t tsCreationTimestamp;
} SNAPSHOT_PROP;

typedef struct {
    uint8_t flags;
    wchar16 szDrive[STR], szGUID[STR], szProductId[STR], szSerialNumber[STR], szRevision[STR],
        szModel[STR], szWWN[STR];
} DALNEFEN_VOLUME_PROP;

typedef struct {
    int readonly;
    char drive[STR], guid[STR], model[STR], wwn[STR];
} volume;

/* An engine instance: the snapshots its last query or creation yields, and where it stands. */
typedef struct {
    SNAPSHOT_PROP *items;
    int count, next;
} engine;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static SNAPSHOT_PROP *store;
static int stored, shadow_copy_number;

static void to16(wchar16 *dst, const char *src)
{
    int i;
    for (i = 0; src[i] && i < STR - 1; i++)
        dst[i] = (unsigned char)src[i];
    dst[i] = 0;
}

static void to8(char *dst, const wchar16 *src)
{
    int i;
    for (i = 0; src && src[i] && i < STR - 1; i++)
        dst[i] = src[i] < 0x80 ? (char)src[i] : '?';
    dst[i] = 0;
}

static int load_volumes(volume *v)
{
    const char *path = getenv("SNAPENGINE_VOLUMES");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[4 * STR], ro[4];
    int n = 0;
    if (!f)
        return 0;
    while (n < MAX_VOLUMES && fgets(line, sizeof line, f)) {
        ro[0] = 0;
        if (sscanf(line, "%259s %259s %259s %259s %3s", v[n].drive, v[n].guid, v[n].model, v[n].wwn, ro) >= 4) {
            v[n].readonly = strcmp(ro, "ro") == 0;
            n++;
        }
    }
    fclose(f);
    return n;
}

static void new_guid(uint8_t *g)
{
    if (getrandom(g, 16, 0) != 16)
        for (int i = 0; i < 16; i++)
            g[i] = (uint8_t)rand();
    g[7] = (g[7] & 0x0F) | 0x40; /* version 4, in the high byte of the little-endian Data3 */
    g[8] = (g[8] & 0x3F) | 0x80;
}

static int hex_digit(char c)
{
    const char *digits = "0123456789abcdef", *d = strchr(digits, c | 0x20);
    return c && d ? (int)(d - digits) : -1;
}

/* Reads "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}" in any hex case into .NET's Guid layout:
   Data1, Data2 and Data3 little-endian, then the last eight bytes in order. */
static void parse_guid(const wchar16 *text, uint8_t *g)
{
    static const int order[16] = {3, 2, 1, 0, 5, 4, 7, 6, 8, 9, 10, 11, 12, 13, 14, 15};
    char s[STR];
    int k = 0;
    to8(s, text);
    memset(g, 0, 16);
    for (char *p = s; p[0] && p[1] && k < 16; p++)
        if (hex_digit(p[0]) >= 0 && hex_digit(p[1]) >= 0) {
            g[order[k++]] = (uint8_t)(hex_digit(p[0]) * 16 + hex_digit(p[1]));
            p++;
        }
}

static int find(const wchar16 *id)
{
    uint8_t g[16];
    parse_guid(id, g);
    for (int i = 0; i < stored; i++)
        if (memcmp(store[i].snapshotId, g, 16) == 0)
            return i;
    return -1;
}

static void remove_at(int i)
{
    memmove(&store[i], &store[i + 1], (stored - i - 1) * sizeof *store);
    stored--;
}

/* Gives the instance a copy of the snapshots of one set, or of all where set is NULL. */
static void select_into(engine *e, const uint8_t *set)
{
    free(e->items);
    e->items = malloc((stored + 1) * sizeof *store);
    e->count = e->next = 0;
    for (int i = 0; i < stored; i++)
        if (!set || memcmp(store[i].snapshotSetId, set, 16) == 0)
            e->items[e->count++] = store[i];
}

void *NewSnapEngine(void)
{
    return calloc(1, sizeof(engine));
}

void DeleteSnapEngine(engine *e)
{
    if (e)
        free(e->items);
    free(e);
}

int ListDalnefenVolumes(DALNEFEN_VOLUME_PROP *props, int count)
{
    volume v[MAX_VOLUMES];
    int n = load_volumes(v);
    if (n > count)
        n = count;
    for (int i = 0; i < n; i++) {
        memset(&props[i], 0, sizeof props[i]);
        props[i].flags = v[i].readonly ? 0x01 : 0;
        to16(props[i].szDrive, v[i].drive);
        to16(props[i].szGUID, v[i].guid);
        to16(props[i].szModel, v[i].model);
        to16(props[i].szWWN, v[i].wwn);
    }
    return n;
}

int CreateSnapshotSet(engine *e, const wchar16 **drives, int count)
{
    volume v[MAX_VOLUMES];
    int n = load_volumes(v);
    uint8_t set[16];
    char drive[STR], host[STR] = "";
    if (count <= 0)
        return 3;
    int picked[count];
    for (int i = 0; i < count; i++) {
        to8(drive, drives[i]);
        picked[i] = -1;
        for (int j = 0; j < n; j++)
            if (!v[j].readonly && strcasecmp(drive, v[j].drive) == 0)
                picked[i] = j;
        if (picked[i] < 0)
            return 1;
    }
    gethostname(host, sizeof host - 1);
    new_guid(set);
    pthread_mutex_lock(&lock);
    store = realloc(store, (stored + count) * sizeof *store);
    for (int i = 0; i < count; i++) {
        SNAPSHOT_PROP *p = &store[stored++];
        char device[STR];
        memset(p, 0, sizeof *p);
        new_guid(p->snapshotId);
        memcpy(p->snapshotSetId, set, 16);
        p->lSnapshotsCount = count;
        snprintf(device, sizeof device, "\\\\?\\GLOBALROOT\\Device\\HarddiskVolumeShadowCopy%d", ++shadow_copy_number);
        to16(p->wszSnapshotDeviceObject, device);
        to16(p->wszOriginalVolumeName, v[picked[i]].guid);
        to16(p->wszOriginatingMachine, host);
        to16(p->wszServiceMachine, host);
        p->lSnapshotAttributes = ATTR_CLIENT_ACCESSIBLE_CONTEXT;
        p->tsCreationTimestamp = (int64_t)time(NULL);
    }
    select_into(e, set);
    pthread_mutex_unlock(&lock);
    return 0;
}

int QueryAllShadowCopies(engine *e)
{
    pthread_mutex_lock(&lock);
    select_into(e, NULL);
    pthread_mutex_unlock(&lock);
    return 0;
}

int QuerySnapshotSet(engine *e, const wchar16 *setId)
{
    uint8_t set[16];
    parse_guid(setId, set);
    pthread_mutex_lock(&lock);
    select_into(e, set);
    pthread_mutex_unlock(&lock);
    return 0;
}

int EnumNextShadow(engine *e, SNAPSHOT_PROP *prop)
{
    if (e->next >= e->count)
        return 7;
    *prop = e->items[e->next++];
    return 0;
}

int DeleteSnapshot(const wchar16 *id)
{
    pthread_mutex_lock(&lock);
    int i = find(id);
    if (i >= 0)
        remove_at(i);
    pthread_mutex_unlock(&lock);
    return i >= 0 ? 0 : 21;
}

int DeleteSnapshotSet(const wchar16 *setId)
{
    uint8_t set[16];
    int deleted = 0;
    parse_guid(setId, set);
    pthread_mutex_lock(&lock);
    for (int i = stored - 1; i >= 0; i--)
        if (memcmp(store[i].snapshotSetId, set, 16) == 0) {
            remove_at(i);
            deleted++;
        }
    pthread_mutex_unlock(&lock);
    return deleted ? 0 : 20;
}

int DeleteAllSnapshots(void)
{
    pthread_mutex_lock(&lock);
    stored = 0;
    pthread_mutex_unlock(&lock);
    return 0;
}

/* readWrite has nothing to act on here: no device stands behind a snapshot. */
int ExposeSnapshotEx(const wchar16 *id, const wchar16 *driveOrPath, int readWrite)
{
    volume v[MAX_VOLUMES];
    int n = load_volumes(v), ret = 0;
    char drive[STR], name[STR];
    (void)readWrite;
    to8(drive, driveOrPath);
    pthread_mutex_lock(&lock);
    int i = find(id);
    if (i < 0 || store[i].wszExposedName[0])
        ret = 22;
    for (int j = 0; j < n && !ret; j++)
        if (strcasecmp(drive, v[j].drive) == 0)
            ret = 26;
    for (int j = 0; j < stored && !ret; j++) {
        to8(name, store[j].wszExposedName);
        if (strcasecmp(drive, name) == 0)
            ret = 26;
    }
    if (!ret) {
        to16(store[i].wszExposedName, drive);
        store[i].lSnapshotAttributes |= ATTR_EXPOSED_LOCALLY;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

int UnexposeSnapshot(const wchar16 *id)
{
    pthread_mutex_lock(&lock);
    int i = find(id), ret = i < 0 || !store[i].wszExposedName[0] ? 24 : 0;
    if (!ret) {
        store[i].wszExposedName[0] = 0;
        store[i].wszExposedPath[0] = 0;
        store[i].lSnapshotAttributes &= ~ATTR_EXPOSED_LOCALLY;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}
