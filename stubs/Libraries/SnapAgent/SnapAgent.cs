// Stand-in for the Snapshot Agent's library: registers this machine's agent with a NAS over the
// NAS remote API and keeps the matching records in the agent database (without writing the file).
using System;
using System.Collections.Generic;
using ZENRATEC.Agent.Database;
using ZENRATEC.RemoteAPI.XmlRpcClient;

namespace ZENRATEC.SnapAgent
{
    public class SnapAgent
    {
        public enum SnapAgentType { Windows, VMware }

        private static readonly SnapAgent _instance = new SnapAgent();

        public static SnapAgent GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// 0 on success; -1 when the NAS cannot be reached or refuses, -2 when it answers non-zero.
        /// </summary>
        public int RegisterNas(NasData nas, SnapAgentType type)
        {
            try
            {
                if ((int)CallNas(nas, "snapagent.register", type) != 0)
                    return -2;
                string ip = nas.MasterNasPort.RegisterNasIP ?? nas.MasterNasPort.IPv4;
                lock (AgentDatabase.Sync)
                {
                    List<SnapAgentInfo> agents = AgentDatabase.GetInstance().SnapAgentList;
                    SnapAgentInfo agent = agents.Find(a => a.AgentType == type);
                    if (agent == null)
                    {
                        agent = new SnapAgentInfo { AgentType = type };
                        agents.Add(agent);
                    }
                    SimpleNas simpleNas = agent.SimpleNasList.Find(s => s.SerialNumber == nas.SerialNumber);
                    if (simpleNas == null)
                        agent.SimpleNasList.Add(new SimpleNas { SerialNumber = nas.SerialNumber, IP = ip });
                    else
                        simpleNas.IP = ip;
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 0 on success; -1 when the NAS cannot be reached or refuses, -2 when this machine was not
        /// registered there.
        /// </summary>
        public int UnregisterNas(NasData nas, SnapAgentType type)
        {
            try
            {
                if ((int)CallNas(nas, "snapagent.unregister", type) != 0)
                    return -2;
                AgentDatabase.GetInstance().RemoveSimpleNasForSnapAgent(type, nas.SerialNumber);
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Logs in to the NAS with its stored account and calls method(sid, host, type).
        /// </summary>
        private static object CallNas(NasData nas, string method, SnapAgentType type)
        {
            NasPort port = nas.MasterNasPort;
            QRemoteApiClient client = new QRemoteApiClient(port.RegisterNasIP ?? port.IPv4, port.Port,
                port.ConnectionType == NasPortConnectionType.SSL);
            Dictionary<string, object> login = (Dictionary<string, object>)client.Call("auth.login",
                client.getClientId(), nas.Username, nas.Password);
            return client.Call(method, (string)login["sid"], Environment.MachineName, type.ToString());
        }
    }
}
