/*
 * Stand-in for the device's logging broker client library, LrdIBLogger.dll.
 *   IBInitialize / IBDeinitialize  - a logging handle of this process for one component.
 *   IBLogData / IBLogError / IBLogForce - append one line "<time> <COMP> <level>: <text>" to the
 *                                    broker's log file $LCM_STATE_DIR/TorvoDorLog.txt (or to debug
 *                                    output = stderr, console = stdout, per the output destination).
 *                                    A line is kept when 0 < level <= the component's trace level;
 *                                    IBLogForce always. Past LOG_ROTATE_SIZE the file becomes the
 *                                    previous log, TorvoDorLog.previous.txt.
 *   IBGet/SetComponentTraceLevel, IBGet/SetBrokerOutputDestination, IBGet/SetBrokerControlFLags -
 *                                    kept in $LCM_STATE_DIR/broker.txt. A component never set
 *                                    follows the broker's own level (IB_ID_BROKER, default Medium).
 *                                    Flag IBFLAGS_ERROR is set when a log line cannot be written;
 *                                    flag IB_TRACE_DEBUG_OUT_MASK copies every line to debug output.
 *   IBCheckForBrokerPresent        - the broker is present when its state folder is usable.
 *   IBGetLogFileLocation           - the current or previous log file path, UTF-16LE.
 *   IBGetVersion                   - the stand-in's version.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define BROKER_VERSION 0x01000000
#define IB_MAX_ID 13
#define IB_ID_BROKER 1
#define IB_TRACE_LEVEL_LOW 1
#define IB_TRACE_LEVEL_MED 2
#define IB_TRACE_TO_FILE 0
#define IB_TRACE_TO_DEBUG 1
#define IB_TRACE_TO_CONSOLE 2
#define IBFLAGS_ERROR 1
#define IB_TRACE_DEBUG_OUT_MASK 8
#define IB_TRANSPORT_BUFFER_SIZE 512
#define IB_TYPE_LOG_WIDE_STRING 2
#define TRACE_FILE_CURRENT 0
#define TRACE_FILE_PREVIOUS 1
#define LOG_ROTATE_SIZE (1024 * 1024)
#define MAX_HANDLES 64

static const char *comp_names[IB_MAX_ID] = {
    "All", "BRK", "SUP", "LCM", "SDK", "DRV", "LCS", "IHV", "GIN", "SGA", "TRA", "BUS", "GBL" };

/* Logging handles of this process: slot i is handle i + 1. */
static struct { int used, component, type; } handles[MAX_HANDLES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

struct broker_state {
    int level[IB_MAX_ID];   /* -1: not set, follows the broker's level */
    int dest;
    int flags;
};

static const char *state_dir(void)
{
    const char *dir = getenv("LCM_STATE_DIR");
    if (dir == NULL || dir[0] == '\0')
        dir = "/tmp/lcm-state";
    mkdir(dir, 0777);
    return dir;
}

static void state_path(char *buf, size_t size, const char *name)
{
    snprintf(buf, size, "%s/%s", state_dir(), name);
}

static void load_state(struct broker_state *st)
{
    char path[4096], key[32];
    int a, b;
    FILE *f;
    for (a = 0; a < IB_MAX_ID; a++)
        st->level[a] = -1;
    st->level[IB_ID_BROKER] = IB_TRACE_LEVEL_MED;
    st->dest = IB_TRACE_TO_FILE;
    st->flags = 0;
    state_path(path, sizeof path, "broker.txt");
    f = fopen(path, "r");
    if (f == NULL)
        return;
    while (fscanf(f, "%31s %d %d", key, &a, &b) == 3) {
        if (strcmp(key, "level") == 0 && a >= 0 && a < IB_MAX_ID)
            st->level[a] = b;
        else if (strcmp(key, "dest") == 0)
            st->dest = a;
        else if (strcmp(key, "flags") == 0)
            st->flags = a;
    }
    fclose(f);
}

static void save_state(const struct broker_state *st)
{
    char path[4096];
    int i;
    FILE *f;
    state_path(path, sizeof path, "broker.txt");
    f = fopen(path, "w");
    if (f == NULL)
        return;
    for (i = 0; i < IB_MAX_ID; i++)
        if (st->level[i] >= 0)
            fprintf(f, "level %d %d\n", i, st->level[i]);
    fprintf(f, "dest %d 0\nflags %d 0\n", st->dest, st->flags);
    fclose(f);
}

static int component_level(const struct broker_state *st, int component)
{
    if (component < 0 || component >= IB_MAX_ID)
        return 0;
    return st->level[component] >= 0 ? st->level[component] : st->level[IB_ID_BROKER];
}

/* The text a client sent: ASCII up to its NUL, or UTF-16 for a wide-string handle. */
static void decode_text(const unsigned char *data, int type, char *out, size_t size)
{
    size_t i = 0;
    if (data != NULL && type == IB_TYPE_LOG_WIDE_STRING) {
        for (; i + 1 < size && i < IB_TRANSPORT_BUFFER_SIZE / 2 && (data[2 * i] || data[2 * i + 1]); i++)
            out[i] = data[2 * i + 1] ? '?' : (char)data[2 * i];
    } else if (data != NULL) {
        for (; i + 1 < size && i < IB_TRANSPORT_BUFFER_SIZE && data[i]; i++)
            out[i] = (char)data[i];
    }
    out[i] = '\0';
}

static void write_line(int hControl, const unsigned char *data, int level, const char *tag, int force)
{
    struct broker_state st;
    char text[IB_TRANSPORT_BUFFER_SIZE + 1], line[IB_TRANSPORT_BUFFER_SIZE + 128], path[4096], old[4096], stamp[32];
    int component, type, failed = 0;
    size_t len;
    struct stat sb;
    time_t now = time(NULL);
    FILE *f;

    pthread_mutex_lock(&lock);
    if (hControl <= 0 || hControl > MAX_HANDLES || !handles[hControl - 1].used) {
        pthread_mutex_unlock(&lock);
        return;
    }
    component = handles[hControl - 1].component;
    type = handles[hControl - 1].type;
    load_state(&st);
    if (!force && (level <= 0 || level > component_level(&st, component))) {
        pthread_mutex_unlock(&lock);
        return;
    }
    decode_text(data, type, text, sizeof text);
    len = strlen(text);
    while (len > 0 && (text[len - 1] == '\n' || text[len - 1] == '\r'))
        text[--len] = '\0';
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    snprintf(line, sizeof line, "%s %s %s: %s\n", stamp,
             component >= 0 && component < IB_MAX_ID ? comp_names[component] : "???", tag, text);

    if (st.dest == IB_TRACE_TO_FILE) {
        state_path(path, sizeof path, "TorvoDorLog.txt");
        if (stat(path, &sb) == 0 && sb.st_size > LOG_ROTATE_SIZE) {
            state_path(old, sizeof old, "TorvoDorLog.previous.txt");
            rename(path, old);
        }
        f = fopen(path, "a");
        if (f == NULL || fputs(line, f) < 0)
            failed = 1;
        if (f != NULL && fclose(f) != 0)
            failed = 1;
    } else if (st.dest == IB_TRACE_TO_CONSOLE) {
        fputs(line, stdout);
        fflush(stdout);
    }
    if (st.dest == IB_TRACE_TO_DEBUG || (st.flags & IB_TRACE_DEBUG_OUT_MASK))
        fputs(line, stderr);
    if (failed && !(st.flags & IBFLAGS_ERROR)) {
        st.flags |= IBFLAGS_ERROR;
        save_state(&st);
    }
    pthread_mutex_unlock(&lock);
}

int32_t IBGetVersion(void)
{
    return BROKER_VERSION;
}

int32_t IBInitialize(int ComponentId, int DefaultDataType)
{
    int i;
    if (ComponentId < 0 || ComponentId >= IB_MAX_ID)
        return 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HANDLES && handles[i].used; i++)
        ;
    if (i < MAX_HANDLES) {
        handles[i].used = 1;
        handles[i].component = ComponentId;
        handles[i].type = DefaultDataType;
    }
    pthread_mutex_unlock(&lock);
    return i < MAX_HANDLES ? i + 1 : 0;
}

void IBDeinitialize(int hControl)
{
    pthread_mutex_lock(&lock);
    if (hControl > 0 && hControl <= MAX_HANDLES)
        handles[hControl - 1].used = 0;
    pthread_mutex_unlock(&lock);
}

void IBLogData(int hControl, const unsigned char *Data, int Level)
{
    static const char *names[] = { "OFF", "LOW", "MED", "HI" };
    write_line(hControl, Data, Level, Level >= 0 && Level <= 3 ? names[Level] : "???", 0);
}

void IBLogError(int hControl, const unsigned char *Data)
{
    write_line(hControl, Data, IB_TRACE_LEVEL_LOW, "ERROR", 0);
}

void IBLogForce(int hControl, const unsigned char *Data)
{
    write_line(hControl, Data, IB_TRACE_LEVEL_LOW, "FORCE", 1);
}

int IBGetComponentTraceLevel(int ComponentId)
{
    struct broker_state st;
    int level;
    pthread_mutex_lock(&lock);
    load_state(&st);
    level = component_level(&st, ComponentId);
    pthread_mutex_unlock(&lock);
    return level;
}

void IBSetComponentTraceLevel(int ComponentId, int Level)
{
    struct broker_state st;
    if (ComponentId < 0 || ComponentId >= IB_MAX_ID || Level < 0)
        return;
    pthread_mutex_lock(&lock);
    load_state(&st);
    st.level[ComponentId] = Level;
    save_state(&st);
    pthread_mutex_unlock(&lock);
}

int IBCheckForBrokerPresent(void)
{
    return access(state_dir(), W_OK | X_OK) == 0;
}

int IBGetBrokerControlFLags(void)
{
    struct broker_state st;
    pthread_mutex_lock(&lock);
    load_state(&st);
    pthread_mutex_unlock(&lock);
    return st.flags;
}

void IBSetBrokerControlFLags(int FLags)
{
    struct broker_state st;
    pthread_mutex_lock(&lock);
    load_state(&st);
    st.flags = FLags;
    save_state(&st);
    pthread_mutex_unlock(&lock);
}

int IBGetBrokerOutputDestination(void)
{
    struct broker_state st;
    pthread_mutex_lock(&lock);
    load_state(&st);
    pthread_mutex_unlock(&lock);
    return st.dest;
}

void IBSetBrokerOutputDestination(int Output)
{
    struct broker_state st;
    if (Output < IB_TRACE_TO_FILE || Output > IB_TRACE_TO_CONSOLE)
        return;
    pthread_mutex_lock(&lock);
    load_state(&st);
    st.dest = Output;
    save_state(&st);
    pthread_mutex_unlock(&lock);
}

/* Length: the buffer size in bytes on entry, the bytes written on return. False when the broker
   is absent, the previous file does not exist, or the path does not fit. */
int IBGetLogFileLocation(unsigned char *Location, int *Length, int FileID)
{
    char path[4096];
    size_t i, n;
    if (Location == NULL || Length == NULL || !IBCheckForBrokerPresent())
        return 0;
    if (FileID == TRACE_FILE_PREVIOUS) {
        state_path(path, sizeof path, "TorvoDorLog.previous.txt");
        if (access(path, F_OK) != 0)
            return 0;
    } else if (FileID == TRACE_FILE_CURRENT) {
        state_path(path, sizeof path, "TorvoDorLog.txt");
    } else {
        return 0;
    }
    n = strlen(path);
    if ((size_t)*Length < 2 * n)
        return 0;
    for (i = 0; i < n; i++) {
        Location[2 * i] = (unsigned char)path[i];
        Location[2 * i + 1] = 0;
    }
    *Length = (int)(2 * n);
    return 1;
}
