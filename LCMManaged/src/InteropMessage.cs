using System;
using System.Runtime.InteropServices;

namespace LCMManaged
{
    /// <summary>
    /// Calls into the operating system (coredll.dll) and the IP helper (iphlpapi.dll).
    /// </summary>
    public static class InteropMessage
    {
        /// <summary>
        /// LocalAlloc flags: fixed memory, zero initialized.
        /// </summary>
        public const int LPTR = 0x0040;
        /// <summary>
        /// Return value of the IP helper calls on success.
        /// </summary>
        public const int IP_SUCCESS = 0;
        private const int SIPF_OFF = 0x00000000;
        private const int SIPF_ON = 0x00000001;
        private const int MAX_ADAPTER_NAME = 128;

        /// <summary>
        /// Adapter index and name as IpReleaseAddress and IpRenewAddress take them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct IP_ADAPTER_INDEX_MAP
        {
            public int Index;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_NAME)]
            public string Name;
        }

        [DllImport("coredll.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("coredll.dll")]
        public static extern bool SetForegroundWindow(int hWnd);
        [DllImport("coredll.dll")]
        private static extern bool SipShowIM(int dwFlag);
        [DllImport("coredll.dll")]
        public static extern IntPtr LocalAlloc(int uFlags, int uBytes);
        [DllImport("coredll.dll")]
        public static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("iphlpapi.dll")]
        public static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref int pOutBufLen);
        [DllImport("iphlpapi.dll")]
        public static extern int IpReleaseAddress(ref IP_ADAPTER_INDEX_MAP AdapterInfo);
        [DllImport("iphlpapi.dll")]
        public static extern int IpRenewAddress(ref IP_ADAPTER_INDEX_MAP AdapterInfo);

        /// <summary>
        /// Shows or hides the soft input panel.
        /// </summary>
        public static void ShowSIP(bool show)
        {
            SipShowIM(show ? SIPF_ON : SIPF_OFF);
        }

        /// <summary>
        /// Hides a tree node's check box, so that it cannot be checked. The desktop TreeView has no
        /// per-node check box to hide (the TVM_SETITEM state image), so its check is refused.
        /// </summary>
        public static void HideCheckBox(System.Windows.Forms.TreeView treeView, System.Windows.Forms.TreeNode node)
        {
            treeView.BeforeCheck += delegate(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
            {
                if (e.Node == node)
                {
                    e.Cancel = true;
                }
            };
        }
    }

    /// <summary>
    /// One IP address of an adapter as GetAdaptersInfo lists it.
    /// </summary>
    public class IP_ADDR_STRING
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct Native
        {
            public IntPtr Next;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string IpAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string IpMask;
            public uint Context;
        }

        public string IpAddress;
        public string IpMask;

        internal IP_ADDR_STRING(Native native)
        {
            IpAddress = native.IpAddress;
            IpMask = native.IpMask;
        }
    }

    /// <summary>
    /// One adapter record of the list GetAdaptersInfo writes into a buffer; Next reads the
    /// record the native Next pointer leads to.
    /// </summary>
    public class IP_ADAPTER_INFO
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct Native
        {
            public IntPtr Next;
            public uint ComboIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string AdapterName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            public string Description;
            public uint AddressLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Address;
            public uint Index;
            public uint Type;
            public uint DhcpEnabled;
            public IntPtr CurrentIpAddress;
            public IP_ADDR_STRING.Native IpAddressList;
        }

        private IntPtr _next;
        public string AdapterName;
        public uint Index;
        public IP_ADDR_STRING IpAddressList;

        public IP_ADAPTER_INFO(IntPtr basePtr, int offset)
        {
            Native native = (Native)Marshal.PtrToStructure(new IntPtr(basePtr.ToInt64() + offset), typeof(Native));
            _next = native.Next;
            AdapterName = native.AdapterName;
            Index = native.Index;
            IpAddressList = new IP_ADDR_STRING(native.IpAddressList);
        }

        public IP_ADAPTER_INFO Next
        {
            get
            {
                if (_next == IntPtr.Zero)
                    return null;
                return new IP_ADAPTER_INFO(_next, 0);
            }
        }
    }
}
