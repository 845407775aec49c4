/*
 * Tests the ScannerInformation helpers: reading USB and network entries from a ScannerInfo.ini in
 * the working directory, detecting a USB device in a folder named by SCANNERINFO_USB, and checking
 * host reachability.
 */
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static ScannerInfoWrapper.ScannerInformation;

namespace ScannerInfoWrapper.Tests;

public class ScannerInformationTests
{
    /// <summary>
    /// Sets variables in the native process environment, which ties these tests to Linux with
    /// glibc.
    /// </summary>
    [DllImport("libc.so.6")]
    private static extern int setenv(string name, string value, int overwrite);

    [Fact]
    public void GetScannerInformationReadsSection()
    {
        File.WriteAllText("ScannerInfo.ini", "[U]\nVID=04A9\nPID=1909\n[N]\nIPOrNodeName=scan\nConnectionType=1");
        var usb = GetScannerInformation("U");
        var net = GetScannerInformation("N");
        Assert.Equal((0x04A9, 0x1909, true), (usb.VID, usb.PID, usb.IsUSB));
        Assert.Equal(("scan", false), (net.IPAddressOrNodeName, net.IsUSB));
        // A section name absent from the file yields null.
        Assert.Null(GetScannerInformation("X"));
    }

    [Fact]
    public void IsOnlineFindsUsbDevice()
    {
        var device = Directory.CreateTempSubdirectory().CreateSubdirectory("1-1").FullName;
        File.WriteAllText(device + "/idVendor", "04a9\n");
        File.WriteAllText(device + "/idProduct", "1909\n");
        // Points at the parent of the fake device folder, which holds lowercase hex IDs with
        // trailing newlines.
        setenv("SCANNERINFO_USB", device + "/..", 1);
        Assert.True(IsOnline(0x04A9, 0x1909));
        // Only the product ID differs, so both IDs must match.
        Assert.False(IsOnline(0x04A9, 0x190A));
    }

    [Fact]
    public void IsOnlinePingsDestination()
    {
        Assert.True(IsOnline("localhost"));
        // The reserved .invalid domain never resolves.
        Assert.False(IsOnline("scanner.invalid"));
    }
}
