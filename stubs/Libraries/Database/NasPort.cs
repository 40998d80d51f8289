// Stand-in for the agent suite's shared database: one network port of a NAS controller.
using System.Collections.Generic;

namespace ZENRATEC.Agent.Database
{
    public enum NasPortConnectionType { HTTP, SSL }

    public enum NasPortStatus { Enabled, Disabled }

    public enum NasPortType { Administration, Data }

    public class NasPort
    {
        public string IPv4 { get; set; }
        public string IPv6 { get; set; }
        public string MAC { get; set; }
        public string RegisterNasIP { get; set; }
        public int Port { get; set; }
        public NasPortConnectionType ConnectionType { get; set; }
        public NasPortStatus Status { get; set; }
        public NasPortType PortType { get; set; }
        public bool IsFixedIpV4 { get; set; }
    }

    public class NasController
    {
        public string ControllerID { get; set; }
        public List<NasPort> PortList { get; set; } = new List<NasPort>();
    }
}
