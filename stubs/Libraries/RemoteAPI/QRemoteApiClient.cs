// Stand-in for the NAS remote API / QRemoteAPI service client: a small XML-RPC client over HTTP(S).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using ZENRATEC.RemoteAPI.Nas;

namespace ZENRATEC.RemoteAPI.XmlRpcClient
{
    public class QRemoteApiClient
    {
        /// <summary>
        /// The fault a NAS answers to every call over plain HTTP while it forces HTTPS.
        /// </summary>
        private const int CONNECTION_TYPE_ERROR = -2147483639;
        private readonly string _url;
        private int? _clientId;

        /// <summary>
        /// Milliseconds allowed for the request and for reading and writing its streams.
        /// </summary>
        public int Timeout { get; set; } = 30000;

        /// <summary>
        /// The local QRemoteAPI service at the QRemoteApiUrl setting.
        /// </summary>
        public QRemoteApiClient()
        {
            _url = ConfigurationManager.AppSettings["QRemoteApiUrl"];
        }

        /// <summary>
        /// The remote API of a NAS.
        /// </summary>
        public QRemoteApiClient(string host, int port, bool useSsl)
        {
            if (host.Contains(":"))
                host = "[" + host + "]";
            _url = string.Format("{0}://{1}:{2}/RPC2", useSsl ? "https" : "http", host, port);
        }

        /// <summary>
        /// Opens a client session once and keeps its id. A NAS that refuses plain HTTP gives
        /// -2147483639.
        /// </summary>
        public int getClientId()
        {
            if (_clientId == null)
            {
                try
                {
                    _clientId = (int)Call("client.open");
                }
                catch (RemoteApiException e) when (e.FaultCode == CONNECTION_TYPE_ERROR)
                {
                    return CONNECTION_TYPE_ERROR;
                }
            }
            return _clientId.Value;
        }

        public void ReloadDataase()
        {
            Call("agent.reloadDatabase");
        }

        /// <summary>
        /// Calls an XML-RPC method. Arguments and results map int, bool, string, double,
        /// object[] (array) and Dictionary&lt;string, object&gt; (struct).
        /// </summary>
        public object Call(string method, params object[] args)
        {
            StringBuilder body = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>");
            body.Append(SecurityElement.Escape(method)).Append("</methodName><params>");
            foreach (object arg in args)
            {
                body.Append("<param>");
                WriteValue(body, arg);
                body.Append("</param>");
            }
            body.Append("</params></methodCall>");

            XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            using (Stream response = Https.Post(_url, "text/xml", body.ToString(), Timeout))
            {
                doc.Load(response);
            }
            XmlElement fault = Child(doc.DocumentElement, "fault");
            if (fault != null)
            {
                Dictionary<string, object> info = (Dictionary<string, object>)ReadValue(Child(fault, "value"));
                throw new RemoteApiException(Convert.ToInt32(info["faultCode"]), Convert.ToString(info["faultString"]));
            }
            return ReadValue(Child(Child(Child(doc.DocumentElement, "params"), "param"), "value"));
        }

        private static void WriteValue(StringBuilder sb, object value)
        {
            sb.Append("<value>");
            if (value is int)
                sb.Append("<int>").Append(value).Append("</int>");
            else if (value is bool)
                sb.Append("<boolean>").Append((bool)value ? "1" : "0").Append("</boolean>");
            else if (value is double)
                sb.Append("<double>").Append(((double)value).ToString("R", CultureInfo.InvariantCulture)).Append("</double>");
            else if (value is IDictionary<string, object>)
            {
                sb.Append("<struct>");
                foreach (KeyValuePair<string, object> member in (IDictionary<string, object>)value)
                {
                    sb.Append("<member><name>").Append(SecurityElement.Escape(member.Key)).Append("</name>");
                    WriteValue(sb, member.Value);
                    sb.Append("</member>");
                }
                sb.Append("</struct>");
            }
            else if (value is object[])
            {
                sb.Append("<array><data>");
                foreach (object item in (object[])value)
                    WriteValue(sb, item);
                sb.Append("</data></array>");
            }
            else
                sb.Append("<string>").Append(SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture))).Append("</string>");
            sb.Append("</value>");
        }

        private static object ReadValue(XmlElement value)
        {
            XmlElement typed = Child(value, null);
            if (typed == null)
                return value.InnerText;
            switch (typed.Name)
            {
                case "int":
                case "i4":
                    return int.Parse(typed.InnerText.Trim(), CultureInfo.InvariantCulture);
                case "boolean":
                    return typed.InnerText.Trim() == "1";
                case "double":
                    return double.Parse(typed.InnerText.Trim(), CultureInfo.InvariantCulture);
                case "array":
                    List<object> items = new List<object>();
                    foreach (XmlNode node in Child(typed, "data").ChildNodes)
                    {
                        if (node is XmlElement)
                            items.Add(ReadValue((XmlElement)node));
                    }
                    return items.ToArray();
                case "struct":
                    Dictionary<string, object> members = new Dictionary<string, object>();
                    foreach (XmlNode node in typed.ChildNodes)
                    {
                        if (node is XmlElement)
                            members[Child((XmlElement)node, "name").InnerText] = ReadValue(Child((XmlElement)node, "value"));
                    }
                    return members;
                default:
                    return typed.InnerText;
            }
        }

        /// <summary>
        /// The first child element with the name, or the first child element when name is null.
        /// </summary>
        private static XmlElement Child(XmlElement parent, string name)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement && (name == null || node.Name == name))
                    return (XmlElement)node;
            }
            return null;
        }
    }

    /// <summary>
    /// HTTP(S) POST shared with the vSphere client. NAS and vCenter use self-signed certificates,
    /// so any server certificate is accepted.
    /// </summary>
    internal static class Https
    {
        static Https()
        {
            ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Returns the body of a 2xx answer; other answers and transport failures throw
        /// WebException.
        /// </summary>
        internal static Stream Post(string url, string contentType, string body, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            request.KeepAlive = false;
            request.ServicePoint.Expect100Continue = false;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            request.ContentLength = bytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return request.GetResponse().GetResponseStream();
        }
    }
}
