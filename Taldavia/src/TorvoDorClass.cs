using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;


namespace Taldavia
{
    public class TorvoDorClass
    {

        /// <summary>
        /// Both native libraries are looked up by file name only, so they must be found on the
        /// normal DLL search path at run time.
        /// </summary>
        private const string LoggingWrapperDll = "LrdIBLogger.dll";
        private const string EventsWrapperDll = "LrdIBEvents.dll";
        /// <summary>
        /// Returned by IBgetlogfilelocation when the native lookup fails.
        /// </summary>
        private const string LoggingFileDefault = @"\TorvoDorLog.txt";


        //Constants for transport creation flags
        public const int IBFLAGS_CLEAR = 0b0;
        public const int IBFLAGS_ERROR = 0b1;
        
        /// <summary>
        /// Binary 1000, that is 8, a single bit mask.
        /// </summary>
        public const int IB_TRACE_DEBUG_OUT_MASK = 0b1000;
        public const int IB_TRANSPORT_BUFFER_SIZE = 512;

        /// <summary>
        /// The most characters sent to the broker in one log call; longer strings are split into
        /// pieces of this size.
        /// </summary>
        private const int IB_TRANSPORT_STRING_MAX = 150;

        /*  FUNCTIONS */
        [DllImport(LoggingWrapperDll, EntryPoint = "IBGetVersion")]
        public static extern Int32 IBGetVersion();

        /// <summary>
        /// Returns zero when initialization fails; the public IBInitialize overload turns this into
        /// a bool.
        /// </summary>
        [DllImport(LoggingWrapperDll, EntryPoint = "IBInitialize")]
        private static extern Int32 IBInitialize(IBComponentID ComponentId, IBDataType DefaultDataType);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBDeinitialize")]
        private static extern void IBDeinitialize(int hControl);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBLogData")]
        private static extern void IBLogData(int hControl, byte[] Data, Trace_Level Level);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBLogError")]
        private static extern void IBLogError(int hControl, byte[] Data);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBLogForce")]
        private static extern void IBLogForce(int hControl, byte[] Data);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBGetComponentTraceLevel")]
        public static extern int IBGetComponentTraceLevel(IBComponentID ComponentId);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBSetComponentTraceLevel")]
        public static extern void IBSetComponentTraceLevel(IBComponentID ComponentId, int Level);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBCheckForBrokerPresent")]
        public static extern bool IBCheckForBrokerPresent();

        [DllImport(LoggingWrapperDll, EntryPoint = "IBGetBrokerControlFLags")]
        public static extern int IBGetBrokerControlFLags();

        [DllImport(LoggingWrapperDll, EntryPoint = "IBSetBrokerControlFLags")]
        public static extern void IBSetBrokerControlFLags(int FLags);

        [DllImport(LoggingWrapperDll, EntryPoint = "IBGetBrokerOutputDestination")]
        public static extern int IBGetBrokerOutputDestination();

        [DllImport(LoggingWrapperDll, EntryPoint = "IBSetBrokerOutputDestination")]
        public static extern void IBSetBrokerOutputDestination(int Output);

        /// <summary>
        /// Length is in bytes, in and out; the caller decodes the filled buffer as UTF-16 text.
        /// </summary>
        [DllImport(LoggingWrapperDll, EntryPoint = "IBGetLogFileLocation")]
        private static extern bool IBGetLogFileLocation(byte[] Location, ref int Length, _LRD_TraceFileID FileID);

        [DllImport(EventsWrapperDll, EntryPoint = "IBInitializeEventSource")]
        private static extern int IBInitializeEventSource(int uiPublisherID);

        [DllImport(EventsWrapperDll, EntryPoint = "IBPublishEvent")]
        public static extern int IBPublishEvent(int hConnection, int EventId, byte[] EventData, int DataLength);

        [DllImport(EventsWrapperDll, EntryPoint = "IBEventsDeinitialize")]
        private static extern void IBEventsDeinitialize(IntPtr hControl);

        /// <summary>
        /// The sink pointer passed here must stay callable for as long as the native side may raise
        /// events, which is why the wrapper pins the delegate with a GCHandle that is never freed.
        /// </summary>
        [DllImport(EventsWrapperDll, EntryPoint = "IBInitializeEventSink")]
        private static extern IntPtr IBInitializeEventSink(uint EventListCount, int[] pEventList, IntPtr pEventSink);

        /// <summary>
        /// Only one client callback is kept; a second TorvoDorInitializeEventSink call replaces it
        /// for every sink already started.
        /// </summary>
        private static pfnLrdEventSink _EventSinkCallback;
        /// <summary>
        /// The logging handle; zero means logging is not initialized.
        /// </summary>
        private static int hControl = 0;
        /// <summary>
        /// The handle of the event source or sink started last, kept at its native size; zero
        /// means none is started.
        /// </summary>
        private static IntPtr hEvents = IntPtr.Zero;

        /* Enums */
        public enum IBComponentID : int
        {
            IB_ID_UNKNOWN,
            IB_ID_BROKER,  /* Broker component ID */
            IB_ID_SUPPLICANT,  /* Supplicant component ID */
            IB_ID_LCM,  /* LCM component ID */
            IB_ID_SDK,   /* SDK component ID */
            IB_ID_WIFI_DRIVER, /* WIFI Driver component ID */
            IB_ID_LCS,   /* LCS component ID */
            IB_ID_IHV,   /* IHV Specific component ID */
            IB_ID_SDC_GINA,    /* SDC GINA component ID */
            IB_ID_SDCGINA,    /* SDC GINA component ID */
            IB_ID_SCUTRAY,     /* SCU Tray component ID */
            IB_ID_BUS_DRIVER,  /* Bus Driver component ID */
            IB_ID_GLOBAL,    /* Global component ID */
            LRDGW = IB_ID_LCM, IBTC_BROKER = IB_ID_BROKER
        } 

        public enum IBDataType : int
        {
            IB_TYPE_LOG_UNDEFINED,
            IB_TYPE_LOG_ASCII_STRING,
            IB_TYPE_LOG_WIDE_STRING,
            IB_TYPE_LOG_BINARY
        }

        public enum IBTraceType : int
        {
            IB_TRACE_TO_FILE,
            IB_TRACE_TO_DEBUG,
            IB_TRACE_TO_CONSOLE
        }

        public enum Trace_Dest : int { TRACE_TO_LOG_FILE = IBTraceType.IB_TRACE_TO_FILE, TRACE_TO_DEBUG = IBTraceType.IB_TRACE_TO_DEBUG }

        public enum LRD_EVENTS : int
        {
            Taldavia_WiFi_Event_None = 0,
            // Wifi radio disabled event
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Disabled = 1,
            // Waiting for Authentication credentials to be provided
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Waiting_For_Credentials = 2,
            // WiFi COUNTERMEASURE attempt event
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_MIC_Countermeasures = 3,
            // WiFi disconnected
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Disconnected = 4,
            // Attempting to connect to wifi profile
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Attempting_To_Connect = 5,
            // Configuration has started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Configuration_Started = 6,
            // Configuration has succeed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Configuration_Success = 7,
            // Configuration has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Configuration_Failed = 8,
            // Scan has started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Scan_Started = 9,
            // Scan has Success
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Scan_Success = 10,
            // Scan has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Scan_Failed = 11,
            // 802.11 Authentication has started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_80211_Authentication_Started = 12,
            // 802.11 Authentication has succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_80211_Authentication_Success = 13,
            // 802.11 Authentication has failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_80211_Authentication_Failed = 14,
            // Wifi Association has Started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Association_Started = 15,
            // Wifi Association has Succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Association_Success = 16,
            // Wifi Association has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Association_Failed = 17,
            // Authentication has Started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Authentication_Started = 18,
            // Authentication has Succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Authentication_Success = 19,
            // Authentication has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Authentication_Failed = 20,
            // 4-way key handshake has Started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_4WayHandshake_Started = 21,
            // 4-way key handshake has Succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_4WayHandshake_Success = 22,
            // 4 way key handshake has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_4WayHandshake_Failed = 23,
            // Group Key handshake has Started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_GroupKeyHandshake_Started = 24,
            // Group Key handshake has Succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_GroupKeyHandshake_Success = 25,
            // Group Key handshake has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_GroupKeyHandshake_Failed = 26,
            // Unicast Key handshake has started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_UnicastKeyHandshake_Started = 27,
            // Unicast Key handshake has succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_UnicastKeyHandshake_Success = 28,
            // Unicast Key handshake has failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_UnicastKeyHandshake_Failed = 29,
            // Broadcast Key handshake has Started
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_BroadcastKeyHandshake_Started = 30,
            // Broadcast Key handshake has Succeeded
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_BroadcastKeyHandshake_Success = 31,
            // Broadcast Key handshake has Failed
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_BroadcastKeyHandshake_Failed = 32,
            // Taldavia_Wifi_Event_Regulatory_Domain
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Regulatory_Domain = 33,
            // Taldavia_Wifi_Event_Component_Ready
            // <details>
            // references _LRD_COMPONENT_READY structure
            // </details>
            Taldavia_Wifi_Event_Component_Ready = 34,
            // Taldavia_Wifi_Event_Driver_Stopped
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Driver_Stopped = 35,
            // Taldavia_Wifi_Event_Driver_Exception
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Driver_Exception = 36,
            // Taldavia_Wifi_Event_Firmware_Exception
            // <details>
            // No data associated with event
            // </details>
            Taldavia_Wifi_Event_Firmware_Exception = 37,
            // Taldavia_Wifi_Event_All
            // <details>
            // No data associated with event
            // </details>
            Taldavia_WiFi_Event_All = 0x7FFFFFFF
        }
        public enum _LRD_WiFi_Event_Priority : int
        {
            Taldavia_WiFi_Event_Priority_None = 0,
            // Taldavia_WiFi_Event_Priority_High
            // <details>
            // No data associated with event
            // </details>
            Taldavia_WiFi_Event_Priority_High = 1,
            // Taldavia_WiFi_Event_Priority_Medium
            // <details>
            // No data associated with event
            // </details>
            Taldavia_WiFi_Event_Priority_Medium = 2,
            // Taldavia_WiFi_Event_Priority_Low
            // <details>
            // No data associated with event
            // </details>
            Taldavia_WiFi_Event_Priority_Low = 3,
            // Taldavia_WiFi_Event_Priority_User
            // <details>
            // No data associated with event
            // </details>
            Taldavia_WiFi_Event_Priority_User = 4
        }

        public enum Trace_Level : int
        {
            IB_TRACE_LEVEL_OFF,
            IB_TRACE_LEVEL_LOW,
            IB_TRACE_LEVEL_MED,
            IB_TRACE_LEVEL_HI,
            TRACE_ERROR = IB_TRACE_LEVEL_LOW, WARN = IB_TRACE_LEVEL_LOW, TRACE_IMPORTANT = IB_TRACE_LEVEL_LOW,
            Information = IB_TRACE_LEVEL_MED, TRACE_INFO = IB_TRACE_LEVEL_MED, TRACE_INFORMATION = IB_TRACE_LEVEL_MED,
            TRACE_DETAIL = IB_TRACE_LEVEL_HI
        }
        public enum _LRD_TraceFileID : int
        {
            TorvoDor_ID_TRACE_FILE_CURRENT,
            TorvoDor_ID_TRACE_FILE_PREVIOUS
        }

        /* Structures */

        /* Component Ready Event */
        public struct _LRD_COMPONENT_READY
        {
            /// <summary>
            /// Six uint fields, 24 bytes in all, laid out in declaration order.
            /// </summary>
            public uint uiLength;     // length of this structure and everything after this entry
            public uint uiPublisher;   // component that has sent this event. 
            public uint uiMajorVersion; // LRD_IB_COMPONENT_ID
            public uint uiMinorVerison;
            public uint uiRevision;
            public uint uiSubRevision;
        }

        

        /// <summary>
        /// Seven uint fields, filled by the sink callback from the first 28 bytes of native data.
        /// </summary>
        public struct LRD_EVENT
        {
            public uint uiLength;     // length of this structure and everything after this entry
            public uint uiPublisher;   // LRD_EVENT_PUBLISHER: component that has sent this event. 
            public uint uiEventType;
            public uint uiTimeStamp;
            public uint uiEventPriority;
            public uint uiPayloadLength;
            public uint uiPayload;
        }


        /*  private function wrapper for event call (wraps a marshalled structure that is callback from our C DLL not
            visible since it returns uint32 as in C)
        */
        private delegate UInt32 _pfnLrdEventSink(IntPtr pEventData);

        /* This is the conversion from a marshaled pointer to a c# structure, and then call to the client that
            is using the return function as expected for their own purposes.
        */
        private static uint ConvertSinkCallback(IntPtr results)
        {
            // The 28 bytes read cover all seven uint fields; uiPayload is the first payload word.
            LRD_EVENT Event = new LRD_EVENT();
            // Copying a fixed 28 bytes means the native event must hold at least that many
            // readable bytes behind the pointer, whatever uiLength says.
            int Length = 28;
            byte[] ByteArray = new byte[Length];
            Array.Clear(ByteArray, 0, Length);
            Marshal.Copy(results, ByteArray, 0, Length);
            Event.uiLength = BitConverter.ToUInt32(ByteArray, 0);
            Event.uiPublisher = BitConverter.ToUInt32(ByteArray, 4);
            Event.uiEventType = BitConverter.ToUInt32(ByteArray, 8);
            Event.uiTimeStamp = BitConverter.ToUInt32(ByteArray, 12);
            Event.uiEventPriority = BitConverter.ToUInt32(ByteArray, 16);
            Event.uiPayloadLength = BitConverter.ToUInt32(ByteArray, 20);
            Event.uiPayload = BitConverter.ToUInt32(ByteArray, 24);
            // call the clients delegate with the unmarshalled structure
            _EventSinkCallback(Event);
            return 0;
        }

        /*
            Client Delegate Function prototype. Clients use:
            
            using System;
            using System.Collections.Generic;
            using System.Linq;
            using System.Text;
            using System.Runtime.InteropServices;
            using Taldavia;
            private static uint MyEventHandler(TorvoDorClass.LRD_EVENT Event)

            then create a function that looks like:
            
             uint MyEventHandler(TorvoDorClass.LRD_EVENT Event)
            {
                /* Our Event Handling Code 
                return 0;
            }

        */
        public delegate UInt32 pfnLrdEventSink(TorvoDorClass.LRD_EVENT pEventData);

        /* 	
             TorvoDorInitializeEventSink -  calling "convert sink callback" function that marshals the event structure and calls the clients specified
             function.
         */
        public static IntPtr TorvoDorInitializeEventSink(UInt32 EventListCount, int[] SzpEventList, pfnLrdEventSink pEventSink)
        {
            // save the clients callback (use in ConvertSinkCallback)
            _EventSinkCallback = pEventSink;
            // create a delegate - callback that will be called from the native DLL events, that will look like (IntPtr)
            _pfnLrdEventSink pfnNativeEventSinkPointer = new _pfnLrdEventSink(ConvertSinkCallback);
            // ensure that the delegate life does not change since we pass the pointer into the native code.
            GCHandle.Alloc(pfnNativeEventSinkPointer);
            // convert the delegate to an IntPtr so we can pass encapsulated closure pointer - delegate and code pointer.
            IntPtr pSink = Marshal.GetFunctionPointerForDelegate(pfnNativeEventSinkPointer);
            // call the native initialize interface, directly to it, passing our closure pointer.
            hEvents = IBInitializeEventSink(EventListCount, SzpEventList, pSink);
            return hEvents;
        }

        
        /*****************************************************************
        * Implementation Highlights - interface similar to the events above
        * but for logging
        ******************************************************************/
        public static string[] IBGetComponentNames()
        {
            // These names follow IBComponentID in the same order, index 0 to 12, so a position in
            // this array is also a component ID value.
            string[] Comp = {
                    "All",
                    "BRK",
                    "SUP",
                    "LCM",
                    "SDK",
                    "DRV",
                    "LCS",
                    "IHV",
                    "GIN",
                    "SGA",
                    "TRA",
                    "BUS",
                    "GBL" };
            return Comp;
        }

        public static string[] IBGetTraceLevelNames()
        {
            // The order matches Trace_Level, Off to High, so the index equals the level value;
            // IB_MAX_LEVELS is 4 to match.
            string[] LevelNames = {
                    "Off",
                    "Low",
                    "Medium",
                    "High" };
            return LevelNames;

        }

        public static IBComponentID[] IBGetComponentID()
        {
            // The array size IB_MAX_ID must equal the number of IBComponentID members, 13, or the
            // fixed indexes below go out of range.
            IBComponentID[] Comp = new IBComponentID[IB_MAX_ID];
            Comp[0] = IBComponentID.IB_ID_UNKNOWN;
            Comp[1] = IBComponentID.IB_ID_BROKER;
            Comp[2] = IBComponentID.IB_ID_SUPPLICANT;
            Comp[3] = IBComponentID.IB_ID_LCM;
            Comp[4] = IBComponentID.IB_ID_SDK;
            Comp[5] = IBComponentID.IB_ID_WIFI_DRIVER;
            Comp[6] = IBComponentID.IB_ID_LCS;
            Comp[7] = IBComponentID.IB_ID_IHV;
            Comp[8] = IBComponentID.IB_ID_SDC_GINA;
            Comp[9] = IBComponentID.IB_ID_SDCGINA;
            Comp[10] = IBComponentID.IB_ID_SCUTRAY;
            Comp[11] = IBComponentID.IB_ID_BUS_DRIVER;
            Comp[12] = IBComponentID.IB_ID_GLOBAL;
            return Comp;
        }

        /// <summary>
        /// Declared after use, which is allowed for constants; it must stay in step with the count
        /// of IBComponentID members.
        /// </summary>
        public const int IB_MAX_ID = 13;
        public const int IB_MAX_LEVELS = 4;
        

        /* 
         *    Initialize the TorvoDor Logging SDK Using a specific component ID
         * The Logging SDK will use the defaults for each level. Returns true if successfully initialized
         */
        public static bool IBInitialize(IBComponentID ComponentId)
        {
            // A zero handle means the native initialize failed; every log call then does nothing
            // until a later call succeeds.
            hControl = IBInitialize(ComponentId, IBDataType.IB_TYPE_LOG_ASCII_STRING);
            if (hControl != 0)
                return true;
            else
                return false;
        }

        /*
         * Deinitialize/Release the TorvoDor Logging SDK.
         */
        public static void IBDeinitialize()
        {
            // The handle is passed as it stands even when it is zero, and is reset afterwards so
            // later log calls are skipped.
            IBDeinitialize(hControl);
            hControl = 0;
        }

        /*
         * Log a trace given a trace level and a string.
         */
        public static void IBlogdata(string Data, Trace_Level Level)
        {
            // Logging is silently dropped while no handle is held, before IBInitialize succeeds or
            // after IBDeinitialize.
            if (hControl != 0)
            {
                // Strings longer than 150 characters are split because the broker accepts at most
                // that many per call; a string of exactly 150 takes the single buffer path.
                if (Data.Length > IB_TRANSPORT_STRING_MAX)  // Broker Limit
                {
                    int Remaining = Data.Length;
                    int Start = 0;
                    int Amount = IB_TRANSPORT_STRING_MAX;
                    while (Remaining > 0)
                    {
                        // Each chunk is sent in a fresh zeroed 151 byte buffer, so every chunk, a
                        // full one too, ends with a zero byte. For a 320 character string the
                        // pieces are 150, 150 and 20 characters.
                        byte[] ByteArray = new byte[IB_TRANSPORT_STRING_MAX + 1];
                        Array.Copy(Encoding.ASCII.GetBytes(Data.Substring(Start, Amount)), ByteArray, Amount);
                        IBLogData(hControl, ByteArray, Level);
                        Start += Amount;
                        Remaining -= Amount;
                        // Amount only shrinks once fewer than 150 characters remain, so Substring
                        // never reads past the end and the loop ends when Remaining reaches
                        // exactly zero.
                        if (Remaining < IB_TRANSPORT_STRING_MAX)
                        {
                            Amount = Remaining;
                        }
                    }
                }
                else
                {
                    // A string of up to 150 characters fits the buffer with at least one zero byte
                    // after it, which ends the text for the native side.
                    // A null Data throws on the length check above.
                    byte[] ByteArray = new byte[IB_TRANSPORT_STRING_MAX + 1];
                    // The copy length is the character count, which matches the byte count only
                    // because ASCII encoding produces one byte per character, with non ASCII
                    // characters becoming '?'.
                    Array.Copy(Encoding.ASCII.GetBytes(Data), ByteArray, Data.Length);
                    IBLogData(hControl, ByteArray, Level);
                }
            }
        }

        /*
         * Log an error level trace given a string (Same as the trace level at low except more easily identified)
         */
        public static void IBlogerror(string Data)
        {
            IBlogdata(Data, Trace_Level.IB_TRACE_LEVEL_LOW);
        }

        /*
         * Log a trace (same behavior as IBlogdata at low level or IBlogerror)
         */
        public static void IBlogforce(string Data)
        {
            IBlogdata(Data, Trace_Level.IB_TRACE_LEVEL_LOW);
        }

        /*
         * Get the current location of the trace file (real time). 
         */
        public static string IBgetlogfilelocation()
        {
            // The 200 byte buffer is decoded as UTF-16 below, so it holds at most 100 characters
            // of path.
            byte[] LocationBytes = new byte[200];
            int Length = 200;
            // Length goes in as the buffer size and comes back from the native call as the number
            // of bytes to decode; on failure the default file name is returned instead.
            if (IBGetLogFileLocation(LocationBytes, ref Length, _LRD_TraceFileID.TorvoDor_ID_TRACE_FILE_CURRENT))
                return Encoding.Unicode.GetString(LocationBytes, 0, Length);
            else
                return LoggingFileDefault;
        }

        /* 
        * Initialize the TorvoDor Event Source SDK given our IB publisher ID. 
        * Returning false upon error.
        */
        public static bool TorvoDorInitializeEventSource(int uiPublisherID)
        {
            // This writes the events handle, so a logging handle held stays in use.
            hEvents = (IntPtr)IBInitializeEventSource(uiPublisherID);
            if (hEvents != IntPtr.Zero)
                return true;
            else
                return false;
        }

        /* 	
        * Deinitialize (release) the Source SDK.
        */
        public static void TorvoDorEventsDeinitialize()
        {
            // This releases whichever events handle was started last, source or sink.
            IBEventsDeinitialize(hEvents);
            hEvents = IntPtr.Zero;
        }
    }
}
