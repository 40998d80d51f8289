// Stand-in for the vSphere client library: logs in to a vCenter's SOAP endpoint (/sdk).
using System;
using System.IO;
using System.Security;
using System.Xml;
using ZENRATEC.RemoteAPI.XmlRpcClient;

namespace ZENRATEC.Util.VSphere
{
    public class VsUtil
    {
        private const string LOGIN = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>"
            + "<Login xmlns=\"urn:vim25\"><_this type=\"SessionManager\">SessionManager</_this>"
            + "<userName>{0}</userName><password>{1}</password></Login></soapenv:Body></soapenv:Envelope>";

        private VsUtil()
        {
        }

        /// <summary>
        /// An instance when the server accepts the login; null when it refuses or cannot be
        /// reached.
        /// </summary>
        public static VsUtil CreateInstance(string url, string user, string password)
        {
            try
            {
                string body = string.Format(LOGIN, SecurityElement.Escape(user), SecurityElement.Escape(password));
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                using (Stream response = Https.Post(url, "text/xml; charset=utf-8", body, 30000))
                {
                    doc.Load(response);
                }
                return doc.GetElementsByTagName("LoginResponse", "urn:vim25").Count > 0 ? new VsUtil() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
