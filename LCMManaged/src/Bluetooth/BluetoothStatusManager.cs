using Taldavia.Bluetooth;
using static Taldavia.Bluetooth.SDKBT;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    sealed class BluetoothStatusManager
    {
        public event BSM_BluetoothStatusDelegate BSM_BluetoothStatusEvent; // an event delegate to let the host know that a bluetooth status event has occurred  

        // singleton instance of the Bluetooth Status Manager
        static BluetoothStatusManager instance;
        BT_LOCAL_DEVICE_STATUS _status; // current bluetooth status from the sdk

        BluetoothStatusThread statusThreadObj;

        // default constructor
       BluetoothStatusManager()
        {
            // Read the status before the worker starts, so GetStatus has a value before the first
            // change event arrives.
            LRD_BT_GetLocalDeviceStatus(ref _status);

            statusThreadObj = new BluetoothStatusThread();
            // Subscribe before StartThread so that no change raised by the worker is missed.
            statusThreadObj.BST_BluetoothStatusEvent +=new BSM_BluetoothStatusDelegate (_BSM_StatusEventHandler);
            statusThreadObj.StartThread();
        }

        // singleton instance
        public static BluetoothStatusManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BluetoothStatusManager();
                }
                return instance;
            }
        }

        // clean up the bluetooth status manager
        public void CleanUp()
        {
            // Unsubscribe before stopping, so no event reaches this manager during shutdown.
            statusThreadObj.BST_BluetoothStatusEvent -= _BSM_StatusEventHandler;
            statusThreadObj.StopThread();
            statusThreadObj = null;
        }

        // return the current bluetooth status
        public BT_LOCAL_DEVICE_STATUS GetStatus()
        {
            return _status;
        }

        // handle the bluetooth status delegate
        private void _BSM_StatusEventHandler(BluetoothStatusEventArgs e)
        {
            // Store the new status before notifying, so listeners that call GetStatus see the
            // value they were told about.
            _status = e.status;
            BSM_BluetoothStatusEvent?.Invoke(e);
        }

    }
}
