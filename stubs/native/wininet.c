/* Stand-in for the wininet call of this program, for Mono on this machine: connected when the
   machine has a default route. */
#include <stdio.h>
#include <string.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *lpdwFlags, int dwReserved)
{
	char line[256], iface[64];
	unsigned long dest;
	int connected = 0;
	FILE *routes = fopen("/proc/net/route", "r");
	*lpdwFlags = 0;
	if (routes == NULL)
		return 0;
	while (fgets(line, sizeof line, routes) != NULL)
	{
		if (sscanf(line, "%63s %lx", iface, &dest) == 2 && dest == 0 && strcmp(iface, "lo") != 0)
			connected = 1;
	}
	fclose(routes);
	if (connected)
		*lpdwFlags = INTERNET_CONNECTION_LAN;
	return connected;
}
