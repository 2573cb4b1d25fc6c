/* Stand-in for user32's FindWindow, GetWindowThreadProcessId and ExitWindowsEx as Setup uses them.
 * Windows are the X11 windows of the display in DISPLAY: FindWindow matches the class against WM_CLASS
 * (instance or class part) and the title against WM_NAME (a NULL argument matches any); the process of
 * a window is its _NET_WM_PID. FindWindow scans with the server grabbed, and for the window it finds it leaves
 * EXITCODE_DIR/<pid>.found (default ~/.mono/exitcodes), which tells a stand-in program (msiexec) that a watcher
 * has its window and will wait on it. ExitWindowsEx reboots nothing: it appends the request (time, flags,
 * reason) to the file named by EXITWINDOWS_LOG (default ~/.mono/exitwindows.log). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* The few Xlib entry points used, declared here so that only the X11 runtime library is needed. */
typedef struct _XDisplay Display;
typedef unsigned long Window, Atom;
typedef int Bool;
typedef struct { char *res_name; char *res_class; } XClassHint;
typedef struct { int type; Display *display; unsigned long serial; unsigned char error_code, request_code, minor_code; unsigned long resourceid; } XErrorEvent;
typedef int (*XErrorHandler)(Display *, XErrorEvent *);
extern Display *XOpenDisplay(const char *name);
extern Window XDefaultRootWindow(Display *dpy);
extern int XQueryTree(Display *dpy, Window w, Window *root, Window *parent, Window **children, unsigned *count);
extern int XGetClassHint(Display *dpy, Window w, XClassHint *hint);
extern int XFetchName(Display *dpy, Window w, char **name);
extern int XFree(void *data);
extern int XSync(Display *dpy, Bool discard);
extern XErrorHandler XSetErrorHandler(XErrorHandler handler);
extern int XGrabServer(Display *dpy);
extern int XUngrabServer(Display *dpy);
extern Atom XInternAtom(Display *dpy, const char *name, Bool only_if_exists);
extern int XGetWindowProperty(Display *dpy, Window w, Atom property, long offset, long length, Bool del, Atom req_type,
	Atom *actual_type, int *actual_format, unsigned long *nitems, unsigned long *bytes_after, unsigned char **prop);
#define False 0
#define Success 0
#define XA_CARDINAL ((Atom)6)
#define DefaultRootWindow(dpy) XDefaultRootWindow(dpy)

static Display *display(void)
{
	static Display *dpy;
	if (!dpy)
		dpy = XOpenDisplay(NULL);
	return dpy;
}

static int matches(Display *Dpy, Window W, const char *ClassName, const char *WindowName)
{
	int ok = 1;
	if (ClassName) {
		XClassHint hint = { 0 };
		ok = XGetClassHint(Dpy, W, &hint) &&
			((hint.res_class && strcmp(hint.res_class, ClassName) == 0) ||
			 (hint.res_name && strcmp(hint.res_name, ClassName) == 0));
		if (hint.res_name) XFree(hint.res_name);
		if (hint.res_class) XFree(hint.res_class);
	}
	if (ok && WindowName) {
		char *name = NULL;
		XFetchName(Dpy, W, &name);
		ok = strcmp(name ? name : "", WindowName) == 0;
		if (name) XFree(name);
	}
	return ok;
}

static Window search(Display *Dpy, Window Parent, const char *ClassName, const char *WindowName)
{
	Window root, parent, *children = NULL, found = 0;
	unsigned n = 0;
	if (!XQueryTree(Dpy, Parent, &root, &parent, &children, &n))
		return 0;
	for (unsigned i = 0; i < n && !found; i++)
		if (matches(Dpy, children[i], ClassName, WindowName))
			found = children[i];
	for (unsigned i = 0; i < n && !found; i++)
		found = search(Dpy, children[i], ClassName, WindowName);
	if (children)
		XFree(children);
	return found;
}

static int ignore_errors(Display *Dpy, XErrorEvent *Err)
{
	return 0;
}

static int window_pid(Display *Dpy, Window W)
{
	Atom type;
	int format, pid = 0;
	unsigned long count, after;
	unsigned char *data = NULL;
	if (XGetWindowProperty(Dpy, W, XInternAtom(Dpy, "_NET_WM_PID", False), 0, 1, False,
			XA_CARDINAL, &type, &format, &count, &after, &data) == Success && data && count == 1)
		pid = (int)*(unsigned long *)data;
	if (data)
		XFree(data);
	return pid;
}

void *FindWindow(const char *ClassName, const char *WindowName)
{
	Display *dpy = display();
	Window w;
	int pid;
	if (!dpy)
		return NULL;
	XErrorHandler old = XSetErrorHandler(ignore_errors);
	XGrabServer(dpy);
	XSync(dpy, False);
	w = search(dpy, DefaultRootWindow(dpy), ClassName, WindowName);
	if (w && (pid = window_pid(dpy, w)) > 0) {
		char path[4096];
		const char *dir = getenv("EXITCODE_DIR");
		FILE *f;
		if (dir && *dir)
			snprintf(path, sizeof path, "%s/%d.found", dir, pid);
		else
			snprintf(path, sizeof path, "%s/.mono/exitcodes/%d.found", getenv("HOME") ? getenv("HOME") : ".", pid);
		if ((f = fopen(path, "w")))
			fclose(f);
	}
	XUngrabServer(dpy);
	XSync(dpy, False);
	XSetErrorHandler(old);
	return (void *)w;
}

int GetWindowThreadProcessId(void *Wnd, int *ProcessId)
{
	Display *dpy = display();
	int pid;
	if (!dpy || !Wnd)
		return 0;
	XErrorHandler old = XSetErrorHandler(ignore_errors);
	pid = window_pid(dpy, (Window)Wnd);
	XSetErrorHandler(old);
	if (pid <= 0)
		return 0;
	if (ProcessId)
		*ProcessId = pid;
	return pid;
}

int ExitWindowsEx(unsigned Flags, unsigned Reason)
{
	char path[4096];
	const char *env = getenv("EXITWINDOWS_LOG");
	FILE *f;
	if (env && *env)
		snprintf(path, sizeof path, "%s", env);
	else
		snprintf(path, sizeof path, "%s/.mono/exitwindows.log", getenv("HOME") ? getenv("HOME") : ".");
	f = fopen(path, "a");
	if (!f)
		return 0;
	fprintf(f, "%ld ExitWindowsEx flags=0x%x reason=0x%x\n", (long)time(NULL), Flags, Reason);
	fclose(f);
	return 1;
}
