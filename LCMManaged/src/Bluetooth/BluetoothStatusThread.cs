using System;
using System.Threading;
using Taldavia.Bluetooth;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// Polls the local Bluetooth device status on a background thread and raises
    /// BST_BluetoothStatusEvent with each reading, on that thread.
    /// </summary>
    class BluetoothStatusThread
    {
        // Raised with the local device status once per poll.
        public event BSM_BluetoothStatusDelegate BST_BluetoothStatusEvent;

        // The thread we will use to read the status
        private Thread statusThread;

        // Set by StopThread to end the worker loop.
        private ManualResetEvent stopEvent;

        // Time between two status readings.
        private const int statusThreadSleepTime = 1000;

        public BluetoothStatusThread()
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
            // The first reading comes one period after the start, then one every period until
            // StopThread signals the event.
            while (!stopEvent.WaitOne(statusThreadSleepTime, false))
            {
                SDKBT.BT_LOCAL_DEVICE_STATUS status = new SDKBT.BT_LOCAL_DEVICE_STATUS();
                SDKBT.LRD_BT_GetLocalDeviceStatus(ref status);

                // Copied to a local so a handler unsubscribing between the null check and the call
                // cannot cause a null invocation.
                BSM_BluetoothStatusDelegate myEvent = BST_BluetoothStatusEvent;
                if (myEvent != null)
                {
                    myEvent(new BluetoothStatusEventArgs(status));
                }
            }
        }
    }

    /// <summary>
    /// Carries one reading of the local device status to subscribers.
    /// </summary>
    public class BluetoothStatusEventArgs : EventArgs
    {
        public SDKBT.BT_LOCAL_DEVICE_STATUS status;

        public BluetoothStatusEventArgs(SDKBT.BT_LOCAL_DEVICE_STATUS status)
        {
            this.status = status;
        }
    }
}
