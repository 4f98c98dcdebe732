/*
 * Forces a fresh Wi-Fi scan on every wireless interface through the native WLAN API. ForceWlanScan
 * opens a client handle, asks for the interface list, walks that unmanaged buffer by hand to get
 * each interface's GUID, and asks each one to scan. Any non-zero return code becomes an exception.
 * The list buffer and the client handle are released in a finally block even when a scan fails.
 */
using System;
using System.Runtime.InteropServices;

namespace ESP_Data_Fetch
{
    public class WlanManager
    {
        [DllImport("Wlanapi.dll", SetLastError = true)]
        public static extern int WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("Wlanapi.dll", SetLastError = true)]
        public static extern int WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport("Wlanapi.dll", SetLastError = true)]
        public static extern int WlanScan(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, IntPtr pIeData, IntPtr pReserved);

        [DllImport("Wlanapi.dll")]
        public static extern void WlanFreeMemory(IntPtr pMemory);

        [DllImport("Wlanapi.dll", SetLastError = true)]
        public static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        /// <summary>
        /// Marshalled size is 16 bytes of Guid, 512 bytes for 256 Unicode characters, and a 4-byte
        /// int, so 532 bytes per entry; ForceWlanScan uses this size as the stride through the
        /// native array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_INTERFACE_INFO
        {
            public Guid InterfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strInterfaceDescription;
            public int isState;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_INTERFACE_INFO_LIST
        {
            public int dwNumberOfItems;
            public int dwIndex;
            public WLAN_INTERFACE_INFO[] InterfaceInfo;
        }

        public static void ForceWlanScan()
        {
            IntPtr clientHandle;
            uint negotiatedVersion;
            // The open happens before the try block, so a failed open throws without reaching the
            // finally that closes the handle.
            if (WlanOpenHandle(2, IntPtr.Zero, out negotiatedVersion, out clientHandle) != 0)
                throw new Exception("WlanOpenHandle failed");

            IntPtr interfaceListPtr = IntPtr.Zero;
            try
            {
                if (WlanEnumInterfaces(clientHandle, IntPtr.Zero, out interfaceListPtr) != 0)
                    throw new Exception("WlanEnumInterfaces failed");

                // The native list begins with two 4-byte ints (item count, then index), so the
                // count is read at offset 0 and the entries begin at offset 8.
                int count = Marshal.ReadInt32(interfaceListPtr, 0);
                IntPtr info = interfaceListPtr + 8;

                for (int i = 0; i < count; i++)
                {
                    // Entry i is read at base + 8 + i * 532, so the second interface (i = 1)
                    // starts at offset 540.
                    WLAN_INTERFACE_INFO ifInfo = (WLAN_INTERFACE_INFO)Marshal.PtrToStructure(info + i * Marshal.SizeOf(typeof(WLAN_INTERFACE_INFO)), typeof(WLAN_INTERFACE_INFO));

                    // One failed scan throws out of the loop, so later interfaces are not scanned,
                    // but the finally block still frees the list and closes the handle.
                    if (WlanScan(clientHandle, ref ifInfo.InterfaceGuid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
                        throw new Exception("WlanScan failed");
                }
            }
            finally
            {
                if (interfaceListPtr != IntPtr.Zero)
                    WlanFreeMemory(interfaceListPtr);
                WlanCloseHandle(clientHandle, IntPtr.Zero);
            }
        }
    }

}
