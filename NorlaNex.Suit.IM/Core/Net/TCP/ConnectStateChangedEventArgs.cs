/*
 * Event data that reports whether the TCP connection is now up (true) or down (false).
 */
using System;

namespace NorlaNex.Suit.IM.Core.Net.TCP
{
    /// <summary>连接状态改变</summary>
    public class ConnectStateChangedEventArgs : EventArgs
    {
        public ConnectStateChangedEventArgs(bool connected)
        {
            Connected = connected;
        }

        public bool Connected { get; private set; }
    }
}
