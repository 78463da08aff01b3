/*
 * Runs a two-part check against the Taldavia library: it logs one line and prints the log file
 * location, then publishes an event with a short ASCII payload and waits for its own sink to
 * receive it. OnEvent signals the shared wait handle so that Main can report success through its
 * exit code.
 */
using System;
using System.Text;
using System.Threading;
using Taldavia;

namespace TaldaviaExample
{
    /// <summary>
    /// Logs a line through the broker, then publishes an event that its own sink receives.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Starts unsignalled, so that Main's wait blocks until OnEvent sets it.
        /// </summary>
        private static readonly ManualResetEvent received = new ManualResetEvent(false);

        private static uint OnEvent(TorvoDorClass.LRD_EVENT Event)
        {
            Console.WriteLine("Event received: type " + Event.uiEventType + " from publisher " + Event.uiPublisher
                + ", priority " + Event.uiEventPriority + ", " + Event.uiPayloadLength + " payload bytes");
            received.Set();
            return 0;
        }

        static int Main()
        {
            TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.IB_ID_LCM);
            TorvoDorClass.IBlogdata("Example: hello from the library's example", TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
            TorvoDorClass.IBDeinitialize();
            Console.WriteLine("Logged a line to " + TorvoDorClass.IBgetlogfilelocation());

            int eventId = (int)TorvoDorClass.LRD_EVENTS.Taldavia_Wifi_Event_Scan_Success;
            TorvoDorClass.TorvoDorInitializeEventSource((int)TorvoDorClass.IBComponentID.IB_ID_LCM);
            // The count of 1 matches the one-element array, so this sink listens only for the
            // scan-success event published below.
            TorvoDorClass.TorvoDorInitializeEventSink(1, new int[] { eventId }, OnEvent);
            byte[] payload = Encoding.ASCII.GetBytes("scan done");
            TorvoDorClass.IBPublishEvent((int)TorvoDorClass.IBComponentID.IB_ID_LCM, eventId, payload, payload.Length);
            Console.WriteLine("Published event " + eventId + " with " + payload.Length + " payload bytes");
            // Returns false if five seconds pass without OnEvent setting the handle.
            bool ok = received.WaitOne(5000);
            // Events are torn down whether or not the event arrived.
            TorvoDorClass.TorvoDorEventsDeinitialize();
            if (!ok)
                Console.WriteLine("No event arrived");
            // Exit code 0 means the event was received and 1 means the wait timed out.
            return ok ? 0 : 1;
        }
    }
}
