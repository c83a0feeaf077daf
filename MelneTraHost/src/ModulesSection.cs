/*
 * Config section whose unnamed default collection holds the module entries, which the service
 * reads as MelneTraModules.
 */
using System.Configuration;

namespace MelneTra.MelneTraHost
{
	public sealed class ModulesSection : ConfigurationSection
	{
		public ModulesSection()
		{
		}
		[ConfigurationProperty("", IsDefaultCollection = true)]
		public ModulesCollection Modules
		{
			get { return (ModulesCollection)base[""]; }
		}
	}
}
