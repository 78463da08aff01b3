/*
 * Runs Wi-Fi scans on a dedicated thread, asking the SDK for the BSSID list every five seconds
 * while running and waiting with no timeout while idle. ScanStart, ScanPause and ScanQuit change a
 * shared state under scanLock and wake the worker through scanStateEvent. The worker checks that
 * state before each SDK call and again before raising WST_WifiScanResultEvent on its own thread.
 * The worker leaves its loop only after ScanQuit.
 */
using System.Threading;
using System;
using Taldavia.WIFI;
using static Taldavia.WIFI.SDK;


namespace LCMManaged
{
     class WifiScanThread
    {
        // Raised with the results of each scan.
        public event WSM_WiFiScanResultsDelegate WST_WifiScanResultEvent;  
        
        // The thread we will use to run the scanning
        private Thread scanThread;

        // scan states
        private enum ScanState
        {
            Idle,
            Running,
            Exit
        }

        /// <summary>
        /// Wait timeout in milliseconds; -1 means no timeout, so an idle worker sleeps until it is
        /// signalled.
        /// </summary>
        private int scanThreadSleepTime;
        private AutoResetEvent scanStateEvent;
        private object scanLock;

        private ScanState scanState;


        public WifiScanThread()
        {
            scanStateEvent = new AutoResetEvent(false);
            scanThreadSleepTime = -1;
            scanState = ScanState.Idle;
            scanLock = new object();

            // Create our scanning thread
            scanThread = new Thread(ScanThreadWorker);
            // The worker starts at once but stays blocked in its wait until ScanStart or ScanQuit
            // signals it.
            scanThread.Start();
        }

        public void ScanStart()
        {
            lock (scanLock)
            {
                // Five seconds between scans while running.
                scanThreadSleepTime = 5000;
                scanState = ScanState.Running;
            }
            
            // Signal our thread to wake up.
            scanStateEvent.Set();
        }


        public void ScanPause()
        {
            lock (scanLock)
            {
                scanThreadSleepTime = -1;
                scanState = ScanState.Idle;
            }
            
            scanStateEvent.Set();
        }

        public void ScanQuit()
        {
            lock (scanLock)
            {
                scanState = ScanState.Exit;
            }
            
            // Signal the scan thread to wake up, it will then exit
            scanStateEvent.Set();
            // Blocks the caller until the worker leaves its loop, which can take as long as an SDK
            // call already in progress.
            scanThread.Join();
        }

        // This is the method that runs as the scanThread
        public void ScanThreadWorker()
        {
            // Capacity of the result array; GetBSSIDList updates it through ref, and the loop
            // holds it at 20 or more.
            uint count = 20;
            SDC_802_11_BSSID_LIST_EX[] bssidlist  = new SDC_802_11_BSSID_LIST_EX[count];
            WifiScanResultsEventArgs wifiArgs = new WifiScanResultsEventArgs();
            
            for(;;) 
            {
                scanStateEvent.WaitOne(scanThreadSleepTime, false);

                lock (scanLock)
                {
                    if (scanState == ScanState.Exit)
                    {
                        break;
                    }
                    else if (scanState == ScanState.Idle)
                    {
                        // Dropping the array makes the next running pass allocate a fresh one.
                        bssidlist = null;
                        continue;
                    }
                }

                if (count <= 20)
                {
                    count = 20;    // at least 20
                }

                // Grows the array when the SDK reported more entries than it can hold.
                if (bssidlist == null || bssidlist.Length < count)
                {
                    bssidlist = new SDC_802_11_BSSID_LIST_EX[count];
                }

                wifiArgs.error = SDK.GetBSSIDList(bssidlist, ref count);
  
                // Need to lock just short of firing the event to make sure a
                // pause/start hasn't been triggered.
                lock (scanLock)
                {
                    if (scanState == ScanState.Exit)
                    {
                        break;
                    }
                    else if (scanState == ScanState.Idle)
                    {
                        bssidlist = null;
                        continue;
                    }
                }

                // The same args object and, unless the array was regrown, the same array are
                // reused on the next scan, so a handler that keeps them will see them overwritten.
                wifiArgs.list = bssidlist;
                WSM_WiFiScanResultsDelegate myEvent = WST_WifiScanResultEvent;
                if(myEvent != null)
                {
                    myEvent(wifiArgs);
                }
            }
        }
    }
    /// <summary>
    /// Scan result passed to handlers: the entry array and the SDK error code from that call.
    /// </summary>
    public class WifiScanResultsEventArgs : EventArgs
    {
        public SDC_802_11_BSSID_LIST_EX[] list;
        public SDCERR error;
    }
}
