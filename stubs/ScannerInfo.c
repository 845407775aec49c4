// Stand-in for the scanner maker's ScannerInfo.dll on Linux
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <uchar.h>

// Within the wrapper's 256 characters
static void narrow(const char16_t *w, char *s)
{
    int i = 0;
    for (; w[i] && i < 255; i++)
        s[i] = w[i];
    s[i] = 0;
}

static void widen(const char *s, char16_t *w)
{
    int i = 0;
    for (; s[i] && i < 255; i++)
        w[i] = (unsigned char)s[i];
    w[i] = 0;
}

int GetScannerInfo(const char16_t *sectionName, char16_t *driverName, int *vid, int *pid, char16_t *ipOrNodeName, int *connectionType)
{
    char want[260] = "[", line[512];
    int in = 0, found = 0;
    FILE *f = fopen("ScannerInfo.ini", "r");
    if (!f)
        return 0;
    narrow(sectionName, want + 1);
    strcat(want, "]");
    while (fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[')
            found |= in = !strcmp(line, want);
        else if (in)
        {
            sscanf(line, "VID=%x", (unsigned *)vid);
            sscanf(line, "PID=%x", (unsigned *)pid);
            sscanf(line, "ConnectionType=%d", connectionType);
            if (!strncmp(line, "DriverName=", 11))
                widen(line + 11, driverName);
            if (!strncmp(line, "IPOrNodeName=", 13))
                widen(line + 13, ipOrNodeName);
        }
    }
    fclose(f);
    return found;
}

// Arguments reach the shell as variables
int IsWinUSBDeviceOnline(int vid, int pid)
{
    char ids[10];
    snprintf(ids, sizeof ids, "%04x\n%04x", vid, pid);
    setenv("SCANNERINFO_IDS", ids, 1);
    return !system("for d in \"${SCANNERINFO_USB:-/sys/bus/usb/devices}\"/*; do [ \"$(cat \"$d/idVendor\" \"$d/idProduct\")\" = \"$SCANNERINFO_IDS\" ] && exit; done 2>/dev/null; exit 1");
}

int IsNetDeviceOnline(const char16_t *destination)
{
    char name[256];
    narrow(destination, name);
    setenv("SCANNERINFO_PING", name, 1);
    return !system("ping -c 1 -W 1 -- \"$SCANNERINFO_PING\" >/dev/null 2>&1");
}
