/* Stand-in for advapi32's token privilege calls Setup makes before asking for a reboot: OpenProcessToken
 * gives a token handle (freed by the kernel32 stand-in's CloseHandle), LookupPrivilegeValue maps a
 * privilege name to its Windows LUID, AdjustTokenPrivileges enables or disables the named privileges in
 * the token when it was opened with TOKEN_ADJUST_PRIVILEGES. */
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define TOKEN_MAGIC 0x4e4b4f54
#define TOKEN_ADJUST_PRIVILEGES 0x20
#define SE_PRIVILEGE_ENABLED 2

typedef struct { int magic; int access; unsigned long long enabled; } Token;

#pragma pack(push, 4)
typedef struct { int Count; long long Luid; int Attr; } TOKEN_PRIVILEGES_1;
#pragma pack(pop)

static const char *privileges[] = { NULL, NULL, "SeCreateTokenPrivilege", "SeAssignPrimaryTokenPrivilege",
	"SeLockMemoryPrivilege", "SeIncreaseQuotaPrivilege", "SeMachineAccountPrivilege", "SeTcbPrivilege",
	"SeSecurityPrivilege", "SeTakeOwnershipPrivilege", "SeLoadDriverPrivilege", "SeSystemProfilePrivilege",
	"SeSystemtimePrivilege", "SeProfileSingleProcessPrivilege", "SeIncreaseBasePriorityPrivilege",
	"SeCreatePagefilePrivilege", "SeCreatePermanentPrivilege", "SeBackupPrivilege", "SeRestorePrivilege",
	"SeShutdownPrivilege", "SeDebugPrivilege", "SeAuditPrivilege", "SeSystemEnvironmentPrivilege",
	"SeChangeNotifyPrivilege", "SeRemoteShutdownPrivilege" };

int OpenProcessToken(void *Process, int Access, void **TokenHandle)
{
	Token *t;
	if (!Process || !TokenHandle)
		return 0;
	t = calloc(1, sizeof *t);
	t->magic = TOKEN_MAGIC;
	t->access = Access;
	*TokenHandle = t;
	return 1;
}

int LookupPrivilegeValue(const char *SystemName, const char *Name, long long *Luid)
{
	if (!Name || !Luid)
		return 0;
	for (int i = 2; i < (int)(sizeof privileges / sizeof privileges[0]); i++)
		if (strcasecmp(privileges[i], Name) == 0) {
			*Luid = i;
			return 1;
		}
	return 0;
}

int AdjustTokenPrivileges(void *TokenHandle, int DisableAll, TOKEN_PRIVILEGES_1 *NewState, int BufferLength,
	void *PreviousState, void *ReturnLength)
{
	Token *t = TokenHandle;
	if (!t || t->magic != TOKEN_MAGIC || !(t->access & TOKEN_ADJUST_PRIVILEGES))
		return 0;
	if (DisableAll) {
		t->enabled = 0;
		return 1;
	}
	if (!NewState)
		return 0;
	if (NewState->Count >= 1 && NewState->Luid > 0 && NewState->Luid < 64) {
		if (NewState->Attr & SE_PRIVILEGE_ENABLED)
			t->enabled |= 1ull << NewState->Luid;
		else
			t->enabled &= ~(1ull << NewState->Luid);
	}
	return 1;
}
