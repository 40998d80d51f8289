// Stand-in for the agent suite's shared database: a registered NAS and its settings.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENRATEC.Agent.Database
{
    public class NasData
    {
        public string NasId { get; set; }
        public string ModelName { get; set; }
        public string InternalModelName { get; set; }
        public string Firmware { get; set; }
        public string SerialNumber { get; set; }
        public string HostName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        [XmlIgnore]
        public string SessionId { get; set; }
        [XmlIgnore]
        public bool IsUpdating { get; set; }
        public NasPort MasterNasPort { get; set; } = new NasPort();
        public NasController MasterNasController { get; set; } = new NasController();
        public List<NasController> CtrlList { get; set; } = new List<NasController>();
        public bool IsSnapAgentSupportted { get; set; }
        public bool IsVssHwProviderSupportted { get; set; }
        public bool ForVss { get; set; }
        public bool ForSnapAgentWindows { get; set; }
        public bool ForSnapAgentVMware { get; set; }

        /// <summary>
        /// The enabled ports of all controllers.
        /// </summary>
        [XmlIgnore]
        public List<NasPort> AvailablePortList
        {
            get
            {
                List<NasPort> ports = new List<NasPort>();
                foreach (NasController ctrl in CtrlList)
                {
                    ports.AddRange(ctrl.PortList.FindAll(p => p.Status == NasPortStatus.Enabled));
                }
                return ports;
            }
        }

        public NasController FindControllerByIP(string ip)
        {
            return CtrlList.Find(c => c.PortList.Exists(p => p.IPv4 == ip || p.IPv6 == ip));
        }
    }

    public class VMwareSetting
    {
        public string VcServer { get; set; }
        public string VcUsername { get; set; }
        public string VcPassword { get; set; }
        public bool SnapVmMemoryEnabled { get; set; }
        public bool SnapVmQuiesceEnabled { get; set; }
    }

    public class SimpleNas
    {
        public string SerialNumber { get; set; }
        public string IP { get; set; }
    }

    public class SnapAgentInfo
    {
        public ZENRATEC.SnapAgent.SnapAgent.SnapAgentType AgentType { get; set; }
        public List<SimpleNas> SimpleNasList { get; set; } = new List<SimpleNas>();
    }
}
