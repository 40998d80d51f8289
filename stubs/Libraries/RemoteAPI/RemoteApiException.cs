// Stand-in for the NAS remote API client library: the error raised for an XML-RPC fault.
using System;

namespace ZENRATEC.RemoteAPI.Nas
{
    public class RemoteApiException : Exception
    {
        public int FaultCode { get; }

        public RemoteApiException(int faultCode, string faultString) : base(faultString)
        {
            FaultCode = faultCode;
        }
    }
}
