/* Stand-in for Windows' kernel32.dll off Windows: only GetDiskFreeSpaceEx, which
   MyTools.MyIO.FreeSpace2 calls, answered from statvfs(). MyTools.dll.config maps
   kernel32.dll to this library under Mono. */
#include <sys/statvfs.h>

int GetDiskFreeSpaceEx(const char *directoryName, long long *freeBytesAvailable,
                       long long *totalNumberOfBytes, long long *totalNumberOfFreeBytes)
{
    struct statvfs s;
    if (statvfs(directoryName, &s) != 0)
        return 0;
    *freeBytesAvailable = (long long)s.f_bavail * s.f_frsize;
    *totalNumberOfBytes = (long long)s.f_blocks * s.f_frsize;
    *totalNumberOfFreeBytes = (long long)s.f_bfree * s.f_frsize;
    return 1;
}
