/* Stand-in for kernel32's system queries that Setup makes: GetVersionEx (the Windows version it reports
 * comes from the environment variable WINDOWS_VERSION, "major.minor.build[.spmajor[.spminor]]", default
 * 10.0.19045, so a requirements check can be made to fail), IsWow64Process (a 32-bit process on a 64-bit
 * kernel), GetModuleHandle/GetProcAddress (the loaded lib<name>.so standing in for <name>.dll, through
 * dlopen/dlsym) and GetShortPathName (Linux has no 8.3 names: the short name of an existing path is the
 * path itself, matched ignoring case as Windows does). ANSI strings arrive as UTF-8 char*. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <dirent.h>
#include <dlfcn.h>
#include <libgen.h>
#include <sys/stat.h>
#include <sys/utsname.h>

typedef struct {
	int dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
	char szCSDVersion[128];
	unsigned short wServicePackMajor, wServicePackMinor, wSuiteMask;
	unsigned char wProductType, wReserved;
} OSVERSIONINFOEXA;

int GetVersionEx(OSVERSIONINFOEXA *Info)
{
	const char *env = getenv("WINDOWS_VERSION");
	int v[5] = { 10, 0, 19045, 0, 0 };
	if (!Info || (Info->dwOSVersionInfoSize != sizeof *Info && Info->dwOSVersionInfoSize != 148))
		return 0;
	if (env && *env)
		sscanf(env, "%d.%d.%d.%d.%d", &v[0], &v[1], &v[2], &v[3], &v[4]);
	Info->dwMajorVersion = v[0];
	Info->dwMinorVersion = v[1];
	Info->dwBuildNumber = v[2];
	Info->dwPlatformId = 2; /* VER_PLATFORM_WIN32_NT */
	if (v[3] > 0)
		snprintf(Info->szCSDVersion, sizeof Info->szCSDVersion, "Service Pack %d", v[3]);
	else
		Info->szCSDVersion[0] = 0;
	if (Info->dwOSVersionInfoSize == sizeof *Info) {
		Info->wServicePackMajor = (unsigned short)v[3];
		Info->wServicePackMinor = (unsigned short)v[4];
		Info->wSuiteMask = 0;
		Info->wProductType = 1; /* VER_NT_WORKSTATION */
		Info->wReserved = 0;
	}
	return 1;
}

int IsWow64Process(void *Process, int *Wow64)
{
	struct utsname u;
	if (!Wow64 || uname(&u) != 0)
		return 0;
	*Wow64 = sizeof(void *) == 4 && strstr(u.machine, "64") != NULL;
	return 1;
}

void *GetModuleHandle(const char *Name)
{
	char lib[512], base[512], *dot;
	Dl_info self;
	if (!Name)
		return dlopen(NULL, RTLD_LAZY);
	snprintf(base, sizeof base, "%s", Name);
	dot = strrchr(base, '.');
	if (dot && strcasecmp(dot, ".dll") == 0)
		*dot = 0;
	for (char *p = base; *p; p++)
		if (*p >= 'A' && *p <= 'Z')
			*p += 'a' - 'A';
	snprintf(lib, sizeof lib, "lib%s.so", base);
	if (dladdr((void *)GetModuleHandle, &self) && self.dli_fname) {
		char own[4096];
		snprintf(own, sizeof own, "%s", self.dli_fname);
		if (strcmp(basename(own), lib) == 0)
			return dlopen(self.dli_fname, RTLD_LAZY | RTLD_NOLOAD);
	}
	return dlopen(lib, RTLD_LAZY | RTLD_NOLOAD);
}

void *GetProcAddress(void *Module, const char *ProcName)
{
	if (!Module || !ProcName)
		return NULL;
	return dlsym(Module, ProcName);
}

/* Backslashes become slashes and each missing component is looked up ignoring case (profile.c too). */
int resolve_path(const char *In, char *Out, size_t Size)
{
	char tmp[4096], *comp, *save = NULL;
	struct stat st;
	snprintf(tmp, sizeof tmp, "%s", In);
	for (char *p = tmp; *p; p++)
		if (*p == '\\')
			*p = '/';
	snprintf(Out, Size, "%s", tmp[0] == '/' ? "/" : "");
	for (comp = strtok_r(tmp, "/", &save); comp; comp = strtok_r(NULL, "/", &save)) {
		char cand[4096];
		size_t n = strlen(Out);
		const char *sep = (n && Out[n - 1] != '/') ? "/" : "";
		snprintf(cand, sizeof cand, "%s%s%s", Out, sep, comp);
		if (stat(cand, &st) != 0) {
			DIR *d = opendir(n ? Out : ".");
			struct dirent *e;
			while (d && (e = readdir(d)))
				if (strcasecmp(e->d_name, comp) == 0) {
					snprintf(cand, sizeof cand, "%s%s%s", Out, sep, e->d_name);
					break;
				}
			if (d)
				closedir(d);
		}
		snprintf(Out, Size, "%s", cand);
	}
	return stat(Out, &st) == 0;
}

int GetShortPathName(const char *LongPath, char *ShortPath, int Size)
{
	char real[4096];
	int len;
	if (!LongPath || !resolve_path(LongPath, real, sizeof real))
		return 0;
	len = (int)strlen(real);
	if (!ShortPath || Size <= len)
		return len + 1;
	memcpy(ShortPath, real, (size_t)len + 1);
	return len;
}
