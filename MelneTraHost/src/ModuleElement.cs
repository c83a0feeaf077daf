/*
 * Maps one module entry's name and host attributes; the service uses Name as assembly and domain
 * name, and Host as the type it creates.
 */
using System.Configuration;

namespace MelneTra.MelneTraHost
{
	public sealed class ModuleElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsKey = true, IsRequired = true)]
		public string Name
		{
			get { return (string)base["name"]; }
			set { base["name"] = value; }
		}
		[ConfigurationProperty("host", IsRequired = true)]
		public string Host
		{
			get { return (string)base["host"]; }
			set { base["host"] = value; }
		}
	}
}
