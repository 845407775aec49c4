/*
 * Reads a scanner's settings for a named section through a native library and checks whether a
 * scanner is reachable. GetScannerInformation has the native GetScannerInfo fill caller-allocated
 * buffers and out values, then copies them into a read-only ScannerInformation. The two IsOnline
 * overloads pass straight to native checks: one by vendor and product id, one by network
 * destination. No state is shared between calls.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ScannerInfoWrapper
{
    /// <summary>
    /// Instances only hold copied values; every native call is made through the static methods.
    /// </summary>
    public class ScannerInformation
    {
        // DLLImport for GetScannerInfo
        [DllImport("ScannerInfo.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool GetScannerInfo(
            string sectionName,
            StringBuilder driverName,
            out int vid,
            out int pid,
            StringBuilder ipOrNodeName,
            out int connectionType);

        // DLLImport for IsWinUSBDeviceOnline
        [DllImport("ScannerInfo.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool IsWinUSBDeviceOnline(int vid, int pid);

        // DLLImport for IsNetDeviceOnline
        [DllImport("ScannerInfo.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool IsNetDeviceOnline(string destination);

        // Properties
        public string SectionName { get; }
        /// <summary>
        /// Callers can pass VID and PID to IsOnline(int, int), or IPAddressOrNodeName to
        /// IsOnline(string), picking by IsUSB.
        /// </summary>
        public int VID { get; }
        public int PID { get; }
        public string IPAddressOrNodeName { get; }
        public bool IsUSB { get; }

        // Constructor
        public ScannerInformation(string sectionName, int vid, int pid, string ipOrNodeName, bool isUSB)
        {
            SectionName = sectionName;
            VID = vid;
            PID = pid;
            IPAddressOrNodeName = ipOrNodeName;
            IsUSB = isUSB;
        }

        // Static method to retrieve scanner information
        public static ScannerInformation GetScannerInformation(string sectionName)
        {
            // The native side writes text into these buffers, which start with a capacity of 256
            // characters and are marshaled as Unicode.
            StringBuilder driverName = new StringBuilder(256);
            StringBuilder ipOrNodeName = new StringBuilder(256);
            int vid, pid, connectionType;

            // On a false result nothing is read from the out values or buffers, so callers must
            // check for null.
            if (!GetScannerInfo(sectionName, driverName, out vid, out pid, ipOrNodeName, out connectionType))
            {
                return null; // Return null if the method fails
            }

            // A connectionType of 0 makes IsUSB true; any other value, such as 1, makes it false.
            return new ScannerInformation(
                sectionName,
                vid,
                pid,
                ipOrNodeName.ToString(),
                connectionType == 0 // 0 for USB
            );
        }

        // Static method to check if a WinUSB device is online
        public static bool IsOnline(int vid, int pid)
        {
            // Each call goes to the native library; results are not cached.
            return IsWinUSBDeviceOnline(vid, pid);
        }

        // Static method to check if a network device is online
        public static bool IsOnline(string destination)
        {
            return IsNetDeviceOnline(destination);
        }
    }
}
