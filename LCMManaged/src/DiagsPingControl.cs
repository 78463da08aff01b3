/*
 * Hosts a Wi-Fi ping test panel: the user enters a destination address, delay, timeout and payload
 * size, then starts and stops a ping run held by a shared ping manager. Ping results and Wi-Fi
 * status updates arrive through manager events, which may fire off the UI thread, and are posted
 * to the UI thread with BeginInvoke before they touch controls. The status updates fill the client
 * IP label and, when the destination box still shows its placeholder, the access point address.
 * Both IP displays feed IsValidIpState, which decides whether the Start/Stop button is usable.
 * Renew IP and Reconnect buttons call native network and radio functions and log their steps into
 * the same status list.
 */
using Taldavia;
using LayoutManager;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Text;
using System.Threading;

namespace LCMManaged
{
    public class DiagsPingControl : UserControl
    {
        /// <summary>
        /// Caps the status list and also sets the interval for forced garbage collection: every
        /// 200th try triggers GC.Collect.
        /// </summary>
        private const uint PING_CLEANUP_COUNT = 200;
        /// <summary>
        /// Scratch text for the line being built for one ping result; cleared at the start of each
        /// result.
        /// </summary>
        private string outputText = "";
        private LayoutControl _diagsPingToolsLayoutManagerControl;
        private LayoutControl _panelLayoutManager;
        private WifiStatusManager wifiManager;
        private WifiPingManager _wifiPingManager;
        /// <summary>
        /// Last result received in the current run. Its counters feed the summary on Stop. Start
        /// sets it back to null.
        /// </summary>
        private WifiPingResultsEventArgs _pingEventArgs;
        /// <summary>
        /// Flips at the very end of startStopPingButton_Click, so code earlier in that method still
        /// sees the old state.
        /// </summary>
        private bool _isPinging;
        /// <summary>
        /// Text of the delay and timeout boxes as last passed through WifiGlobalsDialog.IsNumeric.
        /// Start converts these strings, not the boxes' current text.
        /// </summary>
        private string _delayTextStr;
        private string _timeoutTextStr;
        /// <summary>
        /// Running sum of round-trip times, with failed pings adding 0. Stop divides it by the try
        /// count, so it holds an average only after a run ends.
        /// </summary>
        private double _averagePingTime;

        #region LCM GUI Constructor

        /// <summary>
        /// Data required for initializing the LCM GUI.
        /// </summary>
        public DiagsPingControl()
        {
            InitializeComponent();

            // must be after InitializeComponent...
            InitializeMUIStrings();
            // This needs the six items added by InitializeMUIStrings. On an empty list, setting
            // index 0 would throw ArgumentOutOfRangeException.
            payloadComboBox.SelectedIndex = 0;

            // Seeds the cached strings from the designer defaults (1000 and 5000), so a Start with
            // untouched boxes sends those values.
            _delayTextStr = delayTextBox.Text;
            _timeoutTextStr = timeoutTextBox.Text;

            wifiManager = WifiStatusManager.Instance;
            wifiManager.WSM_WifiStatusEvent +=
                new WSM_WiFiStatusDelegate(_DisplayPingsControl_StatusEventHandler);

            _wifiPingManager = WifiPingManager.Instance;
            _wifiPingManager.WPM_WifiPingResultEvent +=
                new WPM_WiFiPingResultDelegate(_wifiPingManager_WPM_WifiPingResultEventHandler);

            // The outer layout control takes this control's own children. The second one, placed
            // inside panel1, takes the header label and destination box.
            _diagsPingToolsLayoutManagerControl = new LayoutControl(new RubberLayout());
            _diagsPingToolsLayoutManagerControl.Dock = DockStyle.Fill;
            _diagsPingToolsLayoutManagerControl.BackColor = Color.White;
            Controls.Add(_diagsPingToolsLayoutManagerControl);

            _panelLayoutManager = new LayoutControl(new RubberLayout());
            _panelLayoutManager.Dock = DockStyle.Fill;
            _panelLayoutManager.BackColor = Color.DodgerBlue;
            panel1.Controls.Add(_panelLayoutManager);

            _panelLayoutManager.AddControlsToLayout(panel1);

            _diagsPingToolsLayoutManagerControl.AddControlsToLayout(this);
            
              this.Dock = DockStyle.Fill;

            // The manager may already be running when this control is created. _isPinging is still
            // false at this point, so these assignments disable the inputs. The button is then
            // switched to Stop and the flag is raised to match.
            if (_wifiPingManager.IsPinging())
            {
                destinationIpTextBox.Enabled = _isPinging;
                delayTextBox.Enabled = _isPinging;
                timeoutTextBox.Enabled = _isPinging;
                payloadComboBox.Enabled = _isPinging;
                renewIPButton.Enabled = _isPinging;
                reconnectButton.Enabled = _isPinging;
                startStopPingButton.Text = Program.GetString("STOP");
                _isPinging = true;
                startStopPingButton.Enabled = true;
            }

            byte[] addr = _wifiPingManager.GetDestinationIP();
            // The OR of the four bytes is zero only when every byte is zero, which is treated as
            // no stored destination.
            if((addr[0] | addr[1] | addr[2] | addr[3]) != 0)
            {
                destinationIpTextBox.Text = addr[0] + "." +
                    addr[1] + "." +
                    addr[2] + "." +
                    addr[3];
            }
            // Sets the initial Start/Stop state. During a resumed run, _isPinging is true, so the
            // button stays enabled.
            IsValidIpState();
        }

        /// <summary>
        /// Set text for control using string resources.
        /// </summary>
        private void InitializeMUIStrings()
        {
            clientIpLabel.Text = Program.GetString("CLIENT_IP") + ": " + "---.---.---";
            destinationIpTextBox.Text = Program.GetString("DESTINATION_IP") + "...";
            startStopPingButton.Text = Program.GetString("START");
            renewIPButton.Text = Program.GetString("RENEW_IP");
            reconnectButton.Text = Program.GetString("RECONNECT");
            delayLabel.Text = Program.GetString("DELAY") + "(" + Program.GetString("MS") + ")";
            timeoutLabel.Text = Program.GetString("TIMEOUT") + "(" + Program.GetString("MS") + ")";
            payloadLabel.Text = Program.GetString("PAYLOAD") + "(" + Program.GetString("BYTES") + ")";

            payloadComboBox.Items.Add(Program.GetString("_32"));
            payloadComboBox.Items.Add(Program.GetString("_64"));
            payloadComboBox.Items.Add(Program.GetString("_128"));
            payloadComboBox.Items.Add(Program.GetString("_256"));
            payloadComboBox.Items.Add(Program.GetString("_512"));
            payloadComboBox.Items.Add(Program.GetString("_1024"));
        }

        #endregion LCM GUI Constructor

        #region Event Handlers

        /// <summary>
        /// Handler for incoming wifi ping results.
        /// </summary>
        /// <param name="e"> Frame Ping result. </param>
        private delegate void PingEventHandlerDelegate(WifiPingResultsEventArgs e);
        /// <summary>
        /// Results arrive from the ping manager, which may raise them off the UI thread. The
        /// handler checks IsDisposed and IsHandleCreated first because BeginInvoke on a disposed
        /// control, or on one whose window is not created yet, throws.
        /// </summary>
        private void _wifiPingManager_WPM_WifiPingResultEventHandler(WifiPingResultsEventArgs e)
        {
            // Ensure we don't send messages before the window exists or after the form is degenerated
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            // BeginInvoke queues the worker on the UI thread and returns without waiting, so the
            // manager's thread is not blocked by list updates.
            BeginInvoke(new PingEventHandlerDelegate(_wifiPingManager_WPM_WifiPingResultEventHandlerWorker), new object[] { e });
        }

        /// <summary>
        /// Runs on the UI thread for each result. For example, pingTries 5 with roundTripTime 12
        /// adds 12 to the sum and appends "(5) " plus the success text and "12" plus the ms text. A
        /// round-trip time of 0 is counted as a failure.
        /// </summary>
        private void _wifiPingManager_WPM_WifiPingResultEventHandlerWorker(WifiPingResultsEventArgs e)
        {
            outputText = "";
            _pingEventArgs = e;
            _averagePingTime += e.roundTripTime;
            if (e.roundTripTime != 0)
            {
                outputText = "(" + e.pingTries + ") " + Program.GetString("PING_SUCCESSFUL") +
                    " -- " + e.roundTripTime + Program.GetString("MS");
            }
            else
            {
                Taldavia.TorvoDorClass.IBlogdata("PING_FAILED\r\n",
                    Taldavia.TorvoDorClass.Trace_Level.WARN);
                outputText = "(" + e.pingTries + ") " + Program.GetString("PING_FAILED");
            }

            if (statusListBox.Items.Count == PING_CLEANUP_COUNT)
            {
                statusListBox.Items.RemoveAt(0);
            }

            // Keyed on the try count, not the list size, so the collection runs at tries 200, 400
            // and so on.
            if (e.pingTries % PING_CLEANUP_COUNT == 0)
            {
                GC.Collect();
            }

            statusListBox.Items.Add(outputText);

            // This check runs after the add, so the list holds at most PING_CLEANUP_COUNT - 1
            // entries after each result, also when other lines took it past the cap.
            while (statusListBox.Items.Count >= PING_CLEANUP_COUNT)
            {
                statusListBox.Items.RemoveAt(0); // removing the 1st item from the list.
            }

            // Selecting the last entry scrolls the newest line into view.
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
        }

        /// <summary>
        /// Delegate for incoming status events.
        /// </summary>
        /// <param name="e"> Status event argument. </param>
        private delegate void StatusEventHandlerDelegate(WifiStatusEventArgs e);
        /// <summary>
        /// Follows the same guard-then-BeginInvoke pattern as the ping result handler.
        /// </summary>
        private void _DisplayPingsControl_StatusEventHandler(WifiStatusEventArgs e)
        {
            // Ensure we don't send messages before the window exists or after the form is degenerated
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            BeginInvoke(new StatusEventHandlerDelegate(_DisplayPingsControl_StatusEventHandlerWorker), new object[] { e });
        }

        private void _DisplayPingsControl_StatusEventHandlerWorker(WifiStatusEventArgs e)
        {
            // An all-zero client address shows a placeholder with no digits. That makes
            // IsValidIpState, run through the label's TextChanged, disable Start.
            if ((e.status.client_IP[0] |
                        e.status.client_IP[1] |
                        e.status.client_IP[2] |
                        e.status.client_IP[3]) == 0)
            {
                clientIpLabel.Text = Program.GetString("CLIENT_IP") + ": --.--.--.--";
            }
            else
            {
                clientIpLabel.Text = Program.GetString("CLIENT_IP") + ":" +
                    e.status.client_IP[0] + "." +
                    e.status.client_IP[1] + "." +
                    e.status.client_IP[2] + "." +
                    e.status.client_IP[3];
            }

            // With no access point address there is nothing to suggest as a destination.
            if ((e.status.AP_IP[0] |
                        e.status.AP_IP[1] |
                        e.status.AP_IP[2] |
                        e.status.AP_IP[3]) == 0)
            {
                return;
            }

            String destinationText = destinationIpTextBox.Text;

            // The access point address is filled in only while the box still holds the
            // placeholder, so an address the user typed is never replaced. The new text triggers
            // TextChanged and re-checks the button.
            if (destinationText.Equals(Program.GetString("DESTINATION_IP") + "..."))
            {
                destinationIpTextBox.Text = e.status.AP_IP[0] + "." +
                    e.status.AP_IP[1] + "." +
                    e.status.AP_IP[2] + "." +
                    e.status.AP_IP[3];
            }
        }

        #endregion Event Handlers



        #region Control Event Handlers

        private void destinationIpTextBox_GotFocus(object sender, EventArgs e)
        {
            // Clears the placeholder so typing starts from an empty box.
            if (destinationIpTextBox.Text.Equals(Program.GetString("DESTINATION_IP") + "..."))
            {
                destinationIpTextBox.Text = "";
            }

            //Show SIP
            InteropMessage.ShowSIP(true);
        }

        private void destinationIpTextBox_LostFocus(object sender, EventArgs e)
        {
            // Restores the placeholder for any text that does not look like an address. The status
            // worker relies on that exact placeholder to know the box may be filled.
            if (!(IsValidIP(destinationIpTextBox.Text)))
            {
                destinationIpTextBox.Text = Program.GetString("DESTINATION_IP") + "...";
            }
        }

        private void startStopPingButton_Click(object sender, EventArgs e)
        {
            if (delayTextBox.Text.Equals(""))
            {
                MessageBox.Show("Invalid Delay Time. Please insert a value.", Program.GetString("ERROR"));
                return;
            }
            if (timeoutTextBox.Text.Equals(""))
            {
                MessageBox.Show("Invalid Timeout Time. Please insert a value.", Program.GetString("ERROR"));
                return;
            }

            // While stopped, _isPinging is false, so these lines disable the inputs for the run.
            // While running it is true, so they re-enable them on Stop.
            destinationIpTextBox.Enabled = _isPinging;
            delayTextBox.Enabled = _isPinging;
            timeoutTextBox.Enabled = _isPinging;
            payloadComboBox.Enabled = _isPinging;
            renewIPButton.Enabled = _isPinging;
            reconnectButton.Enabled = _isPinging;
            if (!(_isPinging))
            {
                _averagePingTime = 0;
                _pingEventArgs = null;
                startStopPingButton.Text = Program.GetString("STOP");
                _wifiPingManager.SetDestinationIP(destinationIpTextBox.Text);
                // Convert.ToUInt32 throws on non-numeric text. The payload value comes from a
                // DropDownList combo box, so its text is always one of the resource entries.
                _wifiPingManager.SetDelay(Convert.ToUInt32(_delayTextStr));
                _wifiPingManager.SetTimeout(Convert.ToUInt32(_timeoutTextStr));
                _wifiPingManager.SetPayloadSize(Convert.ToUInt32(payloadComboBox.Text));
                _wifiPingManager.PingStart();
            }
            else
            {
                _wifiPingManager.PingStop();
                startStopPingButton.Text = Program.GetString("START");
                // Runs before _isPinging flips, so the button stays enabled here either way.
                IsValidIpState();

                // This is null until the first result of this run arrives. Stopping before any
                // result skips the summary.
                if (_pingEventArgs != null)
                {
                    // Uses the counters of the last result. For example, 3 successes in 4 tries
                    // gives 75, printed as "75%".
                    Double success = ((Double)_pingEventArgs.pingSuccess / (Double)_pingEventArgs.pingTries) * 100;
                    String output = _pingEventArgs.pingTries + " " + 
                        Program.GetString("ATTEMPTS") +
                        " -- " + _pingEventArgs.pingSuccess + Program.GetString("GOOD") +
                        ": " + success.ToString("0") + "% " + 
                        Program.GetString("SUCCESS");
                    statusListBox.Items.Add(output);

                    // Turns the sum into an average over all tries, failures included. For
                    // example, times 10, 0 and 20 over 3 tries give 10.
                    _averagePingTime /= _pingEventArgs.pingTries;
                    String averageOutput = Program.GetString("INFO_AVG_RESPONSE_TIME") + _averagePingTime.ToString("0") + Program.GetString("MS");
                    statusListBox.Items.Add(averageOutput);
                }

                statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
            }
            _isPinging = !(_isPinging);
        }

        private bool IsValidIP(string IPAddress)
        {
            // Only the shape is checked: four dot-separated groups of one to three digits each,
            // with no test of the numeric range.
            Match regMatch = Regex.Match(IPAddress, @"^[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}$");

            if (!(regMatch.Success))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void destinationIpTextBox_TextChanged(object sender, EventArgs e)
        {
            IsValidIpState();
        }

        private void clientIpLabel_TextChanged(object sender, EventArgs e)
        {
            IsValidIpState();
        }

        private bool IsValidIpState()
        {
            bool retVal = false;

            int ipSubStart = clientIpLabel.Text.IndexOfAny("0123456789".ToCharArray());

            string ipSub = null;
            if (ipSubStart != -1)
            {
                ipSub = (clientIpLabel.Text).Substring(ipSubStart);
            }

            if ((IsValidIP(destinationIpTextBox.Text) &&
                (ipSub != null && IsValidIP(ipSub))) || _isPinging)
            {
                startStopPingButton.Enabled = true;
                retVal = true;
            }
            else
            {
                startStopPingButton.Enabled = false;
            }

            return retVal;
        }

        private void delayTextBox_TextChanged(object sender, EventArgs e)
        {
            // Passes the cached string by ref so the helper can update it from the box.
            WifiGlobalsDialog.IsNumeric(delayTextBox, ref _delayTextStr);
        }

        private void timeoutTextBox_TextChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.IsNumeric(timeoutTextBox, ref _timeoutTextStr);
        }

        private void renewIPButton_Click(object sender, EventArgs e)
        {
            int length = 0;
            InteropMessage.IP_ADAPTER_INDEX_MAP adapter = new InteropMessage.IP_ADAPTER_INDEX_MAP();

            StringBuilder interfaceName = new StringBuilder();
            Taldavia.WIFI.SDK.LRD_WF_GetInterfaceName(interfaceName);
            // The first call passes no buffer and only reports the size needed in length. The
            // buffer is then allocated with LPTR, which zero-fills it, and the second call fills
            // it.
            int returnVal = InteropMessage.GetAdaptersInfo(IntPtr.Zero, ref length);
            IntPtr adapterInfoBuffer = InteropMessage.LocalAlloc(InteropMessage.LPTR, length);

            returnVal = InteropMessage.GetAdaptersInfo(adapterInfoBuffer, ref length);

            if (returnVal == InteropMessage.IP_SUCCESS)
            {
                // Walks the adapter chain through Next until it ends. The last adapter whose name
                // matches the interface name in its first two characters, ignoring case, is the
                // one used.
                for (IP_ADAPTER_INFO ptr = new IP_ADAPTER_INFO(adapterInfoBuffer, 0);
                    ptr != null;
                    ptr = ptr.Next)
                {
                    // string.Compare returns 0 on a match. Convert.ToBoolean(0) is false, and the
                    // negation turns that into true.
                    if (!Convert.ToBoolean(string.Compare(ptr.AdapterName, 0, interfaceName.ToString(), 0, 2, true)))
                    {
                        adapter.Index = (int)ptr.Index;
                        adapter.Name = ptr.AdapterName;
                    }
                }
            }

            statusListBox.Items.Add("---" + Program.GetString("INFO_RELEASING_IP_ADDRESS") + "...---");
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
            // If no adapter matched, the default-constructed map is passed as it stands.
            returnVal = InteropMessage.IpReleaseAddress(ref adapter);

            returnVal = InteropMessage.IpRenewAddress(ref adapter);
            statusListBox.Items.Add("---" + Program.GetString("INFO_RENEWING_IP_ADDRESS") + "---");
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;

            // Frees the buffer from LocalAlloc. The adapter entries read from it are not used
            // after this point.
            InteropMessage.LocalFree(adapterInfoBuffer);
        }

        private void reconnectButton_Click(object sender, EventArgs e)
        {
            statusListBox.Items.Add("---" + Program.GetString("RECONNECTING") + "---");
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;

            statusListBox.Items.Add("---" + Program.GetString("INFO_DISABLING_RADIO") + "---");
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
            // The radio stays disabled for 1500 ms on the UI thread before it is enabled again.
            Taldavia.WIFI.SDK.RadioDisable();
            Thread.Sleep(1500);

            statusListBox.Items.Add("---" + Program.GetString("INFO_ENABLING_RADIO") + "---");
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
            Taldavia.WIFI.SDK.RadioEnable();

            statusListBox.Items.Add("---" + Program.GetString("INFO_RECONNECT_COMPLETE") + "---");
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
        }

        #endregion Control Event Handlers

        #region Destructor

        protected override void Dispose(bool disposing)
        {
            // Removing a newly built delegate works because delegate equality compares target and
            // method. Without this, the managers would keep a reference to this control and keep
            // raising events at it.
            if (disposing)
            {
                // Unregister from the global ping event handler
                _wifiPingManager.WPM_WifiPingResultEvent -=
                    new WPM_WiFiPingResultDelegate(_wifiPingManager_WPM_WifiPingResultEventHandler);

                wifiManager.WSM_WifiStatusEvent -=
                    new WSM_WiFiStatusDelegate(_DisplayPingsControl_StatusEventHandler);

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion Destructor

        #region Component Designer generated code

        private IContainer components = null;
        private System.Windows.Forms.Label clientIpLabel;
        private System.Windows.Forms.TextBox destinationIpTextBox;
        private System.Windows.Forms.ListBox statusListBox;
        private System.Windows.Forms.Button startStopPingButton;
        private System.Windows.Forms.Button renewIPButton;
        private System.Windows.Forms.Button reconnectButton;
        private System.Windows.Forms.Label delayLabel;
        private System.Windows.Forms.Label timeoutLabel;
        private System.Windows.Forms.Label payloadLabel;
        private System.Windows.Forms.TextBox delayTextBox;
        private System.Windows.Forms.TextBox timeoutTextBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox payloadComboBox;

        /// <summary>
        /// The texts set here are replaced by InitializeMUIStrings, which the constructor calls
        /// right after this method. The DropDownList style on the payload box limits its text to
        /// the listed items.
        /// </summary>
        private void InitializeComponent()
        {
            this.clientIpLabel = new System.Windows.Forms.Label();
            this.destinationIpTextBox = new System.Windows.Forms.TextBox();
            this.statusListBox = new System.Windows.Forms.ListBox();
            this.startStopPingButton = new System.Windows.Forms.Button();
            this.renewIPButton = new System.Windows.Forms.Button();
            this.reconnectButton = new System.Windows.Forms.Button();
            this.delayLabel = new System.Windows.Forms.Label();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.payloadLabel = new System.Windows.Forms.Label();
            this.delayTextBox = new System.Windows.Forms.TextBox();
            this.timeoutTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.payloadComboBox = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // clientIpLabel
            // 
            this.clientIpLabel.ForeColor = System.Drawing.Color.Snow;
            this.clientIpLabel.Location = new System.Drawing.Point(3, 3);
            this.clientIpLabel.Name = "clientIpLabel";
            this.clientIpLabel.Size = new System.Drawing.Size(131, 23);
            this.clientIpLabel.Text = "Client IP: ---.---.---";
            this.clientIpLabel.TextChanged += new System.EventHandler(this.clientIpLabel_TextChanged);
            // 
            // destinationIpTextBox
            // 
            this.destinationIpTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.destinationIpTextBox.ForeColor = System.Drawing.Color.DimGray;
            this.destinationIpTextBox.Location = new System.Drawing.Point(134, 3);
            this.destinationIpTextBox.Name = "destinationIpTextBox";
            this.destinationIpTextBox.Size = new System.Drawing.Size(103, 23);
            this.destinationIpTextBox.TabIndex = 1;
            this.destinationIpTextBox.Text = "Destination IP...";
            this.destinationIpTextBox.TextChanged += new System.EventHandler(this.destinationIpTextBox_TextChanged);
            this.destinationIpTextBox.GotFocus += new System.EventHandler(this.destinationIpTextBox_GotFocus);
            this.destinationIpTextBox.LostFocus += new System.EventHandler(this.destinationIpTextBox_LostFocus);
            // 
            // statusListBox
            // 
            this.statusListBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.statusListBox.Location = new System.Drawing.Point(3, 37);
            this.statusListBox.Name = "statusListBox";
            this.statusListBox.Size = new System.Drawing.Size(234, 34);
            this.statusListBox.TabIndex = 2;
            // 
            // startStopPingButton
            // 
            this.startStopPingButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.startStopPingButton.Enabled = false;
            this.startStopPingButton.Location = new System.Drawing.Point(3, 77);
            this.startStopPingButton.Name = "startStopPingButton";
            this.startStopPingButton.Size = new System.Drawing.Size(72, 20);
            this.startStopPingButton.TabIndex = 3;
            this.startStopPingButton.Text = "Start";
            this.startStopPingButton.Click += new System.EventHandler(this.startStopPingButton_Click);
            // 
            // renewIPButton
            // 
            this.renewIPButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.renewIPButton.Location = new System.Drawing.Point(81, 77);
            this.renewIPButton.Name = "renewIPButton";
            this.renewIPButton.Size = new System.Drawing.Size(73, 20);
            this.renewIPButton.TabIndex = 4;
            this.renewIPButton.Text = "Renew IP";
            this.renewIPButton.Click += new System.EventHandler(this.renewIPButton_Click);
            // 
            // reconnectButton
            // 
            this.reconnectButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.reconnectButton.Location = new System.Drawing.Point(160, 77);
            this.reconnectButton.Name = "reconnectButton";
            this.reconnectButton.Size = new System.Drawing.Size(77, 20);
            this.reconnectButton.TabIndex = 5;
            this.reconnectButton.Text = "Reconnect";
            this.reconnectButton.Click += new System.EventHandler(this.reconnectButton_Click);
            // 
            // delayLabel
            // 
            this.delayLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.delayLabel.Location = new System.Drawing.Point(3, 134);
            this.delayLabel.Name = "delayLabel";
            this.delayLabel.Size = new System.Drawing.Size(131, 20);
            this.delayLabel.Text = "Delay(ms)";
            this.delayLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // timeoutLabel
            // 
            this.timeoutLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.timeoutLabel.Location = new System.Drawing.Point(3, 106);
            this.timeoutLabel.Name = "timeoutLabel";
            this.timeoutLabel.Size = new System.Drawing.Size(131, 20);
            this.timeoutLabel.Text = "Timeout(ms)";
            this.timeoutLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // payloadLabel
            // 
            this.payloadLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.payloadLabel.Location = new System.Drawing.Point(3, 161);
            this.payloadLabel.Name = "payloadLabel";
            this.payloadLabel.Size = new System.Drawing.Size(131, 20);
            this.payloadLabel.Text = "Payload(Bytes)";
            this.payloadLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // delayTextBox
            // 
            this.delayTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.delayTextBox.Location = new System.Drawing.Point(151, 131);
            this.delayTextBox.Name = "delayTextBox";
            this.delayTextBox.Size = new System.Drawing.Size(86, 23);
            this.delayTextBox.TabIndex = 9;
            this.delayTextBox.Text = "1000";
            this.delayTextBox.TextChanged += new System.EventHandler(this.delayTextBox_TextChanged);
            // 
            // timeoutTextBox
            // 
            this.timeoutTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.timeoutTextBox.Location = new System.Drawing.Point(151, 103);
            this.timeoutTextBox.Name = "timeoutTextBox";
            this.timeoutTextBox.Size = new System.Drawing.Size(86, 23);
            this.timeoutTextBox.TabIndex = 10;
            this.timeoutTextBox.Text = "5000";
            this.timeoutTextBox.TextChanged += new System.EventHandler(this.timeoutTextBox_TextChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DodgerBlue;
            this.panel1.Controls.Add(this.clientIpLabel);
            this.panel1.Controls.Add(this.destinationIpTextBox);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 31);
            // 
            // payloadComboBox
            // 
            this.payloadComboBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.payloadComboBox.Location = new System.Drawing.Point(151, 158);
            this.payloadComboBox.Name = "payloadComboBox";
            this.payloadComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.payloadComboBox.Size = new System.Drawing.Size(86, 23);
            this.payloadComboBox.TabIndex = 16;
            // 
            // DiagsPingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Snow;
            this.Controls.Add(this.payloadComboBox);
            this.Controls.Add(this.timeoutTextBox);
            this.Controls.Add(this.delayTextBox);
            this.Controls.Add(this.payloadLabel);
            this.Controls.Add(this.timeoutLabel);
            this.Controls.Add(this.delayLabel);
            this.Controls.Add(this.reconnectButton);
            this.Controls.Add(this.renewIPButton);
            this.Controls.Add(this.startStopPingButton);
            this.Controls.Add(this.statusListBox);
            this.Controls.Add(this.panel1);
            this.Name = "DiagsPingControl";
            this.Size = new System.Drawing.Size(240, 184);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
