/* Stand-in for the user32 call of this program, for Mono on this machine. */

/* The window manager brings windows forward itself here; the call succeeds. */
int SetForegroundWindow(void *hWnd)
{
	return 1;
}
