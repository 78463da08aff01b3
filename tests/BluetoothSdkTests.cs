/*
 * Drives the SDKBT wrapper directly: each test writes the Air device list into a StateFolder, then
 * checks that inquiry, bonding, service, connection, SDP search, serial port and address calls
 * return the names, addresses, classes, arrays and strings the list and earlier calls imply. Pair
 * bonds a device by address and blocks on the bonding callback, so later calls can reach it by its
 * bonded name. Asynchronous results are awaited with wait handles capped at five seconds.
 * Callbacks record into locals that the assertions read afterwards.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;
using static Taldavia.Bluetooth.SDKBT;

namespace Tests
{
    /// <summary>
    /// The Bluetooth SDK wrapper against its stand-in: structures with strings and arrays, and the
    /// structures the callbacks hand over.
    /// </summary>
    public class BluetoothSdkTests
    {
        /// <summary>
        /// Each row is name | address | class | services | rssi; the second row has no name and no
        /// services, and the inquiry test expects these two rows as its two results, in this order.
        /// </summary>
        const string Air = "# name | address | class | services | rssi\n" +
                           "Printer One | 00:11:22:33:44:55 | 0x040680 | 1101,1105 | -60\n" +
                           " | 66:77:88:99:AA:BB | 0x5A020C | | -80\n";

        /// <summary>
        /// Matches the first Air row byte for byte, so bonding to it yields "Printer One".
        /// </summary>
        static BT_ADDR Printer = new BT_ADDR { address = new byte[] { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 } };

        /// <summary>
        /// Bonding completes through a callback, so Pair blocks on done for at most five seconds
        /// and returns whatever the callback stored in bonded; a timeout fails the assertion
        /// instead of returning the empty result.
        /// </summary>
        static BT_BONDING_RESULT Pair(BT_ADDR address)
        {
            BT_BONDING_RESULT bonded = new BT_BONDING_RESULT();
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_BondingStartBDADDR(address, (r, p) => { bonded = r; done.Set(); }, 0));
                Assert.True(done.WaitOne(5000));
            }
            return bonded;
        }

        [Fact]
        public void InquiryCallbacksCarryEachDeviceWithNameAddressClassAndServices()
        {
            using (StateFolder state = new StateFolder())
            {
                state.Write("bt-air.txt", Air);
                List<BT_INQUIRY_RESULTS> calls = new List<BT_INQUIRY_RESULTS>();
                uint parameter = 0;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    // The callback runs once per progress report; the closure collects every
                    // report and sets done only on the one with inquiryComplete 1, and the last
                    // argument 9 is expected back as the callback's second parameter.
                    Assert.Equal(LRDBTERR.LRDBT_SUCCESS, LRD_BT_InquiryStart(BT_INQUIRY_MODE.BT_INQUIRE_REGULAR, 15, (r, p) =>
                    {
                        calls.Add(r);
                        parameter = p;
                        if (r.inquiryComplete == 1) done.Set();
                    }, 9));
                    Assert.True(done.WaitOne(5000));
                }

                // Two reports are expected: a partial one after the first device (numDevices 1,
                // not complete) and the final one holding both devices.
                Assert.Equal(2, calls.Count);
                Assert.Equal(1u, calls[0].numDevices);
                Assert.Equal(0u, calls[0].inquiryComplete);
                Assert.Equal(9u, parameter);
                BT_INQUIRY_RESULTS last = calls[1];
                Assert.Equal(2, last.results.Length);
                BT_INQUIRY_RESULT printer = last.results[0];
                Assert.Equal("Printer One", printer.deviceName);
                Assert.Equal(Printer.address, printer.deviceAddress.address);
                // The class 0x040680 from Air arrives least significant byte first: deviceClass0
                // is 0x80, deviceClass1 is 0x06 and deviceClass2 is 0x04.
                Assert.Equal(new byte[] { 0x80, 0x06, 0x04 }, new byte[] { printer.deviceClass.deviceClass0, printer.deviceClass.deviceClass1, printer.deviceClass.deviceClass2 });
                Assert.Equal(2u, printer.servicesResult.numSDPResults);
                // The services column "1101,1105" yields two SDP results, and the second is
                // expected to equal BT_SERVICE_OPP.
                Assert.Equal((uint)BT_SERVICE_TYPE.BT_SERVICE_OPP, printer.servicesResult.serviceResults[1].serviceUUID);
                // An unnamed device arrives as "", which the scan dialog tests with Equals.
                Assert.Equal("", last.results[1].deviceName);
                // The last byte of the unnamed row's address 66:77:88:99:AA:BB shows its address
                // is still read in full.
                Assert.Equal(0xBB, last.results[1].deviceAddress.address[5]);
            }
        }

        [Fact]
        public void BondingAndConnectionStatusCarryTheDeviceAndItsConnectedServices()
        {
            using (StateFolder state = new StateFolder())
            {
                state.Write("bt-air.txt", Air);
                BT_BONDING_RESULT bonded = Pair(Printer);
                // A bondingResult of 0 is taken as success, and the bonded device carries the name
                // and address from the Air row.
                Assert.Equal(0u, bonded.bondingResult);
                Assert.Equal("Printer One", bonded.btDevice.deviceName);
                Assert.Equal(Printer.address, bonded.btDevice.deviceAddress.address);

                // Only the type is set; the name comes back through ref.
                BT_SERVICE spp = new BT_SERVICE { serviceType = BT_SERVICE_TYPE.BT_SERVICE_SPP };
                BT_SERVICE opp = new BT_SERVICE { serviceType = BT_SERVICE_TYPE.BT_SERVICE_DIRECT_PRINTING };
                // Both services are added under the bonded name, which the later calls use to find
                // the device.
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_AddRemoteService("Printer One", ref spp));
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_AddRemoteService("Printer One", ref opp));
                Assert.Equal("Serial Port", spp.serviceName);
                // opp here has type BT_SERVICE_DIRECT_PRINTING, and its filePath comes back as an
                // empty string, not null.
                Assert.Equal("", opp.filePath);

                List<BT_CONNECTION_STATUS> events = new List<BT_CONNECTION_STATUS>();
                // Each ServiceConnect should raise one status event; the semaphore counts them, so
                // each connect waits for its own event instead of sleeping a fixed time.
                using (Semaphore arrived = new Semaphore(0, 10))
                {
                    // The callback may run on another thread, hence the lock around the shared
                    // list.
                    LRD_BT_RegisterConnectionStatus(new Connection_Status_Event_Callback((r, p) => { lock (events) events.Add(r); arrived.Release(); }), 0);
                    Assert.Equal(LRDBTERR.LRDBTERR_SUCCESS, LRD_BT_ServiceConnect("Printer One", spp.serviceName));
                    Assert.True(arrived.WaitOne(5000));
                    Assert.Equal(LRDBTERR.LRDBTERR_SUCCESS, LRD_BT_ServiceConnect("Printer One", opp.serviceName));
                    Assert.True(arrived.WaitOne(5000));
                }
                // Registering null stops delivery, so no later event touches events or the
                // disposed semaphore.
                LRD_BT_RegisterConnectionStatus(null, 0);
                Assert.All(events, e => Assert.Equal(BT_STATUS_CHANGE.BT_PROFILE_CONNECTED, e.statusChange));
                Assert.All(events, e => Assert.Equal("Printer One", e.status.deviceName));
                // After the second connect, at least one event lists two connections with opp's
                // name second, so connections are listed in connect order.
                Assert.Contains(events, e => e.status.numConnections == 2 && e.status.connectedService[1] == opp.serviceName);

                BT_REMOTE_DEVICE_STATUS status = new BT_REMOTE_DEVICE_STATUS();
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_GetRemoteDeviceStatus("Printer One", ref status));
                Assert.Equal(1u, status.isConnected);
                // The status arrays follow connect order, neither connection counts as initiated,
                // and rssi -60 is the value in the printer's Air row.
                Assert.Equal(new[] { "Serial Port", opp.serviceName }, status.connectedService);
                Assert.Equal(new uint[] { 0, 0 }, status.isInitiatedConnection);
                Assert.Equal(-60, status.rssi);
            }
        }

        [Fact]
        public void ServiceRecordsSearchResultsAndPortsSurviveTheRoundTrip()
        {
            using (StateFolder state = new StateFolder())
            {
                state.Write("bt-air.txt", Air);
                Pair(Printer);
                // Added as OBEX_SERVER; the read-back below expects BT_SERVICE_TYPE_OBJECT_PUSH,
                // so the two names must compare equal.
                BT_SERVICE opp = new BT_SERVICE { serviceType = BT_SERVICE_TYPE.OBEX_SERVER };
                LRD_BT_AddRemoteService("Printer One", ref opp);
                opp.isEnabled = 1;
                opp.filePath = state.Path;
                opp.portID = 7;
                // Passed by value, as the devices dialog does.
                Assert.Equal(LRDBTERR.LRDBT_OK, LRD_BT_ModifyRemoteServiceByName("Printer One", opp.serviceName, opp));

                // The caller supplies a 20-slot array and count reports how many slots were
                // filled; only one service was added, so count must be 1.
                BT_SERVICE[] services = new BT_SERVICE[20];
                uint count = 0;
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_GetAllRemoteServices("Printer One", ref services, ref count));
                Assert.Equal(1u, count);
                Assert.Equal(opp.serviceName, services[0].serviceName);
                Assert.Equal(BT_SERVICE_TYPE.BT_SERVICE_TYPE_OBJECT_PUSH, services[0].serviceType);
                Assert.Equal(1u, services[0].isEnabled);
                Assert.Equal(state.Path, services[0].filePath);
                Assert.Equal(7u, services[0].portID);

                // The search fills the caller's array in place.
                BT_DEVICE device = new BT_DEVICE();
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_GetDevice("Printer One", ref device));
                BT_SERVICE_TYPE[] types = new BT_SERVICE_TYPE[20];
                uint found = 0;
                // The two services in the Air row fill types[0] and types[1] as PROFILE_SERVER and
                // OBEX_SERVER, and types[2] keeps its default, showing the array is written in
                // place and only up to found.
                Assert.Equal(LRDBTERR.SUCCESS, LRD_BT_SDP_ServiceSearch(device.deviceAddress, types, 20, ref found));
                Assert.Equal(2u, found);
                Assert.Equal(new[] { BT_SERVICE_TYPE.PROFILE_SERVER, BT_SERVICE_TYPE.OBEX_SERVER, default(BT_SERVICE_TYPE) }, new[] { types[0], types[1], types[2] });

                Assert.Equal(LRDBTERR.Success, LRD_BT_AddVirtualCOMPort(9));
                BT_SERIAL_INFO[] ports = new BT_SERIAL_INFO[10];
                uint portCount = 0;
                // The new virtual port is expected as the last entry, with portType 1 and number
                // 9; other ports may precede it, so only the last entry is checked.
                LRD_BT_GetSerialPorts(ref ports, ref portCount);
                Assert.Equal(1u, ports[portCount - 1].portType);
                Assert.Equal(9u, ports[portCount - 1].portNumber);

                string address = null;
                LRD_BT_BdAddrToStr(device.deviceAddress, ref address);
                // Each address byte is written as two upper-case hex digits, joined by colons.
                Assert.Equal("00:11:22:33:44:55", address);
            }
        }
    }
}
