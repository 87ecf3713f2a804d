/* Stand-in for the device's CoreDll.dll, with only CreateProcess and CloseHandle, which the
   launcher calls. CreateProcess starts imageName ('\' read as '/') as a new process, with
   cmdLine as its argument when that is not empty, and fills pi with the new process's id.
   Non-zero on success, 0 on failure. */
#include <spawn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

extern char **environ;

typedef struct { intptr_t hProcess; intptr_t hThread; int ProcessId; int ThreadId; } ProcessInfo;

int CreateProcess(const char *imageName, const char *cmdLine, void *processAttributes,
	void *threadAttributes, int inheritHandles, int creationFlags, void *environment,
	void *currentDir, unsigned char *si, ProcessInfo *pi)
{
	char *path = strdup(imageName);
	char *argv[3] = { path, NULL, NULL };
	pid_t pid;
	int rc;
	for (char *c = path; *c; c++)
		if (*c == '\\')
			*c = '/';
	if (cmdLine && *cmdLine)
		argv[1] = (char *)cmdLine;
	rc = posix_spawn(&pid, path, NULL, NULL, argv, environ);
	free(path);
	if (rc != 0)
		return 0;
	pi->hProcess = pid;
	pi->ProcessId = pid;
	return 1;
}

/* The handles above are process ids, which hold nothing open here: closing one releases nothing. */
int CloseHandle(intptr_t handle)
{
	return handle != 0;
}
