using System;
using System.Threading;
using Taldavia.WIFI;

namespace LCMManaged
{
    /// <summary>
    /// Polls the radio's current status on a background thread and raises
    /// WST_WifiStatusEvent with each reading, on that thread.
    /// </summary>
    class WifiStatusThread
    {
        // Raised with the radio status once per poll.
        public event WSM_WiFiStatusDelegate WST_WifiStatusEvent;

        // The thread we will use to read the status
        private Thread statusThread;

        // Set by StopThread to end the worker loop.
        private ManualResetEvent stopEvent;

        // Time between two status readings.
        private const int statusThreadSleepTime = 1000;

        public WifiStatusThread()
        {
            stopEvent = new ManualResetEvent(false);
            statusThread = new Thread(StatusThreadWorker);
            // A background thread does not keep the process alive if CleanUp is never reached.
            statusThread.IsBackground = true;
        }

        public void StartThread()
        {
            statusThread.Start();
        }

        public void StopThread()
        {
            // Signal the status thread to wake up, it will then exit
            stopEvent.Set();
            statusThread.Join();
        }

        // This is the method that runs as the statusThread
        private void StatusThreadWorker()
        {
            while (!stopEvent.WaitOne(statusThreadSleepTime, false))
            {
                SDK.CF10G_STATUS status = new SDK.CF10G_STATUS();
                SDK.GetCurrentStatus(ref status);

                WSM_WiFiStatusDelegate myEvent = WST_WifiStatusEvent;
                if (myEvent != null)
                {
                    myEvent(new WifiStatusEventArgs(status));
                }
            }
        }
    }

    /// <summary>
    /// Carries one reading of the radio status to subscribers.
    /// </summary>
    public class WifiStatusEventArgs : EventArgs
    {
        public SDK.CF10G_STATUS status;

        public WifiStatusEventArgs(SDK.CF10G_STATUS status)
        {
            this.status = status;
        }
    }
}
