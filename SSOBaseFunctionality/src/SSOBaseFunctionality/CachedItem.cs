/*
 * A serializable record pairing an application name with its property data as a string; the config
 * cache keys entries by ApplicationName.
 */
using System;

namespace SSOBaseFunctionality
{
	[Serializable()]
	public class CachedItem
	{
		public CachedItem()
		{
		}
		private String applicationName;

		public String ApplicationName
		{
			get { return applicationName; }
			set { applicationName = value; }
		}
		private String propertyData;

		public String PropertyData
		{
			get { return propertyData; }
			set { propertyData = value; }
		}

	}
}
