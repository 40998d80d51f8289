/*
 * Holds the dialog texts, status texts and firmware version bounds as public static fields. None
 * of them is readonly or const, so any code can read them and also replace them at run time. The
 * scan dialog uses qSMISMessage as its message-box title. It uses noNetwork and the three
 * partialNetworkInterface texts for interface problems. It appends the two short "not support"
 * notices to the model and firmware cells.
 */
using System;

namespace ZENRATEC.AgentManager
{
    public class StringTable
    {
        /// firmware version starting and end scope ///////
        //TS SMB
        public static string firmwareTsSmbStart = "4.1.0000";
        /// <summary>
        /// Each Start/End pair bounds one firmware range for a product line and component, written
        /// as dotted version strings. For example, every TS pair runs from 4.1.0000 to 4.5.9999.
        /// </summary>
        public static string firmwareTsSmbEnd = "4.5.9999";
        //ES SMB
        public static string firmwareEsStart = "1.0.0000";
        /// <summary>
        /// All three ES pairs hold identical bounds, as do the three TS pairs. Each is a separate
        /// field, so changing one range leaves the others unchanged.
        /// </summary>
        public static string firmwareEsEnd = "2.1.9999";
        //TS SA
        public static string fwTsSaStart = "4.1.0000";
        public static string fwTsSaEnd = "4.5.9999";
        //TS VSS
        public static string fwTsVssStart = "4.1.0000";
        public static string fwTsVssEnd = "4.5.9999";
        //ES SA===========
        public static string fwEsSaStart = "1.0.0000";
        public static string fwEsSaEnd = "2.1.9999";
        //ES VSS
        public static string fwEsVssStart = "1.0.0000";
        public static string fwEsVssEnd = "2.1.9999";

        public static string componentSnapAgentWindows = "Snapshot Agent for Windows";
        public static string componentSnapAgentVMware = "Snapshot Agent for VMware";
        public static string componentVSS = "VSS H/W Provider";
        public static string componentSmis = "SMIS Provider";

        //Status
        public static string connectionOK = "OK";
        public static string modelNotSupport = "Model Not Supported";
        /// <summary>
        /// Appended after a space to the model cell of an unsupported device in the scan grid.
        /// </summary>
        public static string modelNotSupportNotice = "(not support)";
        public static string tryConnect = "Try to Connect";
        public static string firmwareNotSupport = "Firmware Not Supported";
        /// <summary>
        /// Appended the same way to the firmware cell; for example, firmware "X" is shown as "X
        /// (not support)", and the row is greyed.
        /// </summary>
        public static string firmwareNotSupportNotice = "(not support)";
        public static string notFixedIP = "Not Fixed IP";

        public static string sslUsing = "Using";
        public static string sslNotUsing = "Not using";

        //Reason
        public static string authError = "Authentication failed";
        public static string connectionERROR = "Connection ERROR";
        public static string connectionTypeError = "Connection Type Error";

        //Message Box
        public static string enterPORT = "Please enter port";
        public static string portRange = "Port Out of Range";
        public static string errorIPFormat = "Incorrect IP Format";
        public static string enterIP = "Please enter IP";
        public static string enterUserName = "Please enter user name";
        public static string invalidIpPort = "Failed to connect to NAS. Please make sure NAS IP, port, and corresponding protocol is correct.";
        public static string onlyAllowAdminUser = "Only admin user is allowed to register in this version of NAS firmware";

        public static string bISCSIService = "The iSCSI service is disabled, you must enable the service and then continue the operation. Do you want to enable it or cancel the operation?";
        public static string iSCSIServiceFailed = "The iSCSI service is failed to be enable";
        public static string iSCSIServiceFailedTimeout = "The iSCSI service is failed to be enable. May Remote Server is Shutdown or request timeout.";
        public static string NASExist = "The NAS is exist!! Do you want to change it?";

        //Title
        public static string qSMISMessage = "Message";
        public static string modifyError = "Modify error";
        public static string removeError = "Remove error";
        public static string changeError = "Chnage error";

        public static string serviceRunning = "ZENRATEC QRemoteAPI is running!";
        public static string serviceNotRunning = "ZENRATEC QRemoteAPI is not running!";
        public static string documentationMSG = "ZENRATEC Snapshot Agent assists in the creation of application consistent snapshots on Windows® Server and VMware vSphere®, using the Microsoft® Volume Shadow Copy Service (VSS), VSS Hardware Provider, or by communicating with VMware vCenter™. Please add the NAS to the ZENRATEC Snapshot Agent to enable the consistent snapshot features. More details are available in the documentation: Documentation.";
        public static string noNetworkInterface = "The Network port(8097 or 9500) are not available, please check and turn off the other application which using the 8097 or 9500 port";

        /// <summary>
        /// Shown with an error icon both when no interface is found and when none is usable; the
        /// scan is then skipped.
        /// </summary>
        public static string noNetwork = "There is no network interface availiable, please check it";
        /// <summary>
        /// Followed by the usable interface entries, separated by spaces.
        /// partialNetworkInterfaceDeny and the unusable entries come on the next line, and
        /// partialNetworkInterfaceCheck on the line after. The whole text is shown as a warning,
        /// and the scan continues.
        /// </summary>
        public static string partialNetworkInterfaceAccept = "The Agent manager is scanning network interface: ";
        public static string partialNetworkInterfaceDeny = "The Agent manager can not scan network interface: ";
        public static string partialNetworkInterfaceCheck = "Please check port(8097 and 9500) which other application is using";
        public static string checkPDFReader = "Can't open the file, please check there is any kind of PDF Reader installed";
        public static string nasNotSupportSnapshot = "NAS does not support snapshot. So it can not be added for the purpose of VSS H/W Provider or Snapshot Agent";

        public static string NASUpdating = "Updating";
        public static string NASUpdated = "Updated";

        public static string ForceSecureConnect = "NAS is forced to use secure connection(HTTPS) only.";
        public static string accountIsNotAdmin = "This account is not in administrator group.";
        public static string checkiSCSIStatusTimeout = "Get NAS iSCSI status failed. May Remote Server is Shutdown or request timeout.";
        public static string checkiSCSIStatusFailed = "Get NAS iSCSI status failed. May suffer some errors.";
        public static string notSupportIPv6 = "Snapshot Agent does not support IPv6 in this version of NAS firmware";
    }
}
