using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;

namespace MelneTra.MelneTraHost
{
	/// <summary>
	/// A single instance serves every client over both endpoints, so the modules list is shared
	/// state across all calls.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class MelneTraHostSvc : IMelneTraHost, IDisposable
	{
		/// <summary>
		/// Keeps the domain with its loader proxy so the loader can be disposed before the domain
		/// is unloaded.
		/// </summary>
		private struct MelneTraModule
		{
			public AppDomain appDomain;
			public MelneTraLoader loader;
			public string modName;

			public MelneTraModule(AppDomain appDomain, MelneTraLoader loader, string modName)
			{
				this.modName = modName;
				this.appDomain = appDomain;
				this.loader = loader;
			}
		}

		/// <summary>
		/// Holds only modules whose domain and loader were created; a module whose assembly failed
		/// to load inside its loader still appears here.
		/// </summary>
		private List<MelneTraModule> modules = new List<MelneTraModule>();

		public MelneTraHostSvc()
		{
			// Creating an event source needs administrative rights; this runs once before any
			// module loads so that later error entries have a source.
			if (!EventLog.SourceExists("MelneTra"))
				EventLog.CreateEventSource("MelneTra", "Application");

			LoadAllModules();
		}

		/// <summary>
		/// Every loader is disposed before its domain is unloaded, then the whole configuration is
		/// read again, so modules added to the config file appear.
		/// </summary>
		public void Reload()
		{
			foreach (MelneTraModule module in modules)
			{
				//Dispose the loader in the module's appdomain
				module.loader.Dispose();
				//Unload the module's appdomain
				AppDomain.Unload(module.appDomain);
			}

			modules.Clear();

			LoadAllModules();
		}

		public void Load(string modName)
		{
			// An already loaded module of this name is torn down first, so Load acts as a reload
			// and never leaves two domains with one name.
			foreach (MelneTraModule module in modules)
			{
				if (module.appDomain.FriendlyName == modName)
				{
					//Dispose the loader in the module's appdomain
					module.loader.Dispose();
					// Breaking right after Remove matters, because continuing the foreach over a
					// changed list would throw.
					modules.Remove(module);
					//Unload the module's appdomain
					AppDomain.Unload(module.appDomain);
					break;
				}
			}

			try
			{
				ModulesSection section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("MelneTraModules") as ModulesSection;

				AppDomainSetup appDomToSetUp = new AppDomainSetup();
				appDomToSetUp.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

				foreach (ModuleElement module in section.Modules)
				{
					// Only the first configured entry with this name is loaded; an unknown name
					// loads nothing and reports nothing.
					if (module.Name == modName)
					{
						//Create an appdomain for the module
						AppDomain newDomain = AppDomain.CreateDomain(module.Name);

						//Instantiate the loader inside the module's appdomain
						MelneTraLoader loader = (MelneTraLoader)newDomain.CreateInstanceFromAndUnwrap(appDomToSetUp.ApplicationBase + "MelneTraHost.exe", "MelneTra.MelneTraHost.MelneTraLoader");

						//Load the assembly from within the module's appdomain
						loader.LoadAssembly(module.Name, module.Host);

						//Add the module to the appdomain list
						modules.Add(new MelneTraModule(newDomain, loader, module.Name));
						break;
					}
				}
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHost-Error:" + ex.Message);
			}
		}

		public void Unload(string modName)
		{
			try
			{
				// Matches on the domain's friendly name, which is the configured module name given
				// at creation.
				foreach (MelneTraModule module in modules)
				{
					if (module.appDomain.FriendlyName == modName)
					{
						//Dispose the loader in the module's appdomain
						module.loader.Dispose();
						modules.Remove(module);
						//Unload the module's appdomain
						AppDomain.Unload(module.appDomain);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHost-Error:" + ex.Message);
			}
		}

		public string[] LoadedModules()
		{
			System.Collections.ArrayList loadedmodules = new System.Collections.ArrayList();
			foreach (MelneTraModule module in modules)
			{
				loadedmodules.Add(module.modName);
			}
			// Names come back in load order; the array is empty when nothing is loaded.
			return (string[])loadedmodules.ToArray(typeof(string));
		}

		public string[] ConfiguredModules()
		{
			System.Collections.ArrayList configuredmodules = new System.Collections.ArrayList();
			try
			{
				ModulesSection section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("MelneTraModules") as ModulesSection;

				foreach (ModuleElement module in section.Modules)
				{
					configuredmodules.Add(module.Name);
				}
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHost failed getting configured modules. Error:" + ex.Message);
			}
			// On a missing or unreadable section the error is logged and whatever names were
			// gathered, possibly none, are returned.
			return (string[])configuredmodules.ToArray(typeof(string));
		}

		/// <summary>
		/// Only the loaders are disposed here; the domains are left for process exit to tear down.
		/// </summary>
		public void Dispose()
		{
			try
			{
				foreach (MelneTraModule module in modules)
				{
					module.loader.Dispose();
				}
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHost failed disposing modules. Error:" + ex.Message);
			}
		}

		private void LoadAllModules()
		{
			try
			{
				// The file is read anew, not from the cached section, so that modules added to it
				// since the start appear.
				ModulesSection section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("MelneTraModules") as ModulesSection;

				AppDomainSetup appDomToSetUp = new AppDomainSetup();
				appDomToSetUp.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

				// One failing module stops the loop, so modules listed after it stay unloaded
				// until Reload or Load.
				foreach (ModuleElement module in section.Modules)
				{
					//Create an appdomain for the module
					AppDomain newDomain = AppDomain.CreateDomain(module.Name);

					//Instantiate the loader inside the module's appdomain
					MelneTraLoader loader = (MelneTraLoader)newDomain.CreateInstanceFromAndUnwrap(appDomToSetUp.ApplicationBase + "MelneTraHost.exe", "MelneTra.MelneTraHost.MelneTraLoader");

					//Load the assembly from within the module's appdomain
					loader.LoadAssembly(module.Name, module.Host);

					//Add the module to the appdomain list
					modules.Add(new MelneTraModule(newDomain, loader, module.Name));
				}
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHost-Error:" + ex.Message);
			}
		}
	}

	/// <summary>
	/// Created inside the module's domain and used from the default domain through a proxy, so the
	/// module's assembly loads only in that domain.
	/// </summary>
	public class MelneTraLoader : MarshalByRefObject, IDisposable
	{
		public object host = null;

		/// <summary>
		/// Failures are logged and swallowed, leaving host null, so the caller still records the
		/// module as loaded.
		/// </summary>
		public void LoadAssembly(string modName, string hostName)
		{
			try
			{
				//Load the assembly in the module's appdomain
				Assembly assembly = AppDomain.CurrentDomain.Load(modName);

				//Create an instance of module in the module's appdomain
				host = assembly.CreateInstance(hostName);
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHostSvc:Failed to load module-" + modName + ". Error:" + ex.Message);
			}
		}

		/// <summary>
		/// A host that is not IDisposable, or whose Dispose throws, is logged, so the caller still
		/// unloads its domain and goes on with the other modules.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (host != null) ((IDisposable)host).Dispose();
			}
			catch (Exception ex)
			{
				EventLog.WriteEntry("MelneTra", "MelneTraHostSvc:Failed to dispose module. Error:" + ex.Message);
			}
		}

		/// <summary>
		/// Returning null gives the proxy an unlimited lease, so it is not collected while the host
		/// waits between calls.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
