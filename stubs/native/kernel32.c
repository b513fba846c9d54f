/* Stand-in for the kernel32 calls of this program, for Mono on this machine: the temporary folder and
   the system folder. */
#include <stdlib.h>
#include <string.h>

/* Writes the temporary folder, ending in a slash, and returns its length; when the buffer is too
   small, returns the length needed, as Windows does. */
int GetTempPathA(int nBufferLength, char *lpBuffer)
{
	const char *dir = getenv("TMPDIR");
	size_t n;
	if (dir == NULL || *dir == '\0')
		dir = "/tmp";
	n = strlen(dir);
	if (dir[n - 1] == '/')
		n--;
	if ((int)n + 2 > nBufferLength)
		return (int)n + 2;
	memcpy(lpBuffer, dir, n);
	lpBuffer[n] = '/';
	lpBuffer[n + 1] = '\0';
	return (int)n + 1;
}

/* The folder of the system's libraries, as the Windows system folder; its length, or the length
   needed when the buffer is too small. */
int GetSystemDirectoryA(char *lpBuffer, int nSize)
{
	const char *dir = "/usr/lib";
	int n = (int)strlen(dir);
	if (n + 1 > nSize)
		return n + 1;
	memcpy(lpBuffer, dir, n + 1);
	return n;
}
