/*
 * user32.c - a stand-in for the two user32.dll functions that PCVice
 * calls (GetForegroundWindow and GetWindowThreadProcessId), for
 * systems without Windows.  They are answered from the X display.
 *
 * The build compiles this with gcc into the output folder as
 * libuser32.so, where Mono finds it for [DllImport("user32.dll")].
 * This is not Windows's code.
 */
#include <X11/Xlib.h>
#include <X11/extensions/XRes.h>

/* Open the display named by $DISPLAY; NULL if there is none. */
static Display *open_display(void)
{
    return XOpenDisplay(NULL);
}

/* The X window that has the input focus; 0 when none or no display. */
int GetForegroundWindow(void)
{
    Display *dpy = open_display();
    Window focus = None;
    int revert;

    if (dpy == NULL)
        return 0;
    XGetInputFocus(dpy, &focus, &revert);
    XCloseDisplay(dpy);

    if (focus == None || focus == PointerRoot)
        return 0;
    return (int)focus;          /* X window ids fit in 29 bits */
}

/*
 * Writes the pid of the client that owns window hWnd (via X-Resource),
 * or 0 when it can't be told.  Returns the pid as a thread id stand-in.
 */
int GetWindowThreadProcessId(int hWnd, int *lpdwProcessId)
{
    Display *dpy;
    XResClientIdSpec spec;
    XResClientIdValue *ids = NULL;
    long num_ids = 0, i;
    int event_base, error_base, major, minor;
    int pid = 0;

    if (lpdwProcessId != NULL)
        *lpdwProcessId = 0;
    if (hWnd == 0)
        return 0;

    dpy = open_display();
    if (dpy == NULL)
        return 0;

    /* XResQueryClientIds needs X-Resource 1.2 or later. */
    if (XResQueryExtension(dpy, &event_base, &error_base)
        && XResQueryVersion(dpy, &major, &minor)
        && (major > 1 || (major == 1 && minor >= 2))) {
        /* The server matches the client by resource id base, so a
           child window of the client works too. */
        spec.client = (XID)(unsigned int)hWnd;
        spec.mask = XRES_CLIENT_ID_PID_MASK;
        if (XResQueryClientIds(dpy, 1, &spec, &num_ids, &ids) == Success) {
            for (i = 0; i < num_ids; i++) {
                if (ids[i].spec.mask & XRES_CLIENT_ID_PID_MASK) {
                    pid_t p = XResGetClientPid(&ids[i]);
                    if (p > 0) {
                        pid = (int)p;
                        break;
                    }
                }
            }
            XResClientIdsDestroy(num_ids, ids);
        }
    }
    XCloseDisplay(dpy);

    if (lpdwProcessId != NULL)
        *lpdwProcessId = pid;
    return pid;
}
