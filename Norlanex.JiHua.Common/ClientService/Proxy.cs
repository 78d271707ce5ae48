using System;
using System.Configuration;
using System.Threading;

namespace Norlanex.JiHua.Common.ClientService
{
    /// <summary>
    /// The client of the ClientService back end (HTTP). Its address is the appSettings value "ClientServiceUrl"
    /// (App.config); the session is set by the sign-in. Asynchronous calls run on a worker thread and raise the
    /// shared completion events there, with the caller's state: handlers pick their own reply by that state and
    /// move UI work to the UI thread themselves (CommonHelper.BeginInvoke).
    /// </summary>
    public static class Proxy
    {
        /// <summary>The appSettings key of the back end's base address.</summary>
        public const string BaseAddressSetting = "ClientServiceUrl";

        private const string GetRoomPlanHallsAction = "GetRoomPlanHalls";
        private const string ClockAction = "GetDataByClockService";
        private static string baseAddress;

        /// <summary>The back end's base address; read from the setting unless set.</summary>
        public static string BaseAddress
        {
            get { return baseAddress ?? (baseAddress = ConfigurationManager.AppSettings[BaseAddressSetting]); }
            set { baseAddress = value; }
        }

        /// <summary>The session the requests carry (set by the sign-in).</summary>
        public static string SessionID { get; set; }

        /// <summary>Time allowed for one request, in milliseconds.</summary>
        internal const int Timeout = 30000;

        public static event EventHandler<JiHuaHttpRequestResultEventArgs> CustomServiceRequestCompleted;

        public static event EventHandler<JiHuaHttpRequestResultEventArgs> GetRoomPlanHallsRequestCompleted;

        public static event EventHandler<JiHuaHttpRequestResultEventArgs> GetDataByClockServiceCompleted;

        public static void CustomServiceAsync<T>(string action, T param, object state)
        {
            CustomServiceAsync(action, param, state, null, null, false);
        }

        /// <summary>
        /// Sends the action with its argument (and the second object, the extra text and the flag, all carried to
        /// the back end as given); the reply comes through CustomServiceRequestCompleted with state.
        /// </summary>
        public static void CustomServiceAsync<T>(string action, T param, object state, object param2, string extra, bool flag)
        {
            string url = BaseAddress;
            string session = SessionID;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var e = ServiceWire.Send(url, action, session, param, param2, extra, flag, state);
                Raise(CustomServiceRequestCompleted, e);
            });
        }

        /// <summary>The same call, waited for on the calling thread.</summary>
        public static JiHuaHttpRequestResultEventArgs CustomService<T>(string action, T param, object param2, string extra, bool flag)
        {
            return ServiceWire.Send(BaseAddress, action, SessionID, param, param2, extra, flag, null);
        }

        /// <summary>Asks for the halls of the session's room; the reply (halls and their version) comes through GetRoomPlanHallsRequestCompleted.</summary>
        public static void GetRoomPlanHallsAsync(object state, string version, bool flag = false)
        {
            string url = BaseAddress;
            string session = SessionID;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var e = ServiceWire.Send(url, GetRoomPlanHallsAction, session, version, null, null, flag, state);
                Raise(GetRoomPlanHallsRequestCompleted, e);
            });
        }

        /// <summary>
        /// Asks the data service at server (host[:port] or a URL; the back end's address when empty) for the draws
        /// after lastId; the reply comes through GetDataByClockServiceCompleted.
        /// </summary>
        public static void GetDataByClockServiceAsync(string server, string session, string code, string atuFlag, string lastId, object state)
        {
            string url = string.IsNullOrEmpty(server) ? BaseAddress : server.Contains("://") ? server : "http://" + server + "/";
            var data = new { SessionID = session, Code = code, Flag = atuFlag, LastId = lastId };
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var e = ServiceWire.Send(url, ClockAction, session, data, null, null, false, state);
                Raise(GetDataByClockServiceCompleted, e);
            });
        }

        private static void Raise(EventHandler<JiHuaHttpRequestResultEventArgs> handlers, JiHuaHttpRequestResultEventArgs e)
        {
            if (handlers == null)
            {
                return;
            }
            // Each handler runs even when an earlier one fails; a failing handler is logged, not rethrown on the worker.
            foreach (EventHandler<JiHuaHttpRequestResultEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(null, e);
                }
                catch (Exception ex)
                {
                    CommonHelper.WriteClientTxtErrLog("ClientService.Proxy: " + handler.Method.Name, ex);
                }
            }
        }
    }
}
