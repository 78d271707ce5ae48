using System;
using System.Collections.Generic;
using System.Xml;
using Norlanex.JiHua.Common.ClientService;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// The outcome of one back-end call: whether it succeeded, the back end's code and message, and the raw reply.
    /// </summary>
    public class JiHuaHttpRequestResult
    {
        public JiHuaHttpRequestResult(bool success, string code, string message, string data)
        {
            Success = success;
            Code = code ?? "";
            Message = message ?? "";
            Data = data;
        }

        /// <summary>True when the back end was reached and accepted the call.</summary>
        public bool Success { get; private set; }

        /// <summary>The back end's result code ("OK", "ERR", "IGNORE", "OUT"; "NET"/"FORMAT" for faults on the way).</summary>
        public string Code { get; private set; }

        /// <summary>The back end's message (or the fault met on the way).</summary>
        public string Message { get; private set; }

        /// <summary>The reply as received (XML), null when nothing came back.</summary>
        public string Data { get; private set; }
    }

    /// <summary>
    /// The reply of a ClientService.Proxy call, handed to the completion events with the caller's state.
    /// </summary>
    public class JiHuaHttpRequestResultEventArgs : EventArgs
    {
        internal JiHuaHttpRequestResultEventArgs(object state, JiHuaHttpRequestResult result, Dictionary<string, string> keyValues, XmlElement rootElement)
        {
            State = state;
            Result = result;
            KeyValues = keyValues;
            RootElement = rootElement;
        }

        /// <summary>The state object the caller passed with the request.</summary>
        public object State { get; private set; }

        public JiHuaHttpRequestResult Result { get; private set; }

        /// <summary>The values the back end returned, by key.</summary>
        public Dictionary<string, string> KeyValues { get; private set; }

        /// <summary>The root element of the reply document (null when no document came back).</summary>
        public XmlElement RootElement { get; private set; }

        public bool TryGetValue(string key, out string value)
        {
            return KeyValues.TryGetValue(key, out value);
        }

        /// <summary>The call's own result, read from its JSON; default(T) when the reply carries none.</summary>
        public T GetResult<T>()
        {
            string data;
            return KeyValues.TryGetValue(ServiceWire.ResultKey, out data) ? GetResult<T>(data) : default(T);
        }

        /// <summary>Reads a result from JSON text the reply carried elsewhere (e.g. an attribute of a row).</summary>
        public T GetResult<T>(string data)
        {
            return string.IsNullOrEmpty(data) ? default(T) : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data);
        }

        /// <summary>The version of the list the reply carries (null when none).</summary>
        public string GetVersion()
        {
            string version;
            return KeyValues.TryGetValue(ServiceWire.VersionKey, out version) ? version : null;
        }
    }
}
