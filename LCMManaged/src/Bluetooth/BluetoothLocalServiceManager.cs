/*
 * Keeps one shared list of the local Bluetooth services that the SDK reports, each wrapped in a
 * BluetoothService. The lazily created instance fills the list when it is built and again on each
 * RefreshManager call. Each added service has its change event routed to
 * service_ServiceChangedEvent, which raises ManagerChangedEvent. Callers read services by index
 * and count from the list, not from the raw SDK array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Taldavia.Bluetooth;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    class BluetoothLocalServiceManager
    {
        //Create event to notify when local bluetooth services are updated
        public event BSM_ManagerServiceChangeDelegate ManagerChangedEvent
        {
            // Synchronized locks the manager instance while a handler is added or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { managerChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { managerChanged -= value; }
        }
        //Delegate that notifies when services are updated.
        BSM_ManagerServiceChangeDelegate managerChanged;
        private static BluetoothLocalServiceManager instance;

        private SDKBT.BT_SERVICE[] localServiceArray;
        private UInt32 numberOfLocalServices;

        private List<BluetoothService> serviceManagerList;
        
        /// <summary>
        /// Private, so a manager can only be obtained through Instance; construction fills the
        /// list.
        /// </summary>
        private BluetoothLocalServiceManager()
        {
            RefreshManager();
            
        }

        public static BluetoothLocalServiceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BluetoothLocalServiceManager();
                }
                return instance;
            }
        }

        public void RefreshManager()
        {
            // Both are replaced on each call, so services from an earlier refresh leave the list,
            // and the SDK array has room for 20 entries.
            serviceManagerList = new List<BluetoothService>();
            localServiceArray = new SDKBT.BT_SERVICE[20];
            //Get available services.
            if (SDKBT.LRD_BT_GetAllLocalServices(ref localServiceArray, ref numberOfLocalServices) == SDKBT.LRDBTERR.LRDBTERR_SUCCESS)
            {
                // Runs only on success, so a failed call leaves the list empty; the SDK sets
                // numberOfLocalServices, and a count of 3 reads indexes 0 to 2.
                for (int c = 0; c < numberOfLocalServices; c++)
                {
                    AddLocalService(new BluetoothService(localServiceArray[c]));
                
                }                
            }             
        }

        public BluetoothService GetServiceAtIndex(int index)
        {
            // The index must be below GetNumberOfLocalServices, or List throws
            // ArgumentOutOfRangeException.
            return serviceManagerList[index];
        }

        public int GetNumberOfLocalServices()
        {
            return serviceManagerList.Count;
        }

        public void AddLocalService(BluetoothService service)
        {
            serviceManagerList.Add(service);
            service.ServiceChangedEvent += new BS_ServiceChangeDelegate(service_ServiceChangedEvent);
        }

        void service_ServiceChangedEvent(bool isEnabled)
        {
            //Update with the services.                  
            if (managerChanged != null)
            {
                // Always passes true, whatever isEnabled the service reported.
                managerChanged(true);
            }
        }

        public void RemoveLocalSPPService(BluetoothService service)
        {
            // Removes the server from the stack by the name the stack knows, an unsaved rename
            // aside, before dropping it from the list; no change event is raised.
            SDKBT.LRD_BT_RemoveSerialPortServer(service.SavedServiceName);
            serviceManagerList.Remove(service);                    
        }
    }
}
