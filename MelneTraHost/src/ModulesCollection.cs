/*
 * Parses the entries of the MelneTraModules section into ModuleElement objects, keyed by their
 * name.
 */
using System.Configuration;

namespace MelneTra.MelneTraHost
{
	public sealed class ModulesCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ModuleElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((ModuleElement)element).Name;
		}

		public override ConfigurationElementCollectionType CollectionType
		{
			get
			{
				// BasicMap lists entries directly as module elements, with no add, remove or clear
				// directives.
				return ConfigurationElementCollectionType.BasicMap;
			}
		}

		protected override string ElementName
		{
			get
			{
				return "module";
			}
		}
	}
}
