using System;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Taldavia.Bluetooth;

namespace LCMManaged.Bluetooth
{
    public partial class BluetoothServiceDiscovery : Form
    {
        private SDKBT.BT_SERVICE[] servicesArray;
        private String _SelectedDeviceName;
        private UInt32 numberOfServices;
        private bool startSearch;

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothServiceDiscovery"/> class.
        /// </summary>
        public BluetoothServiceDiscovery()
        {
            InitializeComponent();

            InitializeMUIStrings();

            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothServiceDiscovery"/> class.
        /// </summary>
        /// <param name="StartSearch">if set to <c>true</c> [start search].</param>
        public BluetoothServiceDiscovery(bool StartSearch)
            : this()
        {
            this.startSearch = StartSearch;
        }

        /// <summary>
        /// Initializes the MUI strings.
        /// </summary>
        private void InitializeMUIStrings()
        {
            this.refreshBtn.Text = Program.GetString("REFRESH");
            this.connectBtn.Text = Program.GetString("CONNECT");
            this.infoTextBox.Text = Program.GetString("INFO_CHOOSE_SERVICES_CONNECT");
            this.Text = Program.GetString("BLUETOOTH_SERVICES");
        }

        /// <summary>
        /// Sets the name of the selected device.
        /// </summary>
        /// <param name="selectedDeviceName">Name of the selected device.</param>
        public void SetSelectedDeviceName(String selectedDeviceName)
        {
            this._SelectedDeviceName = selectedDeviceName;
        }

        /// <summary>
        /// Gets the stored services.
        /// </summary>
        private void GetStoredServices()
        {
            // The buffer holds 20 services. numberOfServices is reset to 0, so a failed call
            // leaves an empty list.
            this.servicesArray = new SDKBT.BT_SERVICE[20];
            this.numberOfServices = 0;
            
            SDKBT.LRD_BT_GetAllRemoteServices(_SelectedDeviceName, ref this.servicesArray, ref this.numberOfServices);
        }

        /// <summary>
        /// Searches the devices services.
        /// </summary>
        /// <returns></returns>
        private SDKBT.LRDBTERR SearchDevicesServices()
        {
        	SDKBT.LRDBTERR returnValue;
        	
            // The SDP search can return up to 20 service types, and the same 20 is passed to it as
            // the buffer length.
            SDKBT.BT_SERVICE_TYPE[] serviceTypeArray = new SDKBT.BT_SERVICE_TYPE[20];
            SDKBT.BT_DEVICE Device = new SDKBT.BT_DEVICE();

            this.numberOfServices = 0;

            SDKBT.LRD_BT_GetDevice(this._SelectedDeviceName, ref Device);
            returnValue = SDKBT.LRD_BT_SDP_ServiceSearch(Device.deviceAddress, serviceTypeArray, 20, ref this.numberOfServices);

            if (returnValue == SDKBT.LRDBTERR.SUCCESS)
            {
                this.AddServiceType(serviceTypeArray);
            }
            
            return returnValue;
        }

        /// <summary>
        /// Adds the type of the service.
        /// </summary>
        /// <param name="serviceTypeArray">The service type array.</param>
        private void AddServiceType(SDKBT.BT_SERVICE_TYPE[] serviceTypeArray)
        {
            SDKBT.BT_SERVICE service;
            SDKBT.LRDBTERR response = SDKBT.LRDBTERR.SUCCESS;
            // The whole 20-slot array is walked, not just numberOfServices. Unused slots stay at
            // the enum default and are skipped unless that value is one of the listed types.
            for (int i = 0; i < serviceTypeArray.Length; i++)
            {
                service = new SDKBT.BT_SERVICE();
                service.serviceType = serviceTypeArray[i];
                switch (service.serviceType)
                {
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_SPP:        //SPP  UUID:0x1101
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_OPP:        //OPP  UUID:0x1105
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_FTP:        //FTP  UUID:0x1106
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HSP:        //HSP  UUID:0x1108
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_A2DP_SINK:  //A2DP_SINK UUID:0x110B
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_PANU:       //PANU UUID:0x1115
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_NAP:        //NAP  UUID:0x1116
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_GN:         //GN   UUID:0x1117
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HFP:        //HFP  UUID:0x111E
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HID:        //HID  UUID:0x1124
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HSP_HS:     //HSP_HS UUID:0x1131
                        // Only a service the stack stored is listed.
                        response = SDKBT.LRD_BT_AddRemoteService(_SelectedDeviceName, ref service);
                        if (response == SDKBT.LRDBTERR.SUCCESS)
                        {
                            servicesListView.Items.Add(new ListViewItem(service.serviceName));                            
                        }
                        break;
                    default:
                        break;              
                }
            }
        }

        /// <summary>
        /// Handles the Load event of the BluetoothServiceDiscovery control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BluetoothServiceDiscovery_Load(object sender, EventArgs e)
        {
            // With no device name set, the list stays empty and no search is run.
            if (_SelectedDeviceName != null)
            {
                GetStoredServices();
                AddServicesToList(servicesArray);
                // Passing null sender and args is fine here, because refreshBtn_Click uses
                // neither.
                if (startSearch) refreshBtn_Click(null, null);
            }
        }

        /// <summary>
        /// Adds the services to list.
        /// </summary>
        /// <param name="services">The services.</param>
        private void AddServicesToList(SDKBT.BT_SERVICE[] services)
        {
            for (int i = 0; i < this.numberOfServices; i++)
            {
                servicesListView.Items.Add(new ListViewItem(services[i].serviceName));
            }
        }

        /// <summary>
        /// Handles the Click event of the refreshBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void refreshBtn_Click(object sender, EventArgs e)
        {
            // The stored services are read and then deleted by name before the new search, so only
            // services found by this SDP pass are kept for the device.
            servicesListView.Clear();
                
            GetStoredServices();

            for (int i = 0; i < this.numberOfServices; i++)
            {
                SDKBT.LRD_BT_DeleteRemoteServiceByName(_SelectedDeviceName, servicesArray[i].serviceName);
            }

            this.infoTextBox.Text = Program.GetString("INFO_SEARCHING_FOR_SERVICES");
            if (this.SearchDevicesServices() == SDKBT.LRDBTERR.SUCCESS)
            {
                this.infoTextBox.Text = Program.GetString("INFO_SEARCHING_FOR_SERVICES_COMPLETE");
            }
            else
            {
                this.infoTextBox.Text = Program.GetString("ERROR") +" "+ Program.GetString("INFO_SEARCHING_FOR_SERVICES");
            }

        }

        /// <summary>
        /// Handles the Click event of the connectBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void connectBtn_Click(object sender, EventArgs e)
        {
            bool canNotConnect = false;
            String response = Program.GetString("INFO_UNABLE_TO_CONNECT")+" ";
            SDKBT.LRDBTERR status = SDKBT.LRDBTERR.SUCCESS;

            // A service that fails to connect is unchecked and named in the message. The dialog
            // closes only when every checked service connects, including when none is checked.
            foreach (ListViewItem item in servicesListView.Items)
            {
                if (item.Checked)
                {
                    status = SDKBT.LRD_BT_ServiceConnect(_SelectedDeviceName, item.Text);
                    if (status != SDKBT.LRDBTERR.SUCCESS)
                    {
                        response = response + item.Text + " "; 
                        item.Checked = false;
                        canNotConnect = true;
                    }
                }
            }
            if (canNotConnect)
            {
                this.infoTextBox.Text = response;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Handles the ItemCheck event of the servicesListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ItemCheckEventArgs"/> instance containing the event data.</param>
        private void servicesListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before Checked changes, so on an uncheck the item at e.Index is
            // skipped. It still reads as checked.
            if (e.NewValue == CheckState.Checked)
            {
                connectBtn.Enabled = true;
            }
            else
            {
                for (int i = 0; i < servicesListView.Items.Count; i++)
                {
                    if ((servicesListView.Items[i].Checked) && (i != e.Index))
                    {
                        connectBtn.Enabled = true;
                        return;
                    }
                }
                connectBtn.Enabled = false;
            }
        }     
    }
}
