using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Taldavia.Bluetooth
{
    /// <summary>
    /// P/Invoke declarations for the Bluetooth SDK plus wrappers that convert arrays, addresses and
    /// callbacks between the managed and native forms.
    /// </summary>
    public class SDKBT
    {

        /// <summary>
        /// The Bluetooth stack's SDK library, looked up by file name only on the normal DLL search
        /// path at run time.
        /// </summary>
        private const string BluetoothSdkDll = "LrdBTSDK.dll";

        /*  Sizes of the fixed buffers in the SDK's structures (characters or entries). */
        public const int BT_MAX_NAME_LENGTH = 248;
        public const int BT_MAX_SERVICE_NAME_LENGTH = 64;
        public const int BT_MAX_PATH_LENGTH = 260;
        public const int BT_ADDRESS_LENGTH = 6;
        public const int BT_MAX_SDP_RESULTS = 20;
        public const int BT_MAX_CONNECTIONS = 20;
        /// <summary>
        /// 17 characters for "xx:xx:xx:xx:xx:xx" plus the terminating zero.
        /// </summary>
        public const int BT_MAX_ADDRESS_STRING = 18;

        /* Enums */

        /// <summary>
        /// Every SDK call returns one of these. Success is spelled several ways by the callers; all
        /// the spellings are the same value.
        /// </summary>
        public enum LRDBTERR : int
        {
            /// <summary>
            /// All these names share the value 0, so a C# switch can list only one of them;
            /// comparing against any of them is the same test.
            /// </summary>
            SUCCESS = 0,
            LRDBTERR_SUCCESS = SUCCESS,
            LRDBT_SUCCESS = SUCCESS,
            LRDBT_OK = SUCCESS,
            NO_ERROR = SUCCESS,
            NOERROR = SUCCESS,
            Success = SUCCESS,
            LRDBT_FAIL = 1,                 /* the operation could not be started or failed */
            LRDBT_INVALID_PARAMETER = 2,    /* a name, address or buffer is not valid */
            LRDBT_RADIO_DISABLED = 3,       /* the radio is off */
            LRDBT_NOT_FOUND = 4,            /* no such device, service or port */
            LRDBT_NOT_PAIRED = 5,           /* the remote device is not paired */
            LRDBT_SERVICE_NOT_AVAILABLE = 6,/* the remote device is out of range or lacks the service */
            LRDBT_FILE_NOT_FOUND = 7,       /* the file to send does not exist */
            RFCOMM_PORT_NOT_AVAILABLE = 8   /* the server name or port is already taken */
        }

        /// <summary>
        /// Service classes by their 16-bit SDP UUID. The callers name the same service in several
        /// families; each family's name is an alias of the one UUID.
        /// </summary>
        public enum BT_SERVICE_TYPE : int
        {
            BT_SERVICE_SPP = 0x1101,        /* Serial Port */
            BT_SERVICE_OPP = 0x1105,        /* OBEX Object Push */
            BT_SERVICE_FTP = 0x1106,        /* OBEX File Transfer */
            BT_SERVICE_HSP = 0x1108,        /* Headset */
            BT_SERVICE_A2DP_SINK = 0x110B,  /* Audio Sink */
            BT_SERVICE_PANU = 0x1115,       /* PAN User */
            BT_SERVICE_NAP = 0x1116,        /* Network Access Point */
            BT_SERVICE_GN = 0x1117,         /* Group Ad-hoc Network */
            BT_SERVICE_HFP = 0x111E,        /* Handsfree */
            BT_SERVICE_HID = 0x1124,        /* Human Interface Device */
            BT_SERVICE_HSP_HS = 0x1131,     /* Headset - HS */

            /// <summary>
            /// The aliases share values, so ToString on a service type may print any one of the
            /// names for that UUID, not necessarily the one the caller used.
            /// </summary>
            BT_SERVICE_DIRECT_PRINTING = BT_SERVICE_OPP,
            BT_SERVICE_DIRECT_PRINTING_REFERENCE_OBJECTS = BT_SERVICE_FTP,
            BT_SERVICE_HEADSET = BT_SERVICE_HSP,
            BT_SERVICE_HANDSFREE = BT_SERVICE_HFP,
            BT_SERVICE_HEADSET_INBOUND = BT_SERVICE_HSP_HS,

            BT_SERVICE_TYPE_SERIAL_PORT = BT_SERVICE_SPP,
            BT_SERVICE_TYPE_OBJECT_PUSH = BT_SERVICE_OPP,
            BT_SERVICE_TYPE_FTP = BT_SERVICE_FTP,
            BT_SERVICE_TYPE_PAN = BT_SERVICE_NAP,
            BT_SERVICE_TYPE_HID = BT_SERVICE_HID,

            PROFILE_SERVER = BT_SERVICE_SPP,
            OBEX_SERVER = BT_SERVICE_OPP,
            OBEX_FTP_SERVER = BT_SERVICE_FTP
        }

        /// <summary>
        /// Passed as int without explicit values, so the order fixes the numbers DISABLED = 0 to
        /// ENABLED_CONNECTED = 3; inserting a member shifts them.
        /// </summary>
        public enum BT_MODULE_STATE : int
        {
            DISABLED,               /* radio off */
            INITIALIZING,           /* radio on, not yet registered with the stack */
            ENABLED_DISCONNECTED,   /* registered, no remote connection */
            ENABLED_CONNECTED       /* registered, at least one remote service connected */
        }

        /// <summary>
        /// Numbered by order, 0 to 2; keep the order.
        /// </summary>
        public enum BT_STATUS_CHANGE : int
        {
            BT_PROFILE_DISCONNECTED,
            BT_PROFILE_CONNECTED,
            BT_PROFILE_RECONNECTED
        }

        public enum BT_INQUIRY_MODE : int
        {
            BT_INQUIRE_REGULAR
        }

        /// <summary>
        /// NONE = 0, LIAC = 1; the Seconds argument of LRD_BT_SetDiscoverability applies to LIAC.
        /// </summary>
        public enum BT_DISCOVERABLE_MODE : int
        {
            NONE,   /* not discoverable */
            LIAC    /* limited discoverable for the given seconds */
        }

        /* Structures (laid out as the native SDK's; strings are fixed, zero-terminated buffers) */

        [StructLayout(LayoutKind.Sequential)]
        public struct BT_ADDR
        {
            /// <summary>
            /// When the structure is marshalled, this array must be exactly 6 bytes long; the
            /// wrappers pass addresses through AddressBytes for that reason.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BT_ADDRESS_LENGTH)]
            public byte[] address;
        }

        /// <summary>
        /// Class of device, least significant byte first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BT_COD
        {
            public byte deviceClass0;
            public byte deviceClass1;
            public byte deviceClass2;
            public byte reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SDP_SERVICE
        {
            /// <summary>
            /// Holds the 16-bit UUID in a 32-bit field, e.g. 0x1101 for Serial Port.
            /// </summary>
            public uint serviceUUID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SDP_RESULTS
        {
            /// <summary>
            /// Only the first numSDPResults of the 20 entries are filled.
            /// </summary>
            public uint numSDPResults;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BT_MAX_SDP_RESULTS)]
            public SDP_SERVICE[] serviceResults;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BT_SERVICE
        {
            /// <summary>
            /// ByValTStr keeps room for the terminator, so a name longer than 63 characters is cut
            /// to 63.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = BT_MAX_SERVICE_NAME_LENGTH)]
            public string serviceName;
            public BT_SERVICE_TYPE serviceType;
            public uint isEnabled;          /* 1 = enabled */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = BT_MAX_PATH_LENGTH)]
            public string filePath;         /* folder of an object push / file transfer service */
            public uint portID;             /* COM port of a remote serial port service, channel of a local one */
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BT_DEVICE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = BT_MAX_NAME_LENGTH)]
            public string deviceName;
            public BT_ADDR deviceAddress;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BT_LOCAL_DEVICE_STATUS
        {
            public BT_ADDR deviceAddress;
            public BT_MODULE_STATE moduleState;
        }

        /// <summary>
        /// The arrays hold numConnections entries.
        /// </summary>
        public struct BT_REMOTE_DEVICE_STATUS
        {
            /// <summary>
            /// This managed form is never marshalled; _BT_REMOTE_DEVICE_STATUS is the one the SDK
            /// fills.
            /// </summary>
            public uint isConnected;                /* 1 = at least one service connected */
            public uint numConnections;
            public string[] connectedService;       /* names of the connected services */
            public uint[] isInitiatedConnection;    /* 1 = the remote side opened the connection */
            public int rssi;
            public string deviceName;
        }

        public struct BT_CONNECTION_STATUS
        {
            public BT_REMOTE_DEVICE_STATUS status;
            public BT_STATUS_CHANGE statusChange;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BT_INQUIRY_RESULT
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = BT_MAX_NAME_LENGTH)]
            public string deviceName;       /* "" when the device has no name */
            public BT_ADDR deviceAddress;
            public BT_COD deviceClass;
            public SDP_RESULTS servicesResult;
        }

        /// <summary>
        /// Results are cumulative: every callback of one inquiry holds all devices found so far;
        /// inquiryComplete is 1 on the last.
        /// </summary>
        public struct BT_INQUIRY_RESULTS
        {
            /// <summary>
            /// Equals results.Length after conversion.
            /// </summary>
            public uint numDevices;
            public BT_INQUIRY_RESULT[] results;
            public uint inquiryComplete;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BT_BONDING_RESULT
        {
            public uint bondingResult;      /* 0 = bonded */
            public BT_DEVICE btDevice;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BT_SERIAL_INFO
        {
            public uint portNumber;         /* n of COMn: */
            public uint inUse;              /* 1 = held by an open connection */
            public uint portType;           /* 0 = physical, 1 = virtual */
        }

        /* Native forms of the structures that hold arrays of strings or a variable count. */

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct _BT_REMOTE_DEVICE_STATUS
        {
            /// <summary>
            /// A native status holds at most 20 connections.
            /// </summary>
            public uint isConnected;
            public uint numConnections;
            /// <summary>
            /// 20 fixed slots of 64 bytes, 1280 bytes in all; each name is zero-terminated inside
            /// its slot.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BT_MAX_CONNECTIONS * BT_MAX_SERVICE_NAME_LENGTH)]
            public byte[] connectedService;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BT_MAX_CONNECTIONS)]
            public uint[] isInitiatedConnection;
            public int rssi;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = BT_MAX_NAME_LENGTH)]
            public string deviceName;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct _BT_CONNECTION_STATUS
        {
            public _BT_REMOTE_DEVICE_STATUS status;
            public BT_STATUS_CHANGE statusChange;
        }

        /// <summary>
        /// Header of the native inquiry results; numDevices BT_INQUIRY_RESULT follow it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct _BT_INQUIRY_RESULTS_HEADER
        {
            /// <summary>
            /// Two uints, 8 bytes; the first BT_INQUIRY_RESULT starts right after them.
            /// </summary>
            public uint numDevices;
            public uint inquiryComplete;
        }

        /* Callback delegates. Clients use for example:

            private void InquiryCallbackFunction(SDKBT.BT_INQUIRY_RESULTS inquiry_results, uint CallbackParameter)

           They are called on a thread of the stack, after the call that started them has returned.
        */
        public delegate void Inquiry_Event_Callback(BT_INQUIRY_RESULTS inquiry_results, uint CallbackParameter);
        public delegate void Bonding_Result_Event_Callback(BT_BONDING_RESULT results, uint CallbackParameter);
        public delegate void Connection_Status_Event_Callback(BT_CONNECTION_STATUS results, uint CallbackParameter);

        /*  private forms of the callbacks as the native DLL calls them (a pointer to its structure) */
        private delegate void _Inquiry_Event_Callback(IntPtr pResults, uint CallbackParameter);
        private delegate void _Bonding_Result_Event_Callback(IntPtr pResults, uint CallbackParameter);
        private delegate void _Connection_Status_Event_Callback(IntPtr pResults, uint CallbackParameter);

        /// <summary>
        /// One client callback of each kind is kept; starting another inquiry or bonding, or
        /// registering again, replaces it. The native side keeps the pointers of the private
        /// delegates below, so they live in static fields for the life of the process.
        /// </summary>
        private static Inquiry_Event_Callback _InquiryCallback;
        /// <summary>
        /// The client delegates are swapped without a lock; each converter reads its field once, so
        /// a callback already running keeps the delegate it read.
        /// </summary>
        private static Bonding_Result_Event_Callback _BondingCallback;
        private static Connection_Status_Event_Callback _ConnectionStatusCallback;
        /// <summary>
        /// The stack holds pointers made from these instances; readonly keeps them from being
        /// replaced and collected while a pointer is still in use.
        /// </summary>
        private static readonly _Inquiry_Event_Callback _NativeInquiryCallback = new _Inquiry_Event_Callback(ConvertInquiryCallback);
        private static readonly _Bonding_Result_Event_Callback _NativeBondingCallback = new _Bonding_Result_Event_Callback(ConvertBondingCallback);
        private static readonly _Connection_Status_Event_Callback _NativeConnectionStatusCallback = new _Connection_Status_Event_Callback(ConvertConnectionStatusCallback);

        /*  FUNCTIONS */

        /* Local device */
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_IsBluetoothEnabled")]
        public static extern LRDBTERR LRD_BT_IsBluetoothEnabled();

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_EnableBluetooth")]
        public static extern LRDBTERR LRD_BT_EnableBluetooth();

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_DisableBluetooth")]
        public static extern LRDBTERR LRD_BT_DisableBluetooth();

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_RegisterWithStack")]
        public static extern LRDBTERR LRD_BT_RegisterWithStack();

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_DeregisterWithStack")]
        public static extern LRDBTERR LRD_BT_DeregisterWithStack();

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_SetDiscoverability")]
        public static extern LRDBTERR LRD_BT_SetDiscoverability(BT_DISCOVERABLE_MODE Mode, uint Seconds);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetLocalDeviceStatus")]
        public static extern LRDBTERR LRD_BT_GetLocalDeviceStatus(ref BT_LOCAL_DEVICE_STATUS Status);

        /// <summary>
        /// Address is 6 bytes; Text gets "xx:xx:xx:xx:xx:xx" and a zero.
        /// </summary>
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_BdAddrToStr", CharSet = CharSet.Ansi)]
        private static extern LRDBTERR LRD_BT_BdAddrToStr(byte[] Address, StringBuilder Text, uint Length);

        /* Inquiry and bonding */
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_InquiryStart")]
        private static extern LRDBTERR LRD_BT_InquiryStart(BT_INQUIRY_MODE Mode, uint Seconds, IntPtr pCallback, uint CallbackParameter);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_InquiryCancel")]
        public static extern LRDBTERR LRD_BT_InquiryCancel();

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_BondingStartBDADDR")]
        private static extern LRDBTERR LRD_BT_BondingStartBDADDR(byte[] Address, IntPtr pCallback, uint CallbackParameter);

        /// <summary>
        /// ServiceTypes is written in place by the stack; Length is its capacity in entries.
        /// </summary>
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_SDP_ServiceSearch")]
        private static extern LRDBTERR LRD_BT_SDP_ServiceSearch(byte[] Address, [In, Out] BT_SERVICE_TYPE[] ServiceTypes, uint Length, ref uint NumServices);

        /* Paired devices. Array calls take a buffer of Count entries; Count comes back as the number filled. */
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetAllDevices")]
        private static extern LRDBTERR LRD_BT_GetAllDevices(IntPtr Devices, ref uint Count);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetDevice", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_GetDevice(string DeviceName, ref BT_DEVICE Device);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_DeleteDevice", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_DeleteDevice(string DeviceName);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetRemoteDeviceStatus", CharSet = CharSet.Ansi)]
        private static extern LRDBTERR LRD_BT_GetRemoteDeviceStatus(string DeviceName, ref _BT_REMOTE_DEVICE_STATUS Status);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_RegisterConnectionStatus")]
        private static extern LRDBTERR LRD_BT_RegisterConnectionStatus(IntPtr pCallback, uint CallbackParameter);

        /* Remote services of a paired device */
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetAllRemoteServices", CharSet = CharSet.Ansi)]
        private static extern LRDBTERR LRD_BT_GetAllRemoteServices(string DeviceName, IntPtr Services, ref uint Count);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetRemoteServiceByName", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_GetRemoteServiceByName(string DeviceName, string ServiceName, ref BT_SERVICE Service);

        /// <summary>
        /// Stores the service for the device; the stack names it after its type (unique for the
        /// device) unless a name is given, and fills the record back.
        /// </summary>
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_AddRemoteService", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_AddRemoteService(string DeviceName, ref BT_SERVICE Service);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_ModifyRemoteServiceByName", CharSet = CharSet.Ansi)]
        private static extern LRDBTERR LRD_BT_ModifyRemoteServiceByName(string DeviceName, string ServiceName, ref BT_SERVICE Service);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_DeleteRemoteServiceByName", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_DeleteRemoteServiceByName(string DeviceName, string ServiceName);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_ServiceConnect", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_ServiceConnect(string DeviceName, string ServiceName);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_ServiceDisconnect", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_ServiceDisconnect(string DeviceName, string ServiceName);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_OBEX_Push", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_OBEX_Push(string DeviceName, string Directory, string FileName);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_OBEX_FTP_Push", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_OBEX_FTP_Push(string DeviceName, string Directory, string FileName);

        /* Local services */
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetAllLocalServices")]
        private static extern LRDBTERR LRD_BT_GetAllLocalServices(IntPtr Services, ref uint Count);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_ModifyLocalServiceByName", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_ModifyLocalServiceByName(string ServiceName, ref BT_SERVICE Service);

        /// <summary>
        /// Creates a serial port server named Service.serviceName and fills the record back
        /// (type, channel, enabled); RFCOMM_PORT_NOT_AVAILABLE when the name or port is taken.
        /// </summary>
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_AddSerialPortServer")]
        public static extern LRDBTERR LRD_BT_AddSerialPortServer(ref BT_SERVICE Service);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_RemoveSerialPortServer", CharSet = CharSet.Ansi)]
        public static extern LRDBTERR LRD_BT_RemoveSerialPortServer(string ServiceName);

        /* Serial ports */
        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_GetSerialPorts")]
        private static extern LRDBTERR LRD_BT_GetSerialPorts([In, Out] BT_SERIAL_INFO[] Ports, ref uint Count);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_AddVirtualCOMPort")]
        public static extern LRDBTERR LRD_BT_AddVirtualCOMPort(uint PortNumber);

        [DllImport(BluetoothSdkDll, EntryPoint = "LRD_BT_RemoveVirtualCOMPort")]
        public static extern LRDBTERR LRD_BT_RemoveVirtualCOMPort(uint PortNumber);


        /*****************************************************************
        * Wrappers: the callers' forms of the calls above
        ******************************************************************/

        public static LRDBTERR LRD_BT_BdAddrToStr(BT_ADDR Address, ref string AddressString)
        {
            // Capacity 18 fits one address and its terminator, e.g. "00:1a:7d:da:71:13".
            StringBuilder addressText = new StringBuilder(BT_MAX_ADDRESS_STRING);
            LRDBTERR result = LRD_BT_BdAddrToStr(AddressBytes(Address), addressText, BT_MAX_ADDRESS_STRING);
            // AddressString is left as it was when the call fails.
            if (result == LRDBTERR.SUCCESS)
                AddressString = addressText.ToString();
            return result;
        }

        /*
         * Starts an inquiry of Seconds; the results arrive through InquiryCallback until one is
         * marked complete, or until LRD_BT_InquiryCancel.
         */
        public static LRDBTERR LRD_BT_InquiryStart(BT_INQUIRY_MODE Mode, uint Seconds, Inquiry_Event_Callback InquiryCallback, uint CallbackParameter)
        {
            // Stored before the native call, so the first callback already finds it; starting a
            // second inquiry redirects the results of one still running to the new delegate.
            _InquiryCallback = InquiryCallback;
            return LRD_BT_InquiryStart(Mode, Seconds, Marshal.GetFunctionPointerForDelegate(_NativeInquiryCallback), CallbackParameter);
        }

        /*
         * Bonds with the device at Address; the outcome arrives through BondingCallback.
         */
        public static LRDBTERR LRD_BT_BondingStartBDADDR(BT_ADDR Address, Bonding_Result_Event_Callback BondingCallback, uint CallbackParameter)
        {
            // Same rule as for inquiries: a second bonding replaces the delegate of one still
            // pending.
            _BondingCallback = BondingCallback;
            return LRD_BT_BondingStartBDADDR(AddressBytes(Address), Marshal.GetFunctionPointerForDelegate(_NativeBondingCallback), CallbackParameter);
        }

        /*
         * Every later change of a remote connection is reported through StatusCallback.
         */
        public static LRDBTERR LRD_BT_RegisterConnectionStatus(Connection_Status_Event_Callback StatusCallback, uint CallbackParameter)
        {
            // Registering again replaces the earlier delegate for all later reports.
            _ConnectionStatusCallback = StatusCallback;
            return LRD_BT_RegisterConnectionStatus(Marshal.GetFunctionPointerForDelegate(_NativeConnectionStatusCallback), CallbackParameter);
        }

        /*
         * Fills ServiceTypes (in place) with the UUIDs the device at Address offers.
         */
        public static LRDBTERR LRD_BT_SDP_ServiceSearch(BT_ADDR Address, BT_SERVICE_TYPE[] ServiceTypes, uint Length, ref uint NumServices)
        {
            // Clamped so the stack never writes past the array: Length 32 with a 10-entry array
            // passes 10.
            uint length = Math.Min(Length, (uint)ServiceTypes.Length);
            return LRD_BT_SDP_ServiceSearch(AddressBytes(Address), ServiceTypes, length, ref NumServices);
        }

        /* The array calls fill the caller's array from its start, at most its Length entries. */
        public static LRDBTERR LRD_BT_GetAllDevices(ref BT_DEVICE[] Devices, ref uint NumDevices)
        {
            // In: capacity of the caller's array; out: the number the stack filled. An empty array
            // passes 0.
            uint count = (uint)Devices.Length;
            IntPtr buffer = AllocArray(typeof(BT_DEVICE), count);
            LRDBTERR result = LRD_BT_GetAllDevices(buffer, ref count);
            // NumDevices is 0 when the call failed, and Devices is then untouched.
            NumDevices = ReadArray(buffer, Devices, result, count);
            // Freed only after ReadArray has copied the entries out.
            Marshal.FreeHGlobal(buffer);
            return result;
        }

        public static LRDBTERR LRD_BT_GetAllRemoteServices(string DeviceName, ref BT_SERVICE[] Services, ref uint NumServices)
        {
            uint count = (uint)Services.Length;
            IntPtr buffer = AllocArray(typeof(BT_SERVICE), count);
            LRDBTERR result = LRD_BT_GetAllRemoteServices(DeviceName, buffer, ref count);
            NumServices = ReadArray(buffer, Services, result, count);
            Marshal.FreeHGlobal(buffer);
            return result;
        }

        public static LRDBTERR LRD_BT_GetAllLocalServices(ref BT_SERVICE[] Services, ref uint NumServices)
        {
            uint count = (uint)Services.Length;
            IntPtr buffer = AllocArray(typeof(BT_SERVICE), count);
            LRDBTERR result = LRD_BT_GetAllLocalServices(buffer, ref count);
            NumServices = ReadArray(buffer, Services, result, count);
            Marshal.FreeHGlobal(buffer);
            return result;
        }

        public static LRDBTERR LRD_BT_GetSerialPorts(ref BT_SERIAL_INFO[] Ports, ref uint NumPorts)
        {
            uint count = (uint)Ports.Length;
            // BT_SERIAL_INFO holds only uints, so the array is passed directly and filled in place
            // without a native buffer.
            LRDBTERR result = LRD_BT_GetSerialPorts(Ports, ref count);
            // 0 on failure, as ReadArray returns for the other array calls.
            NumPorts = (result == LRDBTERR.SUCCESS) ? count : 0;
            return result;
        }

        public static LRDBTERR LRD_BT_GetRemoteDeviceStatus(string DeviceName, ref BT_REMOTE_DEVICE_STATUS Status)
        {
            _BT_REMOTE_DEVICE_STATUS status = new _BT_REMOTE_DEVICE_STATUS();
            LRDBTERR result = LRD_BT_GetRemoteDeviceStatus(DeviceName, ref status);
            if (result == LRDBTERR.SUCCESS)
                Status = ConvertRemoteDeviceStatus(status);
            return result;
        }

        /*
         * The service is passed by value; the stack's record named ServiceName takes its settings.
         */
        public static LRDBTERR LRD_BT_ModifyRemoteServiceByName(string DeviceName, string ServiceName, BT_SERVICE Service)
        {
            // ref points at this method's parameter, so anything the stack writes back does not
            // reach the caller.
            return LRD_BT_ModifyRemoteServiceByName(DeviceName, ServiceName, ref Service);
        }


        /* Conversions */

        /// <summary>
        /// An address never set (null) goes to the stack as all zeros.
        /// </summary>
        private static byte[] AddressBytes(BT_ADDR Address)
        {
            // Always 6 bytes: a shorter address is padded with zeros, a longer one cut to its
            // first 6 bytes.
            byte[] bytes = new byte[BT_ADDRESS_LENGTH];
            if (Address.address != null)
                Array.Copy(Address.address, bytes, Math.Min(Address.address.Length, BT_ADDRESS_LENGTH));
            return bytes;
        }

        private static IntPtr AllocArray(Type ElementType, uint Count)
        {
            // At least one entry is allocated, so Count 0 never asks for a zero-byte block: 10
            // entries of size s take 10·s bytes, 0 entries still take s.
            return Marshal.AllocHGlobal(Marshal.SizeOf(ElementType) * (int)Math.Max(Count, 1));
        }

        /// <summary>
        /// Copies the Count native entries into Array and returns how many were copied (0 when the
        /// call failed).
        /// </summary>
        private static uint ReadArray<T>(IntPtr Buffer, T[] Array, LRDBTERR Result, uint Count)
        {
            // On failure nothing is copied and Array keeps its old contents.
            if (Result != LRDBTERR.SUCCESS)
                return 0;
            int size = Marshal.SizeOf(typeof(T));
            // Entry i lies at Buffer + i·size; the caller's array must hold Count entries.
            for (int i = 0; i < Count; i++)
                Array[i] = (T)Marshal.PtrToStructure(new IntPtr(Buffer.ToInt64() + i * size), typeof(T));
            return Count;
        }

        private static BT_REMOTE_DEVICE_STATUS ConvertRemoteDeviceStatus(_BT_REMOTE_DEVICE_STATUS Native)
        {
            BT_REMOTE_DEVICE_STATUS status = new BT_REMOTE_DEVICE_STATUS();
            // A native count above 20 is clamped so the loop stays inside the fixed arrays.
            uint count = Math.Min(Native.numConnections, BT_MAX_CONNECTIONS);
            status.isConnected = Native.isConnected;
            status.numConnections = count;
            status.connectedService = new string[count];
            status.isInitiatedConnection = new uint[count];
            for (int i = 0; i < count; i++)
            {
                int start = i * BT_MAX_SERVICE_NAME_LENGTH;
                // Slot i covers bytes i·64 to i·64+63, e.g. slot 2 starts at 128; end is the first
                // zero in the slot, or -1 when there is none.
                int end = Array.IndexOf(Native.connectedService, (byte)0, start, BT_MAX_SERVICE_NAME_LENGTH);
                // Without a zero the whole 64-byte slot becomes the name.
                status.connectedService[i] = Encoding.UTF8.GetString(Native.connectedService, start, ((end < 0) ? start + BT_MAX_SERVICE_NAME_LENGTH : end) - start);
                status.isInitiatedConnection[i] = Native.isInitiatedConnection[i];
            }
            status.rssi = Native.rssi;
            status.deviceName = Native.deviceName;
            return status;
        }

        /* These are called by the native DLL on its own thread: each converts the native structure
           and calls the client's delegate with it.
        */
        private static void ConvertInquiryCallback(IntPtr pResults, uint CallbackParameter)
        {
            // pResults points at the header followed by numDevices entries.
            _BT_INQUIRY_RESULTS_HEADER header = (_BT_INQUIRY_RESULTS_HEADER)Marshal.PtrToStructure(pResults, typeof(_BT_INQUIRY_RESULTS_HEADER));
            BT_INQUIRY_RESULTS results = new BT_INQUIRY_RESULTS();
            results.numDevices = header.numDevices;
            results.inquiryComplete = header.inquiryComplete;
            results.results = new BT_INQUIRY_RESULT[header.numDevices];
            IntPtr first = new IntPtr(pResults.ToInt64() + Marshal.SizeOf(typeof(_BT_INQUIRY_RESULTS_HEADER)));
            // SUCCESS is passed so that ReadArray always copies the entries.
            ReadArray(first, results.results, LRDBTERR.SUCCESS, header.numDevices);
            // Read once into a local, so a replacement between the null check and the call cannot
            // make it null.
            Inquiry_Event_Callback callback = _InquiryCallback;
            if (callback != null)
                callback(results, CallbackParameter);
        }

        private static void ConvertBondingCallback(IntPtr pResults, uint CallbackParameter)
        {
            // BT_BONDING_RESULT has a fixed native layout, so it is read in one step.
            BT_BONDING_RESULT result = (BT_BONDING_RESULT)Marshal.PtrToStructure(pResults, typeof(BT_BONDING_RESULT));
            Bonding_Result_Event_Callback callback = _BondingCallback;
            if (callback != null)
                callback(result, CallbackParameter);
        }

        private static void ConvertConnectionStatusCallback(IntPtr pResults, uint CallbackParameter)
        {
            _BT_CONNECTION_STATUS native = (_BT_CONNECTION_STATUS)Marshal.PtrToStructure(pResults, typeof(_BT_CONNECTION_STATUS));
            BT_CONNECTION_STATUS status = new BT_CONNECTION_STATUS();
            // The nested status goes through the same clamping and slot decoding as
            // LRD_BT_GetRemoteDeviceStatus.
            status.status = ConvertRemoteDeviceStatus(native.status);
            status.statusChange = native.statusChange;
            Connection_Status_Event_Callback callback = _ConnectionStatusCallback;
            if (callback != null)
                callback(status, CallbackParameter);
        }
    }
}
