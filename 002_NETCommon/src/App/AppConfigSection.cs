/*
 * Configuration section whose one required attribute, ConfigFolder, is read and written through
 * the section's property bag.
 */
using System.Configuration;

namespace NETCommon.App
{
	public class AppConfigSection : ConfigurationSection
	{
		[ConfigurationProperty("ConfigFolder", IsRequired=true)]
		public string ConfigFolder {
			get { return (string)base["ConfigFolder"];}
			set { base["ConfigFolder"] = value; }
		}

	}
}
