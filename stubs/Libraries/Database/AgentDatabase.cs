// Stand-in for the agent suite's shared database: the registered NAS, the vCenter settings and the
// Snapshot Agent records, kept in the XML file named by the AgentDatabaseFile setting.
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using AgentType = ZENRATEC.SnapAgent.SnapAgent.SnapAgentType;

namespace ZENRATEC.Agent.Database
{
    public class AgentDatabase
    {
        private static AgentDatabase _instance;
        /// <summary>
        /// Guards loading, the lists and the file.
        /// </summary>
        internal static readonly object Sync = new object();

        public List<NasData> NasDataList { get; set; } = new List<NasData>();
        public VMwareSetting VMwareSettings { get; set; } = new VMwareSetting();
        public List<SnapAgentInfo> SnapAgentList { get; set; } = new List<SnapAgentInfo>();

        public bool isVMwareSettingsAvailable
        {
            get
            {
                return !string.IsNullOrEmpty(VMwareSettings.VcServer) && !string.IsNullOrEmpty(VMwareSettings.VcUsername)
                    && !string.IsNullOrEmpty(VMwareSettings.VcPassword);
            }
        }

        /// <summary>
        /// Loads the file on the first call; a missing file gives an empty database.
        /// </summary>
        public static AgentDatabase GetInstance()
        {
            lock (Sync)
            {
                if (_instance == null)
                {
                    string path = FilePath();
                    if (File.Exists(path))
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            _instance = (AgentDatabase)new XmlSerializer(typeof(AgentDatabase)).Deserialize(stream);
                        }
                    }
                    else
                    {
                        _instance = new AgentDatabase();
                    }
                }
                return _instance;
            }
        }

        private static string FilePath()
        {
            string file = ConfigurationManager.AppSettings["AgentDatabaseFile"] ?? "AgentDatabase.xml";
            return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, file);
        }

        public void WriteToDatabase()
        {
            lock (Sync)
            {
                string path = FilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                {
                    new XmlSerializer(typeof(AgentDatabase)).Serialize(stream, this);
                }
            }
        }

        public NasData FindNasDataBySerialNumber(string sn)
        {
            lock (Sync)
            {
                return NasDataList.Find(n => n.SerialNumber == sn);
            }
        }

        public NasData FindNasDataByIp(string ip)
        {
            lock (Sync)
            {
                return NasDataList.Find(n => n.MasterNasPort.IPv4 == ip || n.MasterNasPort.IPv6 == ip
                    || n.MasterNasPort.RegisterNasIP == ip || n.FindControllerByIP(ip) != null);
            }
        }

        public void RemoveNasDataBySerialNumber(string sn)
        {
            lock (Sync)
            {
                NasDataList.RemoveAll(n => n.SerialNumber == sn);
            }
        }

        /// <summary>
        /// Moves the Snapshot Agent records of a NAS from its old serial number to the new one.
        /// </summary>
        public void UpdateAgentNasSerialNumber(string oldSn, string newSn)
        {
            lock (Sync)
            {
                foreach (SnapAgentInfo agent in SnapAgentList)
                {
                    foreach (SimpleNas nas in agent.SimpleNasList.FindAll(s => s.SerialNumber == oldSn))
                    {
                        nas.SerialNumber = newSn;
                    }
                }
            }
        }

        public void ModifyVMwareSettings(VMwareSetting s)
        {
            lock (Sync)
            {
                VMwareSettings = s ?? new VMwareSetting();
            }
        }

        /// <summary>
        /// The agents that hold the NAS, as a new list; null when none does.
        /// </summary>
        public List<SnapAgentInfo> FindSnapAgentsBySerialNumber(string sn)
        {
            lock (Sync)
            {
                List<SnapAgentInfo> agents = SnapAgentList.FindAll(a => a.SimpleNasList.Exists(s => s.SerialNumber == sn));
                return agents.Count > 0 ? agents : null;
            }
        }

        /// <summary>
        /// Drops the NAS from the agent of that type, and the agent once it holds no NAS.
        /// </summary>
        public void RemoveSimpleNasForSnapAgent(AgentType type, string sn)
        {
            lock (Sync)
            {
                foreach (SnapAgentInfo agent in SnapAgentList.FindAll(a => a.AgentType == type))
                {
                    agent.SimpleNasList.RemoveAll(s => s.SerialNumber == sn);
                }
                SnapAgentList.RemoveAll(a => a.AgentType == type && a.SimpleNasList.Count == 0);
            }
        }
    }
}
