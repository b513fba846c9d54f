/* Stand-in for the winmm sound calls of this program, for Mono on this machine: there is no sound
   device, so nothing is played, and the calls succeed. */

int sndPlaySoundA(const char *lpszSoundName, int uFlags)
{
	return 1;
}

int PlaySound(const void *pszSound, void *hMod, unsigned int fdwSound)
{
	return 1;
}
