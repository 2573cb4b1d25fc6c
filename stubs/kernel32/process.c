/* Stand-in for kernel32's WaitForSingleObject, GetExitCodeProcess and CloseHandle as Setup uses them:
 * on the process handles Mono hands out (Process.Handle: a Mono handle whose data starts with the pid) and
 * on the token handles of the advapi32 stand-in. A process is waited on until it is gone (the handle's
 * signalled flag is not read: it was seen set while the process still ran); its exit code is the one the
 * stand-in programs (msiexec, the Windows Installer update) leave in EXITCODE_DIR/<pid> (default
 * ~/.mono/exitcodes), as Linux keeps none for a process once reaped. A wait leaves EXITCODE_DIR/<pid>.waited,
 * which tells a stand-in program that its watcher holds its handle. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <errno.h>
#include <signal.h>
#include <time.h>
#include <pthread.h>

#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 258u
#define WAIT_FAILED 0xFFFFFFFFu
#define STILL_ACTIVE 259
#define MONO_HANDLE_PROCESS 4
#define TOKEN_MAGIC 0x4e4b4f54 /* "TOKN", see advapi32 */

typedef struct {
	int type;
	unsigned ref;
	volatile int signalled;
	int in_use;
	pthread_mutex_t signal_mutex;
	pthread_cond_t signal_cond;
	int *specific; /* pid, ... */
} MonoHandle;

static MonoHandle *as_process(void *Handle)
{
	MonoHandle *h = Handle;
	if (!h || h->type != MONO_HANDLE_PROCESS || !h->specific || h->specific[0] <= 0)
		return NULL;
	return h;
}

static int no_such_process(int Pid)
{
	return kill(Pid, 0) != 0 && errno == ESRCH;
}

/* A process has ended when it no longer exists or is a zombie. When its state cannot be read, it is asked
 * again whether it exists: it may have been reaped meanwhile, or the read was interrupted. */
static int process_ended(int Pid)
{
	char path[64], buf[512], *p;
	FILE *f;
	if (no_such_process(Pid))
		return 1;
	snprintf(path, sizeof path, "/proc/%d/stat", Pid);
	f = fopen(path, "r");
	if (!f)
		return no_such_process(Pid);
	p = fgets(buf, sizeof buf, f);
	fclose(f);
	if (!p)
		return no_such_process(Pid);
	p = strrchr(buf, ')');
	return p && p[1] == ' ' && p[2] == 'Z';
}

/* A process seen ended stays gone: while a process ended, its state was seen to look alive again for a moment. */
static int process_gone(int Pid)
{
	static volatile int gone_pid;
	if (Pid != gone_pid && process_ended(Pid))
		gone_pid = Pid;
	return Pid == gone_pid;
}

/* EXITCODE_DIR/<pid><suffix> */
static void code_path(char *Path, size_t Size, int Pid, const char *Suffix)
{
	const char *dir = getenv("EXITCODE_DIR");
	if (dir && *dir)
		snprintf(Path, Size, "%s/%d%s", dir, Pid, Suffix);
	else
		snprintf(Path, Size, "%s/.mono/exitcodes/%d%s", getenv("HOME") ? getenv("HOME") : ".", Pid, Suffix);
}

unsigned WaitForSingleObject(void *Handle, unsigned Milliseconds)
{
	MonoHandle *h = as_process(Handle);
	struct timespec step = { 0, 20 * 1000000 };
	unsigned waited = 0;
	char path[4096];
	FILE *f;
	if (!h)
		return WAIT_FAILED;
	code_path(path, sizeof path, h->specific[0], ".waited");
	f = fopen(path, "w");
	if (f)
		fclose(f);
	while (!process_gone(h->specific[0])) {
		if (Milliseconds != 0xFFFFFFFFu && waited >= Milliseconds)
			return WAIT_TIMEOUT;
		nanosleep(&step, NULL);
		waited += 20;
	}
	return WAIT_OBJECT_0;
}

int GetExitCodeProcess(void *Handle, int *ExitCode)
{
	MonoHandle *h = as_process(Handle);
	char path[4096];
	FILE *f;
	int ok;
	if (!h || !ExitCode)
		return 0;
	if (!process_gone(h->specific[0])) {
		*ExitCode = STILL_ACTIVE;
		return 1;
	}
	code_path(path, sizeof path, h->specific[0], "");
	f = fopen(path, "r");
	if (!f)
		return 0;
	ok = fscanf(f, "%d", ExitCode) == 1;
	fclose(f);
	return ok;
}

int CloseHandle(void *Handle)
{
	int *token = Handle;
	if (token && token[0] == TOKEN_MAGIC) {
		token[0] = 0;
		free(token);
		return 1;
	}
	return as_process(Handle) != NULL;
}
