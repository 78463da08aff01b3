/*
 * Stand-in for Windows CE's coredll.dll (the operating system calls the program makes):
 *   CreateMutex / ReleaseMutex  - a named mutex shared between processes: a lock file
 *                                 $LCM_STATE_DIR/mutex-<name>.lock held with flock();
 *                                 when another holder has it, the last error (errno) is
 *                                 183 (ERROR_ALREADY_EXISTS).
 *   FindWindow / SetForegroundWindow - find a top-level window on the X display by its
 *                                 caption (WM_NAME / _NET_WM_NAME) and raise and activate it.
 *   SipShowIM                   - the soft input panel: its state is kept in $LCM_STATE_DIR/sip.
 *   LocalAlloc / LocalFree      - zero-initialized heap memory.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>

#define ERROR_ALREADY_EXISTS 183
#define LMEM_ZEROINIT 0x0040

static const char *state_dir(void)
{
    const char *dir = getenv("LCM_STATE_DIR");
    if (dir == NULL || dir[0] == '\0')
        dir = "/tmp/lcm-state";
    mkdir(dir, 0777);
    return dir;
}

/* A handle is the lock file's descriptor + 1, so it is never NULL. */
void *CreateMutex(void *attributes, int initialOwner, const char *name)
{
    char path[4096];
    int fd;
    (void)attributes;
    (void)initialOwner;
    snprintf(path, sizeof path, "%s/mutex-%s.lock", state_dir(), name ? name : "");
    fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd < 0)
        return NULL;
    if (flock(fd, LOCK_EX | LOCK_NB) != 0) {
        /* Held by another handle: the mutex already exists. */
        errno = ERROR_ALREADY_EXISTS;
        return (void *)(intptr_t)(fd + 1);
    }
    errno = 0;
    return (void *)(intptr_t)(fd + 1);
}

int ReleaseMutex(void *handle)
{
    int fd = (int)(intptr_t)handle - 1;
    if (fd < 0)
        return 0;
    flock(fd, LOCK_UN);
    return close(fd) == 0;
}

static int has_caption(Display *dpy, Window w, const char *caption)
{
    Atom netName = XInternAtom(dpy, "_NET_WM_NAME", False);
    Atom utf8 = XInternAtom(dpy, "UTF8_STRING", False);
    Atom type;
    int format;
    unsigned long count, after;
    unsigned char *data = NULL;
    char *name = NULL;
    int found = 0;

    if (XGetWindowProperty(dpy, w, netName, 0, 1024, False, utf8, &type, &format,
                           &count, &after, &data) == Success && data != NULL) {
        found = strcmp((char *)data, caption) == 0;
        XFree(data);
    }
    if (!found && XFetchName(dpy, w, &name) && name != NULL) {
        found = strcmp(name, caption) == 0;
        XFree(name);
    }
    return found;
}

static Window find_window(Display *dpy, Window w, const char *caption)
{
    Window root, parent, *children = NULL, result = 0;
    unsigned int n, i;
    XWindowAttributes attr;

    if (has_caption(dpy, w, caption) && XGetWindowAttributes(dpy, w, &attr) &&
        attr.map_state == IsViewable)
        return w;
    if (!XQueryTree(dpy, w, &root, &parent, &children, &n))
        return 0;
    for (i = 0; i < n && result == 0; i++)
        result = find_window(dpy, children[i], caption);
    if (children)
        XFree(children);
    return result;
}

int FindWindow(const char *className, const char *windowName)
{
    Display *dpy;
    Window w;
    (void)className;
    if (windowName == NULL)
        return 0;
    dpy = XOpenDisplay(NULL);
    if (dpy == NULL)
        return 0;
    w = find_window(dpy, DefaultRootWindow(dpy), windowName);
    XCloseDisplay(dpy);
    return (int)w;
}

static int ignore_error(Display *dpy, XErrorEvent *error)
{
    (void)dpy;
    (void)error;
    return 0;
}

int SetForegroundWindow(int hWnd)
{
    Display *dpy;
    XEvent ev;
    Window w = (Window)(unsigned int)hWnd, root, parent, *children;
    unsigned int n;
    int (*oldHandler)(Display *, XErrorEvent *);

    if (w == 0)
        return 0;
    dpy = XOpenDisplay(NULL);
    if (dpy == NULL)
        return 0;
    oldHandler = XSetErrorHandler(ignore_error);
    /* The caption may sit on an inner window: raise its top-level ancestor. */
    while (XQueryTree(dpy, w, &root, &parent, &children, &n)) {
        if (children)
            XFree(children);
        if (parent == root || parent == 0)
            break;
        w = parent;
    }
    XMapRaised(dpy, w);
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = w;
    ev.xclient.message_type = XInternAtom(dpy, "_NET_ACTIVE_WINDOW", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = 2; /* request from a pager: the user asked for it */
    ev.xclient.data.l[1] = CurrentTime;
    XSendEvent(dpy, DefaultRootWindow(dpy), False,
               SubstructureRedirectMask | SubstructureNotifyMask, &ev);
    XSetInputFocus(dpy, w, RevertToParent, CurrentTime);
    XSync(dpy, False);
    XSetErrorHandler(oldHandler);
    XCloseDisplay(dpy);
    return 1;
}

int SipShowIM(int flags)
{
    char path[4096];
    FILE *f;
    snprintf(path, sizeof path, "%s/sip", state_dir());
    f = fopen(path, "w");
    if (f == NULL)
        return 0;
    fprintf(f, "%s\n", (flags & 1) ? "on" : "off");
    fclose(f);
    return 1;
}

void *LocalAlloc(int flags, int bytes)
{
    if (bytes < 0)
        return NULL;
    if (flags & LMEM_ZEROINIT)
        return calloc(1, bytes ? (size_t)bytes : 1);
    return malloc(bytes ? (size_t)bytes : 1);
}

void *LocalFree(void *mem)
{
    free(mem);
    return NULL;
}
