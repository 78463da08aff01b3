/*
 * Drives the program's Bluetooth forms and controls against the SDKBT calls: each test builds a
 * fresh radio with Radio and pairs devices through the SDK. It then opens a status panel,
 * configuration panel, scan dialog, devices dialog, service settings or local services dialog, and
 * reaches private fields and handlers by reflection. Clicks are simulated by invoking handlers or
 * Control.OnClick, and results are checked on the controls and by reading back through SDKBT.
 * Answer closes modal prompts from a WinForms timer while each dialog's own message loop runs, and
 * Pump waits for asynchronous updates by processing messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LCMManaged;
using LCMManaged.Bluetooth;
using Taldavia.Bluetooth;
using Xunit;
using T = Taldavia.Bluetooth.SDKBT.BT_SERVICE_TYPE;

namespace Tests
{
    /// <summary>The Bluetooth screens as the program joins them, against the stack's stand-in.</summary>
    public class BluetoothTests
    {
        /// <summary>
        /// Public and non-public, instance and static, so F, Call and Tap can reach private fields,
        /// private handlers and protected methods.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // laptop, phone without a name, desktop, headset, mouse, a health device (no icon of its own)
        const string Air = "Laptop|00:11:22:33:44:01|0x10010C|1101,1105|-50\n|00:11:22:33:44:02|0x5A020C|1105,1106|-70\n" +
            "Desk|00:11:22:33:44:03|0x000104||-60\nSet|00:11:22:33:44:04|0x200404||-60\nMouse|00:11:22:33:44:05|0x002580||-60\nScale|00:11:22:33:44:06|0x000900||-60\n";
        /// <summary>
        /// Only one answering timer exists at a time; Answer disposes the previous one, so a new
        /// call drops any replies still queued.
        /// </summary>
        static System.Windows.Forms.Timer answering;

        static object F(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
        /// <summary>
        /// GetMethod looks up by name alone, so the named method must have a single overload.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
        /// <summary>
        /// Handlers are invoked with a null sender and empty event arguments.
        /// </summary>
        static void Click(object o, string handler) { Call(o, handler, null, EventArgs.Empty); }
        /// <summary>
        /// OnClick is protected on Control, so it is invoked by reflection; a CheckBox with
        /// AutoCheck on toggles Checked there, as on a user click.
        /// </summary>
        static void Tap(CheckBox box) { typeof(Control).GetMethod("OnClick", Any).Invoke(box, new object[] { EventArgs.Empty }); }
        /// <summary>
        /// Depth first, each parent before its children, covering every nested control.
        /// </summary>
        static IEnumerable<Control> All(Control c) { foreach (Control x in c.Controls) { yield return x; foreach (Control y in All(x)) yield return y; } }
        /// <summary>
        /// Reads the static Instance property of a type looked up by name in the assembly that
        /// holds BluetoothService.
        /// </summary>
        static object Single(string type) { return typeof(BluetoothService).Assembly.GetType("LCMManaged.Bluetooth." + type).GetProperty("Instance").GetValue(null); }

        /// <summary>
        /// Processes messages every 25 ms for at most 400 rounds, about ten seconds, then fails if
        /// done is still false.
        /// </summary>
        static void Pump(Func<bool> done) { for (int i = 0; i < 400 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } Assert.True(done()); }

        // Answers the next modal dialogs in turn: "Result", "Result:text" (typed first) or "File:path";
        // what stays in the queue was never asked.
        static Queue<string> Answer(params string[] replies)
        {
            var queue = new Queue<string>(replies);
            Form last = null, seen = null;
            int ticks = 0;
            if (answering != null) answering.Dispose();
            answering = new System.Windows.Forms.Timer { Interval = 100 };
            answering.Tick += delegate
            {
                // The newest visible modal form in OpenForms is the one currently waiting for
                // input.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                // last keeps a form from being answered twice while it closes; with the queue
                // empty the timer only idles.
                if (f == null || f == last || queue.Count == 0) return;
                // ticks counts the 100 ms ticks since this form was first seen.
                if (f != seen) { seen = f; ticks = 0; }
                string[] r = queue.Peek().Split(new[] { ':' }, 2);
                // A plain prompt is answered on its second tick and a file dialog on its tenth,
                // about one second in, giving it time to fill its controls.
                if (++ticks < (r[0] == "File" ? 10 : 2)) return;    // let it settle first
                last = f;
                queue.Dequeue();
                if (r[0] == "File")
                {
                    // The dialog's editable combo box takes the path, and its Open button confirms
                    // it.
                    All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = r[1];
                    All(f).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                    return;
                }
                // For "OK:12", 12 is typed into the first text box, then "OK" is parsed by enum
                // name into DialogResult, which closes the modal form.
                if (r.Length > 1) All(f).OfType<TextBox>().First().Text = r[1];
                f.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), r[0]);
            };
            answering.Start();
            return queue;
        }

        /// <summary>
        /// The device list is written before registering with the stack, and global settings are
        /// reloaded afterwards, so every test starts from the same radio.
        /// </summary>
        static StateFolder Radio() { var s = new StateFolder(); s.Write("bt-air.txt", Air); SDKBT.LRD_BT_RegisterWithStack(); GlobalSetting.Instance.RefreshGlobalSettings(); return s; }

        static string Pair(string address, params T[] services)
        {
            string name = null;
            var done = new ManualResetEvent(false);
            // "00:11:22:33:44:01" becomes the six bytes 0x00 through 0x01, parsed as hex.
            var addr = new SDKBT.BT_ADDR { address = address.Split(':').Select(h => Convert.ToByte(h, 16)).ToArray() };
            SDKBT.LRD_BT_BondingStartBDADDR(addr, (r, p) => { name = r.btDevice.deviceName; done.Set(); }, 0);
            Assert.True(done.WaitOne(5000));
            // Services are added under the name the bonding callback reported, and that name is
            // returned for later lookups.
            foreach (T t in services) { var svc = new SDKBT.BT_SERVICE { serviceType = t }; SDKBT.LRD_BT_AddRemoteService(name, ref svc); }
            return name;
        }

        /// <summary>
        /// At most 20 services are fetched; n trims the array to the filled ones.
        /// </summary>
        static SDKBT.BT_SERVICE[] Remote(string device) { var l = new SDKBT.BT_SERVICE[20]; uint n = 0; SDKBT.LRD_BT_GetAllRemoteServices(device, ref l, ref n); return l.Take((int)n).ToArray(); }

        static string[] Local(T type)
        {
            var l = new SDKBT.BT_SERVICE[20]; uint n = 0;
            SDKBT.LRD_BT_GetAllLocalServices(ref l, ref n);
            // Each entry becomes "name=isEnabled", for example "Scanner=1", so name and enabled
            // flag are compared in one string.
            return l.Take((int)n).Where(x => x.serviceType == type).Select(x => x.serviceName + "=" + x.isEnabled).ToArray();
        }

        static SDKBT.BT_LOCAL_DEVICE_STATUS LocalStatus() { var st = new SDKBT.BT_LOCAL_DEVICE_STATUS(); SDKBT.LRD_BT_GetLocalDeviceStatus(ref st); return st; }

        [Fact]
        public void StatusPanelShowsAddressStateAndConnectedDevice()
        {
            using (var s = Radio())
            using (var form = new Form())
            {
                // The Laptop row, rssi -50, is paired and connected before the panel exists, so
                // the panel must pick up an existing connection.
                string dev = Pair("00:11:22:33:44:01", T.BT_SERVICE_SPP);
                Assert.Equal(SDKBT.LRDBTERR.SUCCESS, SDKBT.LRD_BT_ServiceConnect(dev, Remote(dev)[0].serviceName));
                var status = new BluetoothStatusControl();
                form.Controls.Add(status.GetBluetoothPanel());      // only the panel goes on a form
                form.Show();
                // The panel's progress bar carries the connected device's name as Text and its
                // signal strength as Value.
                var bar = (LCMManaged.ProgressBar)F(status, "BTprogressBar");
                Pump(() => bar.Text == "Laptop");
                Assert.Equal(-50, bar.Value);
                string mac = "";
                SDKBT.LRD_BT_BdAddrToStr(LocalStatus().deviceAddress, ref mac);
                // Only the label endings are checked: the local address after a space, and the
                // translated ENABLED_CONNECTED state.
                Assert.EndsWith(" " + mac, ((Label)F(status, "BTMACLabel")).Text);
                Assert.EndsWith(DisplayTranslation.getBluetoothStatus(SDKBT.BT_MODULE_STATE.ENABLED_CONNECTED), ((Label)F(status, "BTStatuslabel")).Text);
                status.Dispose();
            }
        }

        [Fact]
        public void OnOffAndDiscoverable()
        {
            using (var s = Radio())
            using (var form = new Form())
            {
                // The status manager singleton must report the radio as on and idle before the
                // panel is built, so the panel starts with Bluetooth shown as on.
                Pump(() => ((SDKBT.BT_LOCAL_DEVICE_STATUS)Call(Single("BluetoothStatusManager"), "GetStatus")).moduleState == SDKBT.BT_MODULE_STATE.ENABLED_DISCONNECTED);
                var cfg = new BluetoothConfigurationControlLS();
                form.Controls.Add(cfg.GetBluetoothPanel());
                form.Show();
                var onOff = (CheckBox)F(cfg, "ConfigBTEnable"); var disc = (CheckBox)F(cfg, "ConfigBTDiscover"); var scan = (Button)F(cfg, "ConfigBTScanbutton");
                Assert.True(onOff.Checked && scan.Enabled);
                Tap(onOff);
                // Switching off reaches the stack itself, not only the controls.
                Assert.NotEqual(SDKBT.LRDBTERR.SUCCESS, SDKBT.LRD_BT_IsBluetoothEnabled());
                Assert.False(scan.Enabled || disc.Enabled);
                Tap(onOff);
                Assert.Equal(SDKBT.BT_MODULE_STATE.ENABLED_DISCONNECTED, LocalStatus().moduleState);   // on and registered
                Assert.True(scan.Enabled && disc.Enabled);
                string idle = disc.Text;
                Tap(disc);
                // " 58 " in the text shows the discoverable countdown started and has ticked
                // twice.
                Pump(() => disc.Text.Contains(" 58 "));     // counts down from 60 s
                Tap(disc);
                // A second tap stops discovery and restores the text it had before.
                Assert.Equal(idle, disc.Text);
                Tap(disc);
                Pump(() => disc.Text.Contains(" 58 "));
                Tap(onOff);                                  // off ends the countdown too
                // Waits past one countdown second, so a tick still pending after switching off
                // would show in the check below.
                Thread.Sleep(1100);
                Pump(() => !disc.Checked && disc.Text == idle);
                cfg.Dispose();
            }
        }

        [Fact]
        public void ScanShowsDevicesByClassAndPairStoresServicesUnderBondedName()
        {
            using (var s = Radio())
            using (var inq = new BluetoothInquiry())
            {
                using (var early = new BluetoothInquiry())     // closed before the first result: the scan ends
                {
                    early.Show();
                    early.Close();
                    Thread.Sleep(1000);
                    Application.DoEvents();
                    // No results were counted once the dialog had closed.
                    Assert.Equal(0, Convert.ToInt32(F(early, "inquiryItemCount")));
                }
                SDKBT.LRD_BT_DisableBluetooth();                // a scan that cannot start can be tried again
                inq.Show();
                // After the failed start, refresh is enabled again.
                Assert.True(((Button)F(inq, "refreshBtn")).Enabled);
                SDKBT.LRD_BT_EnableBluetooth();
                Click(inq, "refreshBtn_Click");
                var list = (ListView)F(inq, "inquiryListView");
                // Refresh is enabled again once the scan has finished.
                Pump(() => ((Button)F(inq, "refreshBtn")).Enabled);
                // Items follow the Air order; the unnamed device is listed by its address without
                // colons.
                Assert.Equal(new[] { "Laptop", "001122334402", "Desk", "Set", "Mouse", "Scale" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Each item's icon comes from its device class; the Scale row gets index 0.
                Assert.Equal(new[] { 2, 3, 1, 4, 5, 0 }, list.Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
                Assert.Equal(100, ((System.Windows.Forms.ProgressBar)F(inq, "inquiryProgressBar")).Value);
                list.Items[1].Selected = list.Items[1].Focused = true;
                Click(inq, "selectButton_Click");
                Pump(() => !inq.Visible);
                // selectButton closes the dialog with OK; InquiryResult names the unnamed device
                // by its colon address, and its two Air services are stored under that name.
                Assert.Equal(DialogResult.OK, inq.DialogResult);
                Assert.Equal("00:11:22:33:44:02", inq.InquiryResult.deviceName);
                Assert.Equal(new[] { 0x1105, 0x1106 }, Remote("00:11:22:33:44:02").Select(x => (int)x.serviceType));   // object push, FTP
            }
        }

        [Fact]
        public void DevicesDialogConnectsSendsFileUnticksAndRemoves()
        {
            using (var s = Radio())
            {
                string dev = Pair("00:11:22:33:44:01", T.BT_SERVICE_SPP, T.BT_SERVICE_OPP);
                // Admin mode unlocks the tree, so nodes can be ticked and buttons used.
                StateClass.Instance.SetAdminMode(true);
                using (var dd = new BluetoothDevicesDialog())
                {
                    dd.Show();
                    var tree = (TreeView)F(dd, "devicesTreeView");
                    // Nodes[0] is a root whose children are devices, and each device's children
                    // are its services.
                    TreeNode device = tree.Nodes[0].Nodes[0];
                    device.Checked = tree.Nodes[0].Checked = true;      // only services can be ticked
                    Assert.False(device.Checked || tree.Nodes[0].Checked);
                    tree.SelectedNode = null;                           // a device collapses, a blank root not
                    device.Expand(); device.Collapse(); tree.Nodes[0].Collapse();
                    // Collapsing the root is refused, and collapsing the device moves the
                    // selection onto it.
                    Assert.True(!device.IsExpanded && tree.Nodes[0].IsExpanded && tree.SelectedNode == device);
                    tree.SelectedNode = device;
                    // With the device selected, connect opens all its services: two connections,
                    // and both service nodes are ticked.
                    Click(dd, "connectButton_Click");
                    var st = new SDKBT.BT_REMOTE_DEVICE_STATUS();
                    SDKBT.LRD_BT_GetRemoteDeviceStatus(dev, ref st);
                    Assert.True(st.numConnections == 2 && device.Nodes.Cast<TreeNode>().All(x => x.Checked));

                    // With a service node selected, the remove/send button sends a file; it
                    // arrives in an inbox folder named after the device address without colons.
                    tree.SelectedNode = device.Nodes[1];
                    File.WriteAllText(s.File("note.txt"), "hello");
                    Answer("File:" + s.File("note.txt"));
                    Click(dd, "remove_sendFileButton_Click");
                    Assert.Equal("hello", File.ReadAllText(s.File("bt-inbox-001122334401/note.txt")));
                    device.Nodes[1].Checked = false;        // object push off, serial port stays connected
                    // Unticking a node disables that service in the stored list, which keeps the
                    // SPP-then-OPP order.
                    Assert.Equal(new uint[] { 1, 0 }, Remote(dev).Select(x => x.isEnabled));

                    tree.SelectedNode = device;
                    // With the device selected, the same button removes it after an OK
                    // confirmation; the empty queue proves the prompt appeared.
                    var q = Answer("OK");
                    Click(dd, "remove_sendFileButton_Click");
                    Assert.Empty(q);
                    // n starts at 9, so the check shows the call overwrote it with 0.
                    var devices = new SDKBT.BT_DEVICE[30]; uint n = 9;
                    SDKBT.LRD_BT_GetAllDevices(ref devices, ref n);
                    Assert.True(n == 0 && tree.Nodes.Count == 0);
                }
                string ftp = Pair("00:11:22:33:44:02", T.BT_SERVICE_FTP);
                Assert.Equal(SDKBT.LRDBTERR.SUCCESS, SDKBT.LRD_BT_ServiceConnect(ftp, Remote(ftp)[0].serviceName));
                s.Write("bt-air.txt", "");                          // then out of range: the send fails and says so
                using (var dd = new BluetoothDevicesDialog())
                {
                    dd.Show();
                    var tree = (TreeView)F(dd, "devicesTreeView");
                    // Root, then device, then its single FTP service.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                    // The file dialog comes first, then the error message that the send failed.
                    var q = Answer("File:" + s.File("note.txt"), "OK");
                    Click(dd, "remove_sendFileButton_Click");
                    Assert.Empty(q);
                }
            }
        }

        [Fact]
        public void DevicesDialogAdminLock()
        {
            using (var s = Radio())
            {
                GlobalSetting.Instance.setAdminPass("secret");
                StateClass.Instance.SetAdminMode(false);
                using (var dd = new BluetoothDevicesDialog())
                {
                    var tree = (TreeView)F(dd, "devicesTreeView");
                    // Without admin mode the tree starts disabled.
                    Assert.False(tree.Enabled);
                    var q = Answer("OK:wrong", "OK");      // a wrong password: an error, still locked
                    Click(dd, "adminLoginPictureBox_Click");
                    Assert.Empty(q);
                    Assert.False(tree.Enabled || StateClass.Instance.InAdminMode());
                    Answer("OK:secret");
                    Click(dd, "adminLoginPictureBox_Click");
                    // The right password unlocks the tree and enters admin mode.
                    Assert.True(tree.Enabled && StateClass.Instance.InAdminMode());
                    // A click while in admin mode logs out and locks the tree again.
                    Click(dd, "adminLoginPictureBox_Click");
                    Assert.False(tree.Enabled || StateClass.Instance.InAdminMode());
                }
            }
        }

        [Fact]
        public void ServiceSettingsComPortsAndSave()
        {
            using (var s = Radio())
            {
                string dev = Pair("00:11:22:33:44:01", T.BT_SERVICE_SPP);
                using (var set = new BluetoothDevicesSettingsDialog(Remote(dev)[0], dev, true))
                {
                    set.Show();
                    var ser = All(set).OfType<BluetoothSerialPortControl>().Single();
                    var combo = (ComboBox)F(ser, "comPortComboBox");
                    var save = (Button)F(set, "saveButton");
                    var q = Answer("Cancel", "OK", "OK:3");   // cancelled: not asked again
                    Click(ser, "addComPortButton_Click");
                    // Two replies left means cancelling the first prompt ended the add.
                    Assert.Equal(2, q.Count);
                    q = Answer("OK:12", "OK", "OK:5");       // out of 1-9: an error, and asked again
                    Click(ser, "addComPortButton_Click");
                    Assert.Empty(q);
                    combo.SelectedItem = "5";
                    Assert.True(save.Enabled);
                    combo.SelectedIndex = 0;                // "not set" is no valid port
                    Assert.False(save.Enabled);
                    combo.SelectedItem = "5";
                    Click(set, "saveButton_Click");
                    // Saving writes the selected port number into the stored service's portID.
                    Assert.Equal(5u, Remote(dev)[0].portID);

                    int count = combo.Items.Count;
                    // The combo lists the serialInfo ports after its "not set" entry, hence the +1
                    // below; a physical port has a number and portType 0.
                    int physical = Array.FindIndex((SDKBT.BT_SERIAL_INFO[])F(ser, "serialInfo"), p => p.portNumber != 0 && p.portType == 0);
                    if (physical >= 0)                      // the machine's own ports are refused
                    {
                        combo.SelectedIndex = physical + 1;
                        q = Answer("OK");
                        Click(ser, "removeComPortButton_Click");
                        Assert.Empty(q);
                        // The refusal leaves the item count unchanged.
                        Assert.Equal(count, combo.Items.Count);
                    }
                    combo.SelectedItem = "5";
                    // Removing the added port asks for a Yes confirmation first.
                    q = Answer("Yes");
                    Click(ser, "removeComPortButton_Click");
                    Assert.Empty(q);
                    Assert.DoesNotContain("5", combo.Items.Cast<string>());
                }
            }
        }

        [Fact]
        public void LocalServicesSppServersAndUnsavedChangesPrompt()
        {
            using (var s = Radio())
            {
                // Reloads local services so pan records the PAN entry before any dialog changes
                // it.
                Call(Single("BluetoothLocalServiceManager"), "RefreshManager");
                string pan = Local(T.BT_SERVICE_TYPE_PAN).Single();
                // Each answer to the unsaved-changes prompt gets a fresh dialog: Cancel keeps it
                // open, No closes without saving, Yes saves.
                foreach (string answer in new[] { "Cancel", "No", "Yes" })
                {
                    var dlg = new BluetoothLocalServicesDialog();
                    dlg.Show();
                    var spp = All(dlg).OfType<BluetoothLocalSPPContainerControl>().Single();
                    if (answer == "Cancel")
                    {
                        var added = Answer("OK:Scanner", "OK:Scanner", "OK");   // a second "Scanner" is refused
                        Click(spp, "addPortButton_Click");
                        Click(spp, "addPortButton_Click");
                        Assert.Empty(added);
                        // Adding reaches the stack at once, as an enabled server.
                        Assert.Equal(new[] { "Scanner=1" }, Local(T.BT_SERVICE_SPP));
                        // Selecting the control's radio button picks the server that rename and
                        // remove act on.
                        All(spp).OfType<BluetoothLocalSPPControl>().Single().RadioChecked = true;
                        foreach (string name in new[] { "Printer", "Scale" })   // renamed and saved twice
                        {
                            Answer("OK:" + name);
                            Click(spp, "renameButton_Click");
                            Click(dlg, "saveButton_Click");
                            // A rename replaces the name, so one SPP entry remains after each
                            // save.
                            Assert.Equal(new[] { name + "=1" }, Local(T.BT_SERVICE_SPP));
                        }
                        Answer("OK:Gauge");                     // renamed, then removed unsaved
                        Click(spp, "renameButton_Click");
                        Click(spp, "removePortButton_Click");
                        // Removing reaches the stack without a save and drops the server's
                        // control.
                        Assert.Empty(Local(T.BT_SERVICE_SPP));
                        Assert.Empty(All(spp).OfType<BluetoothLocalSPPControl>());
                    }
                    // The PAN state box is found through the control's grandparent, whose Text is
                    // "PAN".
                    Tap((CheckBox)F(All(dlg).OfType<BluetoothStateControl>().First(c => c.Parent.Parent.Text == "PAN"), "stateCheckBox"));
                    var q = Answer(answer);                 // closing with the PAN change unsaved asks
                    dlg.Close();
                    Assert.Empty(q);
                    Assert.Equal(answer == "Cancel", dlg.Visible);
                    // Only Yes changes the stored PAN entry.
                    Assert.Equal(answer == "Yes", Local(T.BT_SERVICE_TYPE_PAN).Single() != pan);
                    // The Cancel round leaves the dialog open with the change pending, so it is
                    // closed again with No before disposal.
                    if (answer == "Cancel") { Answer("No"); dlg.Close(); }
                    dlg.Dispose();
                }
            }
        }
    }
}
