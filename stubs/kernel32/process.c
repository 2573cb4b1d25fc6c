/* Stand-in for kernel32's WaitForSingleObject, GetExitCodeProcess and CloseHandle as Setup uses them:
 * on the process handles Mono hands out (Process.Handle: a Mono handle, signalled once Mono has waited
 * for the process, whose data starts with the pid, a child flag and the exit status) and on the token
 * handles of the advapi32 stand-in. A process is waited on until it is gone; unless Mono has its exit
 * status, its exit code is the one the stand-in programs (msiexec, the Windows Installer update) leave in
 * EXITCODE_DIR/<pid> (default ~/.mono/exitcodes), as Linux keeps none for a process once reaped. */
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
	int *specific; /* pid, child, exitstatus */
} MonoHandle;

static MonoHandle *as_process(void *Handle)
{
	MonoHandle *h = Handle;
	if (!h || h->type != MONO_HANDLE_PROCESS || !h->specific || h->specific[0] <= 0)
		return NULL;
	return h;
}

/* A process is gone when it no longer exists or is a zombie. */
static int process_gone(int Pid)
{
	char path[64], buf[512], *p;
	FILE *f;
	if (kill(Pid, 0) != 0 && errno == ESRCH)
		return 1;
	snprintf(path, sizeof path, "/proc/%d/stat", Pid);
	f = fopen(path, "r");
	if (!f)
		return 1;
	p = fgets(buf, sizeof buf, f);
	fclose(f);
	p = p ? strrchr(buf, ')') : NULL;
	return p && p[1] == ' ' && p[2] == 'Z';
}

static int is_done(MonoHandle *H)
{
	return H->signalled || process_gone(H->specific[0]);
}

unsigned WaitForSingleObject(void *Handle, unsigned Milliseconds)
{
	MonoHandle *h = as_process(Handle);
	struct timespec step = { 0, 20 * 1000000 };
	unsigned waited = 0;
	if (!h)
		return WAIT_FAILED;
	while (!is_done(h)) {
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
	const char *dir = getenv("EXITCODE_DIR");
	FILE *f;
	int ok;
	if (!h || !ExitCode)
		return 0;
	if (!is_done(h)) {
		*ExitCode = STILL_ACTIVE;
		return 1;
	}
	if (h->signalled) {
		*ExitCode = h->specific[2];
		return 1;
	}
	if (dir && *dir)
		snprintf(path, sizeof path, "%s/%d", dir, h->specific[0]);
	else
		snprintf(path, sizeof path, "%s/.mono/exitcodes/%d", getenv("HOME") ? getenv("HOME") : ".", h->specific[0]);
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
