/*
 * Drives the logging and event broker through TorvoDorClass's static calls. Each test runs inside
 * a fresh StateFolder and reads its TorvoDorLog.txt back to check what reached the file. LogLines
 * and Text turn that file into bare message texts for comparison. Lines only reach the file
 * between IBInitialize and IBDeinitialize, so each test brackets its calls that way and reads the
 * log afterwards. Trace levels, control flags and output destination are set through the broker
 * and read back through its getters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Taldavia;
using Xunit;

namespace Tests
{
    public class BrokerTests
    {
        /// <summary>
        /// Gives an empty array when nothing was ever logged, so a test expecting no lines compares
        /// against an empty list instead of failing on a missing file.
        /// </summary>
        private static string[] LogLines(StateFolder s)
        {
            string log = s.File("TorvoDorLog.txt");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>
        /// Keeps what follows the first ": ", which is the message without the prefix written
        /// before it. A line with no such separator loses only its first character, since IndexOf
        /// gives -1 and -1 + 2 is 1.
        /// </summary>
        private static string Text(string line) { return line.Substring(line.IndexOf(": ") + 2); }

        [Fact]
        public void LoggingReachesTheBrokersLogFileInPiecesOf150()
        {
            using (var s = new StateFolder())
            {
                // Logged before IBInitialize and missing from the expected lines below, as is
                // "after" once IBDeinitialize has run.
                TorvoDorClass.IBlogdata("before", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
                Assert.True(TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.IB_ID_LCM));
                // 320 characters. The expected lines show it split into pieces of 150, 150 and 20,
                // one log line each, with the short remainder kept.
                string longText = new string('a', 150) + new string('b', 150) + new string('c', 20);
                TorvoDorClass.IBlogdata(longText, TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
                // Exactly 150 characters stays a single line, with no empty piece after it.
                TorvoDorClass.IBlogdata(new string('d', 150), TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
                TorvoDorClass.IBlogerror("an error");
                TorvoDorClass.IBlogforce("forced");
                // lines above the broker's level (Medium at first) are dropped
                TorvoDorClass.IBlogdata("detail", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_HI);
                TorvoDorClass.IBDeinitialize();
                TorvoDorClass.IBlogdata("after", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);

                Assert.Equal(new[] { new string('a', 150), new string('b', 150), new string('c', 20), new string('d', 150), "an error", "forced" },
                    LogLines(s).Select(Text).ToArray());
                // The broker reports the same path the test reads, the log file inside the state
                // folder.
                Assert.Equal(s.File("TorvoDorLog.txt"), TorvoDorClass.IBgetlogfilelocation());
            }
        }

        [Fact]
        public void TraceControlIsKeptByTheBroker()
        {
            using (var s = new StateFolder())
            {
                Assert.True(TorvoDorClass.IBCheckForBrokerPresent());
                Assert.NotEqual(0, TorvoDorClass.IBGetVersion());
                // 2 is LCM's starting level, which the first test's comment names Medium, and that
                // is why its HI line was dropped. Raising the level to 3 lets the HI line below
                // reach the file.
                Assert.Equal(2, TorvoDorClass.IBGetComponentTraceLevel(TorvoDorClass.IBComponentID.IB_ID_LCM));
                TorvoDorClass.IBSetComponentTraceLevel(TorvoDorClass.IBComponentID.IB_ID_LCM, 3);
                Assert.Equal(3, TorvoDorClass.IBGetComponentTraceLevel(TorvoDorClass.IBComponentID.IB_ID_LCM));
                TorvoDorClass.IBSetBrokerControlFLags(TorvoDorClass.IB_TRACE_DEBUG_OUT_MASK);
                Assert.Equal(TorvoDorClass.IB_TRACE_DEBUG_OUT_MASK, TorvoDorClass.IBGetBrokerControlFLags());

                TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.IB_ID_LCM);
                TorvoDorClass.IBlogdata("to the file", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_HI);
                // Once the destination is debug output, the next line does not reach the file, so
                // only the first line appears below.
                TorvoDorClass.IBSetBrokerOutputDestination((int)TorvoDorClass.IBTraceType.IB_TRACE_TO_DEBUG);
                Assert.Equal((int)TorvoDorClass.IBTraceType.IB_TRACE_TO_DEBUG, TorvoDorClass.IBGetBrokerOutputDestination());
                TorvoDorClass.IBlogdata("to debug output", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_HI);
                TorvoDorClass.IBDeinitialize();
                Assert.Equal(new[] { "to the file" }, LogLines(s).Select(Text).ToArray());
            }
        }

        [Fact]
        public void EventsReachOnlySinksListingTheirId_LoggingGoesOn()
        {
            using (var s = new StateFolder())
            {
                var received = new List<TorvoDorClass.LRD_EVENT>();
                // Written on the callback's thread and read after WaitOne returns, to show that
                // delivery happens off the test thread.
                int callbackThread = -1;
                var arrived = new ManualResetEvent(false);
                int wanted = (int)TorvoDorClass.LRD_EVENTS.Taldavia_Wifi_Event_Scan_Success;
                int publisher = (int)TorvoDorClass.IBComponentID.IB_ID_SDK;

                Assert.True(TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.IB_ID_LCM));
                // Events get their own source and sink setup after IBInitialize, and the log check
                // below shows that logging still writes to the file afterwards.
                Assert.True(TorvoDorClass.TorvoDorInitializeEventSource(publisher));
                TorvoDorClass.TorvoDorInitializeEventSink(1, new[] { wanted }, e =>
                {
                    lock (received) received.Add(e);
                    callbackThread = Thread.CurrentThread.ManagedThreadId;
                    arrived.Set();
                    return 0;
                });
                // the logging handle is still the one in use
                TorvoDorClass.IBlogdata("events started", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
                // Scan_Failed is not in the sink's list, so it must not arrive; only the second
                // publish is expected.
                TorvoDorClass.IBPublishEvent(publisher, (int)TorvoDorClass.LRD_EVENTS.Taldavia_Wifi_Event_Scan_Failed, new byte[3], 3);
                TorvoDorClass.IBPublishEvent(publisher, wanted, new byte[] { 1, 2, 3, 4, 5, 6, 7 }, 7);
                Assert.True(arrived.WaitOne(5000));
                // Gives any unwanted event time to arrive after the wanted one, so Assert.Single
                // would catch it.
                Thread.Sleep(200);
                TorvoDorClass.TorvoDorEventsDeinitialize();
                TorvoDorClass.IBDeinitialize();
                Assert.Equal(new[] { "events started" }, LogLines(s).Select(Text).ToArray());

                var e0 = Assert.Single(received);
                Assert.Equal((uint)publisher, e0.uiPublisher);
                Assert.Equal((uint)wanted, e0.uiEventType);
                Assert.Equal(7u, e0.uiPayloadLength);
                // The payload field holds the first four bytes read little-endian, so 01 02 03 04
                // gives 0x04030201, while the length still reports all 7 bytes.
                Assert.Equal(0x04030201u, e0.uiPayload);
                Assert.Equal((uint)TorvoDorClass._LRD_WiFi_Event_Priority.Taldavia_WiFi_Event_Priority_User, e0.uiEventPriority);
                Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, callbackThread);
            }
        }

        [Fact]
        public void NameTablesLineUpWithTheEnumsAndTheBroker()
        {
            using (var s = new StateFolder())
            {
                // One name per component id. The ids come back as 0 through IB_MAX_ID - 1 in
                // order, so an id's value indexes its name.
                string[] names = TorvoDorClass.IBGetComponentNames();
                TorvoDorClass.IBComponentID[] ids = TorvoDorClass.IBGetComponentID();
                Assert.Equal(TorvoDorClass.IB_MAX_ID, names.Length);
                Assert.Equal(Enumerable.Range(0, TorvoDorClass.IB_MAX_ID), ids.Select(i => (int)i));
                Assert.Equal(TorvoDorClass.IB_MAX_LEVELS, TorvoDorClass.IBGetTraceLevelNames().Length);
                Assert.Equal("High", TorvoDorClass.IBGetTraceLevelNames()[(int)TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_HI]);

                // the broker names each line's component as the table does
                TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.IB_ID_SDK);
                TorvoDorClass.IBlogdata("x", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
                TorvoDorClass.IBDeinitialize();
                // The spaces around the name make it match a whole field of the line, not part of
                // the message "x".
                Assert.Contains(" " + names[(int)TorvoDorClass.IBComponentID.IB_ID_SDK] + " ", LogLines(s).Single());
            }
        }
    }
}
