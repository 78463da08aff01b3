using System;
using Taldavia.WIFI;

namespace LCMManaged
{
    /// <summary>
    /// Shares the radio's status and scan results with every screen: a status thread reads the
    /// status every second and a scan thread scans while a screen asks for it.
    /// </summary>
    sealed class WifiStatusManager
    {
        public event WSM_WiFiStatusDelegate WSM_WifiStatusEvent; // raised every second with the radio status, once the main form has loaded
        public event WSM_WiFiScanResultsDelegate WSM_WifiScanResultsEvent; // raised with each scan's results while scanning

        // singleton instance of the Wi-Fi Status Manager
        static WifiStatusManager instance;
        SDK.CF10G_STATUS _status; // current wifi status from the sdk

        WifiStatusThread statusThreadObj;
        WifiScanThread scanThreadObj;

        // default constructor
        WifiStatusManager()
        {
            // Read the status before the worker starts, so GetStatus has a value before the first
            // event arrives.
            SDK.GetCurrentStatus(ref _status);

            scanThreadObj = new WifiScanThread();
            scanThreadObj.WST_WifiScanResultEvent += new WSM_WiFiScanResultsDelegate(_WSM_ScanResultsEventHandler);

            statusThreadObj = new WifiStatusThread();
            // Subscribe before StartThread so that no reading raised by the worker is missed.
            statusThreadObj.WST_WifiStatusEvent += new WSM_WiFiStatusDelegate(_WSM_StatusEventHandler);
            statusThreadObj.StartThread();
        }

        // singleton instance
        public static WifiStatusManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WifiStatusManager();
                }
                return instance;
            }
        }

        // clean up the wifi status manager
        public void CleanUp()
        {
            // Unsubscribe before stopping, so no event reaches this manager during shutdown.
            statusThreadObj.WST_WifiStatusEvent -= _WSM_StatusEventHandler;
            statusThreadObj.StopThread();
            scanThreadObj.WST_WifiScanResultEvent -= _WSM_ScanResultsEventHandler;
            scanThreadObj.ScanQuit();
        }

        // return the current wifi status
        public SDK.CF10G_STATUS GetStatus()
        {
            return _status;
        }

        // true when no profile has this name yet
        public bool IsProfileUnique(string name)
        {
            return ProfileManager.Instance.IsProfileUnique(name);
        }

        // scan every few seconds until ScanStop
        public void ScanStart()
        {
            scanThreadObj.ScanStart();
        }

        public void ScanStop()
        {
            scanThreadObj.ScanPause();
        }

        // handle the wifi status delegate
        private void _WSM_StatusEventHandler(WifiStatusEventArgs e)
        {
            // Store the new status before notifying, so listeners that call GetStatus see the
            // value they were told about.
            _status = e.status;
            // Listeners hear nothing until the main form has loaded.
            if (Program.g_formLoaded)
            {
                WSM_WifiStatusEvent?.Invoke(e);
            }
        }

        // handle the wifi scan results delegate
        private void _WSM_ScanResultsEventHandler(WifiScanResultsEventArgs e)
        {
            WSM_WifiScanResultsEvent?.Invoke(e);
        }
    }
}
