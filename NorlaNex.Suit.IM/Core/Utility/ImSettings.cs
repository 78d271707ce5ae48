using System.Configuration;
using System.Globalization;
using System.Net;

namespace NorlaNex.Suit.IM.Core.Utility
{
    /// <summary>
    /// Reads the IM settings from the program's appSettings (App.config):
    /// IMServerIP / IMServerPort (IM server), IMImageServerIP / IMImageServerPort (image server),
    /// IMShowWhenLogined (show the IM window after sign-in). Hosts default to 127.0.0.1.
    /// </summary>
    public static class ImSettings
    {
        public const int DefaultServerPort = 8201;
        public const int DefaultImageServerPort = 8202;

        public static IPEndPoint ReadEndPoint(string ipKey, string portKey, int defaultPort)
        {
            string ip = ConfigurationManager.AppSettings[ipKey];
            string port = ConfigurationManager.AppSettings[portKey];
            IPAddress address;
            int portNumber;
            if (string.IsNullOrEmpty(ip) || !IPAddress.TryParse(ip, out address))
                address = IPAddress.Loopback;
            if (!int.TryParse(port, NumberStyles.Integer, CultureInfo.InvariantCulture, out portNumber) || portNumber <= 0 || portNumber > IPEndPoint.MaxPort)
                portNumber = defaultPort;
            return new IPEndPoint(address, portNumber);
        }

        public static bool ReadBool(string key)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out value) && value;
        }
    }
}
