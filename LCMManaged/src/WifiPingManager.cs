using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace LCMManaged
{
    /// <summary>
    /// Pings a destination on its own thread with the chosen delay, timeout and payload size, and
    /// reports every attempt. A run outlives the screen that started it until PingStop.
    /// </summary>
    sealed class WifiPingManager
    {
        // Raised once per attempt, from the ping thread.
        public event WPM_WiFiPingResultDelegate WPM_WifiPingResultEvent;

        // singleton instance of the ping manager
        static WifiPingManager instance;

        private Thread pingThread;
        private AutoResetEvent pingStateEvent;
        private object pingLock;
        private bool pinging;
        // Bumped by every start and stop, so that a reply of an earlier run is not reported.
        private uint pingRun;

        private byte[] destination = new byte[4];
        private uint delay;
        private uint timeout;
        private uint payloadSize;
        private uint pingTries;
        private uint pingSuccess;

        WifiPingManager()
        {
            pingStateEvent = new AutoResetEvent(false);
            pingLock = new object();

            pingThread = new Thread(PingThreadWorker);
            // An idle or waiting ping thread does not keep the program alive.
            pingThread.IsBackground = true;
            pingThread.Start();
        }

        // singleton instance
        public static WifiPingManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WifiPingManager();
                }
                return instance;
            }
        }

        public bool IsPinging()
        {
            lock (pingLock)
            {
                return pinging;
            }
        }

        // An address that does not parse leaves 0.0.0.0, which answers nothing.
        public void SetDestinationIP(string address)
        {
            IPAddress ip;
            lock (pingLock)
            {
                if (IPAddress.TryParse(address, out ip) && ip.GetAddressBytes().Length == 4)
                    destination = ip.GetAddressBytes();
                else
                    destination = new byte[4];
            }
        }

        public byte[] GetDestinationIP()
        {
            lock (pingLock)
            {
                return (byte[])destination.Clone();
            }
        }

        public void SetDelay(uint ms)
        {
            lock (pingLock)
            {
                delay = ms;
            }
        }

        public void SetTimeout(uint ms)
        {
            lock (pingLock)
            {
                timeout = ms;
            }
        }

        public void SetPayloadSize(uint bytes)
        {
            lock (pingLock)
            {
                payloadSize = bytes;
            }
        }

        public void PingStart()
        {
            lock (pingLock)
            {
                pingTries = 0;
                pingSuccess = 0;
                pingRun++;
                pinging = true;
            }
            pingStateEvent.Set();
        }

        public void PingStop()
        {
            lock (pingLock)
            {
                pingRun++;
                pinging = false;
            }
            pingStateEvent.Set();
        }

        // This is the method that runs as the pingThread
        private void PingThreadWorker()
        {
            Ping ping = new Ping();

            for (;;)
            {
                uint run;
                IPAddress address;
                int waitTime;
                byte[] buffer;
                lock (pingLock)
                {
                    run = pingRun;
                    address = new IPAddress(destination);
                    waitTime = (int)timeout;
                    buffer = new byte[payloadSize];
                    if (!pinging)
                    {
                        waitTime = Timeout.Infinite;
                    }
                }
                if (waitTime == Timeout.Infinite)
                {
                    // Idle until PingStart or PingStop sets the event.
                    pingStateEvent.WaitOne();
                    continue;
                }

                uint roundTripTime = Echo(ping, address, waitTime, buffer);

                WifiPingResultsEventArgs args = null;
                lock (pingLock)
                {
                    if (pinging && run == pingRun)
                    {
                        pingTries++;
                        if (roundTripTime != 0)
                            pingSuccess++;
                        args = new WifiPingResultsEventArgs(pingTries, pingSuccess, roundTripTime);
                    }
                    waitTime = (int)delay;
                }

                WPM_WiFiPingResultDelegate myEvent = WPM_WifiPingResultEvent;
                if (args != null && myEvent != null)
                {
                    myEvent(args);
                }

                // The delay between attempts; PingStop or a new PingStart ends it early.
                pingStateEvent.WaitOne(waitTime, false);
            }
        }

        // Round trip time in ms, or 0 when no reply came. A reply under 1 ms counts as 1 ms, since
        // 0 means failed.
        private static uint Echo(Ping ping, IPAddress address, int timeout, byte[] buffer)
        {
            try
            {
                PingReply reply = ping.Send(address, timeout, buffer);
                if (reply.Status == IPStatus.Success)
                {
                    return Math.Max(1u, (uint)reply.RoundtripTime);
                }
            }
            catch (PingException)
            {
            }
            return 0;
        }
    }

    /// <summary>
    /// One ping attempt: the attempts and replies so far in this run, and this attempt's round
    /// trip time in ms (0 when it failed).
    /// </summary>
    public class WifiPingResultsEventArgs : EventArgs
    {
        public uint pingTries;
        public uint pingSuccess;
        public uint roundTripTime;

        public WifiPingResultsEventArgs(uint tries, uint success, uint roundTrip)
        {
            pingTries = tries;
            pingSuccess = success;
            roundTripTime = roundTrip;
        }
    }
}
