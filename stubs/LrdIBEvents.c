/*
 * Stand-in for the device's events broker client library, LrdIBEvents.dll.
 *   IBInitializeEventSource - registers this process as a publisher; the connection handle of a
 *                             source is its publisher ID.
 *   IBPublishEvent          - queues an event from a registered source: the LRD_EVENT header
 *                             (length, publisher, event type, time stamp in ms, priority User,
 *                             payload length) followed by the payload bytes.
 *   IBInitializeEventSink   - registers a callback of this process with a list of event IDs
 *                             (Taldavia_WiFi_Event_All = every ID); returns its handle.
 *   IBEventsDeinitialize    - ends the source or sink with that handle.
 * Queued events are delivered to every matching sink from the stand-in's own thread, after
 * IBPublishEvent returned; the thread runs while a sink is registered.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define EVENT_ALL 0x7FFFFFFF
#define PRIORITY_USER 4
#define MAX_SOURCES 16
#define MAX_SINKS 16
#define SINK_HANDLE_BASE 0x10000
#define HEADER_SIZE 24

typedef uint32_t (*event_sink_fn)(void *event);

struct event {
    struct event *next;
    uint32_t size;
    unsigned char data[];   /* LRD_EVENT header, then the payload */
};

static int sources[MAX_SOURCES];   /* publisher IDs; 0 = free slot */
static struct { event_sink_fn callback; uint32_t count; int *ids; } sinks[MAX_SINKS];
static struct event *queue_head, *queue_tail;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t queued = PTHREAD_COND_INITIALIZER;
static int thread_started;

static int sink_count(void)
{
    int i, n = 0;
    for (i = 0; i < MAX_SINKS; i++)
        n += sinks[i].callback != NULL;
    return n;
}

static int sink_wants(int slot, uint32_t event_id)
{
    uint32_t i;
    for (i = 0; i < sinks[slot].count; i++)
        if (sinks[slot].ids[i] == EVENT_ALL || (uint32_t)sinks[slot].ids[i] == event_id)
            return 1;
    return 0;
}

static void *delivery_thread(void *arg)
{
    struct event *ev;
    event_sink_fn targets[MAX_SINKS];
    uint32_t event_id;
    int i, n;
    (void)arg;
    for (;;) {
        pthread_mutex_lock(&lock);
        while (queue_head == NULL && sink_count() > 0)
            pthread_cond_wait(&queued, &lock);
        if (queue_head == NULL) {
            thread_started = 0;
            pthread_mutex_unlock(&lock);
            return NULL;
        }
        ev = queue_head;
        queue_head = ev->next;
        if (queue_head == NULL)
            queue_tail = NULL;
        memcpy(&event_id, ev->data + 8, 4);
        for (i = n = 0; i < MAX_SINKS; i++)
            if (sinks[i].callback != NULL && sink_wants(i, event_id))
                targets[n++] = sinks[i].callback;
        pthread_mutex_unlock(&lock);
        for (i = 0; i < n; i++)
            targets[i](ev->data);
        free(ev);
    }
    return NULL;
}

int IBInitializeEventSource(int uiPublisherID)
{
    int i, free_slot = -1;
    if (uiPublisherID <= 0 || uiPublisherID >= SINK_HANDLE_BASE)
        return 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_SOURCES; i++) {
        if (sources[i] == uiPublisherID)
            free_slot = i;
        else if (sources[i] == 0 && free_slot < 0)
            free_slot = i;
    }
    if (free_slot >= 0)
        sources[free_slot] = uiPublisherID;
    pthread_mutex_unlock(&lock);
    return free_slot >= 0 ? uiPublisherID : 0;
}

/* Returns 0 when the event was queued, -1 for an unknown source or a bad payload. */
int IBPublishEvent(int hConnection, int EventId, const unsigned char *EventData, int DataLength)
{
    struct event *ev;
    struct timespec ts;
    uint32_t header[6];
    int i, known = 0;
    if (DataLength < 0 || (DataLength > 0 && EventData == NULL))
        return -1;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_SOURCES; i++)
        if (hConnection != 0 && sources[i] == hConnection)
            known = 1;
    pthread_mutex_unlock(&lock);
    if (!known)
        return -1;
    /* at least one payload word, so the uiPayload member is readable */
    ev = calloc(1, sizeof *ev + HEADER_SIZE + (DataLength > 4 ? DataLength : 4));
    if (ev == NULL)
        return -1;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    header[0] = HEADER_SIZE + DataLength;
    header[1] = (uint32_t)hConnection;
    header[2] = (uint32_t)EventId;
    header[3] = (uint32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
    header[4] = PRIORITY_USER;
    header[5] = (uint32_t)DataLength;
    memcpy(ev->data, header, HEADER_SIZE);
    if (DataLength > 0)
        memcpy(ev->data + HEADER_SIZE, EventData, DataLength);
    pthread_mutex_lock(&lock);
    for (i = known = 0; i < MAX_SINKS; i++)
        if (sinks[i].callback != NULL && sink_wants(i, (uint32_t)EventId))
            known = 1;
    if (!known) {   /* no sink of this process listens for it */
        pthread_mutex_unlock(&lock);
        free(ev);
        return 0;
    }
    if (queue_tail != NULL)
        queue_tail->next = ev;
    else
        queue_head = ev;
    queue_tail = ev;
    pthread_cond_signal(&queued);
    pthread_mutex_unlock(&lock);
    return 0;
}

intptr_t IBInitializeEventSink(uint32_t EventListCount, const int *pEventList, event_sink_fn pEventSink)
{
    pthread_t thread;
    int i;
    int *ids;
    if (pEventSink == NULL || EventListCount == 0 || pEventList == NULL)
        return 0;
    ids = malloc(EventListCount * sizeof *ids);
    if (ids == NULL)
        return 0;
    memcpy(ids, pEventList, EventListCount * sizeof *ids);
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_SINKS && sinks[i].callback != NULL; i++)
        ;
    if (i < MAX_SINKS) {
        sinks[i].callback = pEventSink;
        sinks[i].count = EventListCount;
        sinks[i].ids = ids;
        if (!thread_started && pthread_create(&thread, NULL, delivery_thread, NULL) == 0) {
            pthread_detach(thread);
            thread_started = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    if (i == MAX_SINKS) {
        free(ids);
        return 0;
    }
    return SINK_HANDLE_BASE + i;
}

void IBEventsDeinitialize(intptr_t hControl)
{
    int i;
    pthread_mutex_lock(&lock);
    if (hControl >= SINK_HANDLE_BASE && hControl < SINK_HANDLE_BASE + MAX_SINKS) {
        i = hControl - SINK_HANDLE_BASE;
        free(sinks[i].ids);
        sinks[i].ids = NULL;
        sinks[i].count = 0;
        sinks[i].callback = NULL;
        pthread_cond_signal(&queued);
    } else {
        for (i = 0; i < MAX_SOURCES; i++)
            if (hControl != 0 && sources[i] == hControl)
                sources[i] = 0;
    }
    pthread_mutex_unlock(&lock);
}
