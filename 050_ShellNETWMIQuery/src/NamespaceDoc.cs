/*
 * Runs WMI queries given on the command line against the local machine or a named remote one and
 * prints every returned object's class path, path and properties, as plain text or as nested XML
 * elements. The constructor registers the options. AdjustCmdLineOptions then copies the parsed -x
 * flag and -C machine name into m_optXml and m_machine, which Execute and Write read later, so
 * they must be set before any query runs. Main optionally prints a fixed catalogue of class names
 * and then passes each trailing argument to Execute. All query output goes through Write, which
 * normalizes values with XmlLib only in XML mode.
 */
using System;
using System.IO;
using System.Management;
using DALDELIO.App;
using DALDELIO.Xml;

namespace Shell.NET.WMIQuery
{
	/// <summary>
	/// The classes in this namespace implement a command line tool for executing WMI queries on a specified machine.
	/// </summary>
	/// <example>
	/// This command line
	/// <code>
	/// WMIQuery -c "select * from Win32_OperatingSystem"
	/// </code>
	/// displays the resutls of the query on the console and this command line
	/// <code>
	/// WMIQuery -x -c "select * from Win32_OperatingSystem" &gt; "WHQL_Machine_Info.xml"
	/// </code>
	/// writes an XML file, "WHQL_Machine_Info.xml", with the results of the query. This output file can be merged
	/// into an HTML report with the Shell.NET SCmp tool to send as input to <a href="http://www.microsoft.com/whdc/system/sysperf/wecommon.mspx">Microsoft's
	/// Windows Experience Index</a>.
	/// </example>
	class NamespaceDoc {
		/// <summary>
		/// The class only carries the namespace documentation, so its constructor has nothing to
		/// set up.
		/// </summary>
		public NamespaceDoc(){
		}
	}

	/// <summary>
	/// This is the main application class.
	/// </summary>
	public class App: CmdLineApp {
		#region command line options
		/// <summary>
		/// Set from -x in AdjustCmdLineOptions; Execute reads it to choose between XML elements and
		/// plain text, and Write reads it to decide whether to normalize arguments.
		/// </summary>
		private bool m_optXml = false;
		#endregion

		/// <summary>
		/// The machine name.
		/// </summary>
		private string m_machine = @"\\.";

		/// <summary>
		/// Whatever Enter returns becomes the process exit code, so the overridden Main's result of
		/// 0 is what callers of the tool see.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			CmdLineApp app;

			app = new App();
			Environment.Exit(app.Enter(args));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected App() {
			// Going by the usage text, -C, -P and -U take a value and default to an empty string,
			// while -L and -x are bare switches whose default is the string "false"; the letters
			// given here are the ones later passed to GetOption and IsOptionSet.
			this.AddCmdLineOption("computer", 'C', true, false, "", "-C name", "name of the remote computer to connect to.");
			this.AddCmdLineOption("list", 'L', false, false, "false", "-L", "enumerate supported queries.");
			this.AddCmdLineOption("pswd", 'P', true, false, "", "-P pswd", "password for connecting to remote computer.");
			this.AddCmdLineOption("user", 'U', true, false, "", "-U user", "user account for connecting to remote computer.");
			this.AddCmdLineOption("xml", 'x', false, false, "false", "-x", "xml output mode.");
		}

		/// <summary>
		/// A new array is built on each read; "query*" says that zero or more queries may follow
		/// the options.
		/// </summary>
		protected override string[] UsageLines {
			get {
				string[] usageLines = {
										  "usage: WMIQuery [options] query*"
									  };

				return usageLines;
			}
		}

		/// <summary>
		/// The base check runs first, and if it fails this returns false without touching m_optXml
		/// or m_machine.
		/// </summary>
		protected override bool AdjustCmdLineOptions() {
			if(!base.AdjustCmdLineOptions()){
				return false;
			}
			this.m_optXml = this.IsOptionSet('x');
			// An empty -C keeps the default "\\." prefix for the local machine; "-C srv" gives
			// "\\srv", which Execute extends to "\\srv\root\cimv2".
			if(!this.GetOption('C').Equals("")){
				this.m_machine = @"\\" + this.GetOption('C');
			}
			return true;
		}

		/// <summary>
		/// -L and queries can be combined: the list is printed first, then each query runs in
		/// argument order, and with neither nothing is written.
		/// </summary>
		protected override int Main() {
			if(this.IsOptionSet('L')){
				this.EnumerateQueries();
			}
			// m_opttail holds the arguments left after option parsing; each one is taken as a
			// complete query string.
			foreach(string query in m_opttail){
				this.Execute(query);
			}
			// The result is 0 even when some queries return no objects, because Execute's own
			// result is ignored.
			return 0;
		}

		/// <summary>
		/// Builds a new connection and searcher for each query, and in XML mode wraps that query's
		/// objects in one Query element. Exceptions raised while connecting or enumerating are not
		/// caught here and leave the method part-way through any XML it has started. The return
		/// value is always true.
		/// </summary>
		private bool Execute(string query) {
			if(this.m_optXml){
				// The opening element is written before connecting, so a query that matches no
				// objects still yields an empty Query element; the query text goes through Write,
				// so it is normalized like any value.
				this.Write("<Query query=\"{0}\">", query);
			}
			ConnectionOptions connOptions = new ConnectionOptions();

			// Both fields are assigned even when -U and -P were not given, in which case they hold
			// the empty option defaults.
			connOptions.Username = this.GetOption('U');
			connOptions.Password = this.GetOption('P');

			// With the default machine the path is "\\.\root\cimv2", so only classes in the cimv2
			// namespace can be queried.
			ManagementScope scope = new ManagementScope(this.m_machine + @"\root\cimv2", connOptions);
			ObjectQuery myQuery = new ObjectQuery(query);
			ManagementObjectSearcher s = new ManagementObjectSearcher(scope, myQuery);

			// Each object becomes an Object element with a Properties child in XML mode; in text
			// mode it gets two separator lines, its class path, its path and a blank line.
			foreach (ManagementObject mo in s.Get()) {
				if(this.m_optXml){
					this.Write("  <Object ClassPath=\"{0}\" Path=\"{1}\">", mo.ClassPath, mo.Path);
					this.Write("    <Properties>");
				} else {
					this.Write("------------------------------------------");
					this.Write("------------------------------------------");

					this.Write("{0}", mo.ClassPath);
					this.Write("{0}", mo.Path);
					this.Write("");
				}
				// A null property Value formats as an empty string; an array value prints its type
				// name, for example "System.String[]", and not its elements.
				foreach(PropertyData prop in mo.Properties){
					if(this.m_optXml){
						this.Write("      <Property Name=\"{0}\" Value=\"{1}\" />", prop.Name, prop.Value);
					} else {
						this.Write("{0}: {1}", prop.Name, prop.Value);
					}
				}
				// Closes the Properties and Object elements opened above, in the reverse order
				// they were opened.
				if(this.m_optXml){
					this.Write("    </Properties>");
					this.Write("  </Object>");
				}
			}
			// Runs only after the enumeration has finished without throwing, which closes the
			// element opened at the start.
			if(this.m_optXml){
				this.Write("</Query>");
			}
			return true;
		}

		/// <summary>
		/// In XML mode every non-null argument is replaced by XmlLib.Normalize of its ToString()
		/// before formatting, while the format string is left as is, so the markup around the
		/// values is written unchanged. Because each call site passes separate arguments, the array
		/// being rewritten is the one built for that call. Calls without arguments, such as
		/// Write(""), skip the loop.
		/// </summary>
		private void Write(string format, params object[] args){
			if(this.m_optXml && args != null && args.Length > 0){
				for(int i = 0; i < args.Length; i++){
					if(args[i] != null){
						args[i] = XmlLib.Normalize(args[i].ToString());
					}
				}
			}
			// Text mode reaches this line with the arguments untouched, so values are formatted
			// with their own ToString().
			this.StdOut.WriteLine(format, args);
		}
		/// <summary>
		/// List query names.
		/// </summary>
		/// <remarks>
		/// Ref. http://msdn.microsoft.com/library/en-us/wmisdk/wmi/win32_classes.asp
		/// </remarks>
		private void EnumerateQueries() {
			// Prints a fixed catalogue and does not contact any machine, so -C, -U and -P have no
			// effect on it. Lines go straight to StdOut and not through Write, so the list is
			// never normalized or wrapped in XML, even with -x. Top-level headings start at column
			// zero, sub-headings are indented two spaces and class names four.
			this.StdOut.WriteLine("Computer System Hardware:");
			this.StdOut.WriteLine("  Cooling device:");
			this.StdOut.WriteLine("    Win32_Fan");
			this.StdOut.WriteLine("    Win32_HeatPipe");
			this.StdOut.WriteLine("    Win32_Refrigeration");
			this.StdOut.WriteLine("    Win32_TemperatureProbe");
			this.StdOut.WriteLine("  Input device:");
			this.StdOut.WriteLine("    Win32_Keyboard");
			this.StdOut.WriteLine("    Win32_PointingDevice");
			this.StdOut.WriteLine("  Mass storage:");
			this.StdOut.WriteLine("    Win32_AutochkSetting");
			this.StdOut.WriteLine("    Win32_CDROMDrive");
			this.StdOut.WriteLine("    Win32_DiskDrive");
			this.StdOut.WriteLine("    Win32_FloppyDrive");
			this.StdOut.WriteLine("    Win32_PhysicalMedia");
			this.StdOut.WriteLine("    Win32_TapeDrive");
			this.StdOut.WriteLine("  Motherboard, controller, and port:");
			this.StdOut.WriteLine("    Win32_1394Controller");
			this.StdOut.WriteLine("    Win32_1394ControllerDevice");
			this.StdOut.WriteLine("    Win32_AllocatedResource");
			this.StdOut.WriteLine("    Win32_AssociatedProcessorMemory");
			this.StdOut.WriteLine("    Win32_BaseBoard");
			this.StdOut.WriteLine("    Win32_BIOS");
			this.StdOut.WriteLine("    Win32_Bus");
			this.StdOut.WriteLine("    Win32_CacheMemory");
			this.StdOut.WriteLine("    Win32_ControllerHasHub");
			this.StdOut.WriteLine("    Win32_DeviceBus");
			this.StdOut.WriteLine("    Win32_DeviceMemoryAddress");
			this.StdOut.WriteLine("    Win32_DeviceSettings");
			this.StdOut.WriteLine("    Win32_DMAChannel");
			this.StdOut.WriteLine("    Win32_FloppyController");
			this.StdOut.WriteLine("    Win32_IDEController");
			this.StdOut.WriteLine("    Win32_IDEControllerDevice");
			this.StdOut.WriteLine("    Win32_InfraredDevice");
			this.StdOut.WriteLine("    Win32_IRQResource");
			this.StdOut.WriteLine("    Win32_MemoryArray");
			this.StdOut.WriteLine("    Win32_MemoryArrayLocation");
			this.StdOut.WriteLine("    Win32_MemoryDevice");
			this.StdOut.WriteLine("    Win32_MemoryDeviceArray");
			this.StdOut.WriteLine("    Win32_MemoryDeviceLocation");
			this.StdOut.WriteLine("    Win32_MotherboardDevice");
			this.StdOut.WriteLine("    Win32_OnBoardDevice");
			this.StdOut.WriteLine("    Win32_ParallelPort");
			this.StdOut.WriteLine("    Win32_PCMCIAController");
			this.StdOut.WriteLine("    Win32_PhysicalMemory");
			this.StdOut.WriteLine("    Win32_PhysicalMemoryArray");
			this.StdOut.WriteLine("    Win32_PhysicalMemoryLocation");
			this.StdOut.WriteLine("    Win32_PNPAllocatedResource");
			this.StdOut.WriteLine("    Win32_PNPDevice");
			this.StdOut.WriteLine("    Win32_PNPEntity");
			this.StdOut.WriteLine("    Win32_PortConnector");
			this.StdOut.WriteLine("    Win32_PortResource");
			this.StdOut.WriteLine("    Win32_Processor");
			this.StdOut.WriteLine("    Win32_SCSIController");
			this.StdOut.WriteLine("    Win32_SCSIControllerDevice");
			this.StdOut.WriteLine("    Win32_SerialPort");
			this.StdOut.WriteLine("    Win32_SerialPortConfiguration");
			this.StdOut.WriteLine("    Win32_SerialPortSetting");
			this.StdOut.WriteLine("    Win32_SMBIOSMemory");
			this.StdOut.WriteLine("    Win32_SoundDevice");
			this.StdOut.WriteLine("    Win32_SystemBIOS");
			this.StdOut.WriteLine("    Win32_SystemDriverPNPEntity");
			this.StdOut.WriteLine("    Win32_SystemEnclosure");
			this.StdOut.WriteLine("    Win32_SystemMemoryResource");
			this.StdOut.WriteLine("    Win32_SystemSlot");
			this.StdOut.WriteLine("    Win32_USBController");
			this.StdOut.WriteLine("    Win32_USBControllerDevice");
			this.StdOut.WriteLine("    Win32_USBHub");
			this.StdOut.WriteLine("  Networking device:");
			this.StdOut.WriteLine("    Win32_NetworkAdapter");
			this.StdOut.WriteLine("    Win32_NetworkAdapterConfiguration");
			this.StdOut.WriteLine("    Win32_NetworkAdapterSetting");
			this.StdOut.WriteLine("  Power:");
			this.StdOut.WriteLine("    Win32_AssociatedBattery");
			this.StdOut.WriteLine("    Win32_Battery");
			this.StdOut.WriteLine("    Win32_CurrentProbe");
			this.StdOut.WriteLine("    Win32_PortableBattery");
			this.StdOut.WriteLine("    Win32_PowerManagementEvent");
			this.StdOut.WriteLine("    Win32_UninterruptiblePowerSupply");
			this.StdOut.WriteLine("    Win32_VoltageProbe");
			this.StdOut.WriteLine("  Printing:");
			this.StdOut.WriteLine("    Win32_DriverForDevice");
			this.StdOut.WriteLine("    Win32_Printer");
			this.StdOut.WriteLine("    Win32_Printer");
			this.StdOut.WriteLine("    Win32_PrinterConfiguration");
			this.StdOut.WriteLine("    Win32_PrinterController");
			this.StdOut.WriteLine("    Win32_PrinterDriver");
			this.StdOut.WriteLine("    Win32_PrinterDriverDll");
			this.StdOut.WriteLine("    Win32_PrinterSetting");
			this.StdOut.WriteLine("    Win32_PrintJob");
			this.StdOut.WriteLine("    Win32_TCPIPPrinterPort");
			this.StdOut.WriteLine("  Telephony:");
			this.StdOut.WriteLine("    Win32_POTSModem");
			this.StdOut.WriteLine("    Win32_POTSModemToSerialPort");
			this.StdOut.WriteLine("  Video and monitor:");
			this.StdOut.WriteLine("    Win32_DesktopMonitor");
			this.StdOut.WriteLine("    Win32_DisplayConfiguration");
			this.StdOut.WriteLine("    Win32_DisplayControllerConfiguration");
			this.StdOut.WriteLine("    Win32_VideoConfiguration");
			this.StdOut.WriteLine("    Win32_VideoController");
			this.StdOut.WriteLine("    Win32_VideoController");
			this.StdOut.WriteLine("    Win32_VideoController,");
			this.StdOut.WriteLine("    Win32_VideoController,");
			this.StdOut.WriteLine("    Win32_VideoSettings");
			// This heading has no sub-headings, so its class names are indented only two spaces.
			this.StdOut.WriteLine("Installed Applications Classes:");
			this.StdOut.WriteLine("  Win32_ClassInfoAction");
			this.StdOut.WriteLine("  Win32_CommandLineAccess");
			this.StdOut.WriteLine("  Win32_Condition");
			this.StdOut.WriteLine("  Win32_CreateFolderAction");
			this.StdOut.WriteLine("  Win32_DuplicateFileAction");
			this.StdOut.WriteLine("  Win32_EnvironmentSpecification");
			this.StdOut.WriteLine("  Win32_ExtensionInfoAction");
			this.StdOut.WriteLine("  Win32_FileSpecification");
			this.StdOut.WriteLine("  Win32_FontInfoAction");
			this.StdOut.WriteLine("  Win32_IniFileSpecification");
			this.StdOut.WriteLine("  Win32_InstalledSoftwareElement");
			this.StdOut.WriteLine("  Win32_LaunchCondition");
			this.StdOut.WriteLine("  Win32_ManagedSystemElementResource");
			this.StdOut.WriteLine("  Win32_MIMEInfoAction");
			this.StdOut.WriteLine("  Win32_MoveFileAction");
			this.StdOut.WriteLine("  Win32_MSIResource");
			this.StdOut.WriteLine("  Win32_ODBCAttribute");
			this.StdOut.WriteLine("  Win32_ODBCDataSourceAttribute");
			this.StdOut.WriteLine("  Win32_ODBCDataSourceSpecification");
			this.StdOut.WriteLine("  Win32_ODBCDriverAttribute");
			this.StdOut.WriteLine("  Win32_ODBCDriverSoftwareElement");
			this.StdOut.WriteLine("  Win32_ODBCDriverSpecification");
			this.StdOut.WriteLine("  Win32_ODBCSourceAttribute");
			this.StdOut.WriteLine("  Win32_ODBCTranslatorSpecification");
			this.StdOut.WriteLine("  Win32_Patch");
			this.StdOut.WriteLine("  Win32_PatchFile");
			this.StdOut.WriteLine("  Win32_PatchPackage");
			this.StdOut.WriteLine("  Win32_Product");
			this.StdOut.WriteLine("  Win32_ProductCheck");
			this.StdOut.WriteLine("  Win32_ProductResource");
			this.StdOut.WriteLine("  Win32_ProductSoftwareFeatures");
			this.StdOut.WriteLine("  Win32_ProgIDSpecification");
			this.StdOut.WriteLine("  Win32_Property");
			this.StdOut.WriteLine("  Win32_PublishComponentAction");
			this.StdOut.WriteLine("  Win32_RegistryAction");
			this.StdOut.WriteLine("  Win32_RemoveFileAction");
			this.StdOut.WriteLine("  Win32_RemoveIniAction");
			this.StdOut.WriteLine("  Win32_ReserveCost");
			this.StdOut.WriteLine("  Win32_SelfRegModuleAction");
			this.StdOut.WriteLine("  Win32_ServiceControl");
			this.StdOut.WriteLine("  Win32_ServiceSpecification");
			this.StdOut.WriteLine("  Win32_ServiceSpecificationService");
			this.StdOut.WriteLine("  Win32_SettingCheck");
			this.StdOut.WriteLine("  Win32_ShortcutAction");
			this.StdOut.WriteLine("  Win32_ShortcutSAP");
			this.StdOut.WriteLine("  Win32_SoftwareElement");
			this.StdOut.WriteLine("  Win32_SoftwareElementAction");
			this.StdOut.WriteLine("  Win32_SoftwareElementCheck");
			this.StdOut.WriteLine("  Win32_SoftwareElementCondition");
			this.StdOut.WriteLine("  Win32_SoftwareElementResource");
			this.StdOut.WriteLine("  Win32_SoftwareFeature");
			this.StdOut.WriteLine("  Win32_SoftwareFeatureAction");
			this.StdOut.WriteLine("  Win32_SoftwareFeatureCheck");
			this.StdOut.WriteLine("  Win32_SoftwareFeatureParent");
			this.StdOut.WriteLine("  Win32_SoftwareFeatureSoftwareElements");
			this.StdOut.WriteLine("  Win32_TypeLibraryAction");
			// The operating-system classes go back to the three-level layout, with sub-headings
			// such as COM and Desktop.
			this.StdOut.WriteLine("Operating System:");
			this.StdOut.WriteLine("  COM:");
			this.StdOut.WriteLine("    Win32_ClassicCOMApplicationClasses");
			this.StdOut.WriteLine("    Win32_ClassicCOMClass");
			this.StdOut.WriteLine("    Win32_ClassicCOMClassSettings");
			this.StdOut.WriteLine("    Win32_ClientApplicationSetting");
			this.StdOut.WriteLine("    Win32_COMApplication");
			this.StdOut.WriteLine("    Win32_COMApplicationClasses");
			this.StdOut.WriteLine("    Win32_COMApplicationSettings");
			this.StdOut.WriteLine("    Win32_COMClass");
			this.StdOut.WriteLine("    Win32_ComClassAutoEmulator");
			this.StdOut.WriteLine("    Win32_ComClassEmulator");
			this.StdOut.WriteLine("    Win32_ComponentCategory");
			this.StdOut.WriteLine("    Win32_COMSetting");
			this.StdOut.WriteLine("    Win32_DCOMApplication");
			this.StdOut.WriteLine("    Win32_DCOMApplicationAccessAllowedSetting");
			this.StdOut.WriteLine("    Win32_DCOMApplicationLaunchAllowedSetting");
			this.StdOut.WriteLine("    Win32_DCOMApplicationSetting");
			this.StdOut.WriteLine("    Win32_ImplementedCategory");
			this.StdOut.WriteLine("  Desktop:");
			this.StdOut.WriteLine("    Win32_Desktop");
			this.StdOut.WriteLine("    Win32_Environment");
			this.StdOut.WriteLine("    Win32_TimeZone");
			this.StdOut.WriteLine("    Win32_UserDesktop");
			this.StdOut.WriteLine("  Drivers:");
			this.StdOut.WriteLine("    Win32_DriverVXD");
			this.StdOut.WriteLine("    Win32_SystemDriver");
			this.StdOut.WriteLine("  Networking");
			this.StdOut.WriteLine("  Operating system settings:");
			this.StdOut.WriteLine("    Win32_ComputerSystem");
			this.StdOut.WriteLine("    Win32_OperatingSystem");
			// Only the formatted performance data class is listed under this heading.
			this.StdOut.WriteLine("Performance counters:");
			this.StdOut.WriteLine("  Formatted Performance Counter Classes:");
			this.StdOut.WriteLine("    Win32_PerfFormattedData");
			// The last heading, with its class names indented two spaces like the
			// installed-application classes.
			this.StdOut.WriteLine("WMI Service Management Classes:");
			this.StdOut.WriteLine("  Win32_WMIElementSetting");
			this.StdOut.WriteLine("  Win32_WMISetting");
		}
	}
}
