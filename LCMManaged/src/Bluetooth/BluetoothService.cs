using System;
using Taldavia.Bluetooth;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// Wraps one Bluetooth service structure. Setters only edit the local copy; ModifyService
    /// pushes it to the stack.
    /// </summary>
    public class BluetoothService
    {
        // hold the c structure that is a service
        private SDKBT.BT_SERVICE _service;

        // to be set if it's a remote device
        private string _deviceName;

        /// <summary>
        /// The name the stack knows, captured at construction and after each save, so the local
        /// modify call looks up the service by it even after ServiceName is changed.
        /// </summary>
        private string _serviceName = "";

        public event BS_ServiceChangeDelegate ServiceChangedEvent;

        /// <summary>
        /// This is used to create a local service, when constructed
        /// the _serviceName is set to use the modify local api
        /// </summary>
        /// <param name="service"></param>
        public BluetoothService (SDKBT.BT_SERVICE service)
        {
            _service = service;
            _serviceName = service.serviceName;
        }

        /// <summary>
        /// This is used to create a remote service, when constructed
        /// the _deviceName is set to use the modify remote api
        /// </summary>
        /// <param name="deviceName"></param>
        /// <param name="service"></param>
        public BluetoothService (String deviceName, SDKBT.BT_SERVICE service) : this (service)
        {
            _deviceName = deviceName;
        }

        /// <summary>
        /// The flag passed to subscribers is false only when PortID is given zero.
        /// </summary>
        public void FireServiceChangeEvent (bool isEnabled)
        {
            if (ServiceChangedEvent != null)
                ServiceChangedEvent(isEnabled);
        }

        public string FilePath
        {
            get { 
                return _service.filePath; 
            }
            set
            {
                // Compares against the stored path, so it throws if that path is null. Unchanged
                // values raise no event.
                if (!_service.filePath.Equals(value))
                {
                    _service.filePath = value;

                    FireServiceChangeEvent(true);
                }
            }
        }

        public uint PortID
        {
            get { 
                return _service.portID; 
            }
            set
            {
                // Port zero is rejected: the stored port is kept and subscribers are told the
                // change is not valid.
                if (0 != value)
                {
                    _service.portID = value;

                    FireServiceChangeEvent(true);
                }
                else
                    FireServiceChangeEvent(false);
            }
        }

        public uint isEnabled
        {
            get
            {
                return _service.isEnabled;
            }
            set
            {
                _service.isEnabled = value;

                FireServiceChangeEvent(true);
            }
        }

        public string ServiceName
        {
            get { return _service.serviceName; }
            set
            {
                _service.serviceName = value;

                FireServiceChangeEvent(true);
            }
        }

        /// <summary>
        /// The name the stack knows, which an edit of ServiceName changes only on save.
        /// </summary>
        public string SavedServiceName
        {
            get { return _serviceName; }
        }

        public SDKBT.BT_SERVICE_TYPE ServiceType
        {
            get {
                return _service.serviceType;
            }
        }

        /// <summary>
        /// A device name selects the remote call, which looks up the current service name;
        /// otherwise the local call uses the name the stack knows and passes the structure by ref.
        /// </summary>
        public bool ModifyService ()
        {
            // decide which api to call 
            if (_deviceName != null)
            {
                if (SDKBT.LRD_BT_ModifyRemoteServiceByName(_deviceName, _service.serviceName, _service) == SDKBT.LRDBTERR.LRDBT_OK)
                    return true;
            }
            else
            {
                if (SDKBT.LRD_BT_ModifyLocalServiceByName (_serviceName, ref _service) == SDKBT.LRDBTERR.LRDBT_OK)
                {
                    _serviceName = _service.serviceName;
                    return true;
                }
            }
            return false;
        }
    }
}
