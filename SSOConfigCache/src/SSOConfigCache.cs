/*
 * Holds one shared table of CachedItem objects keyed by application name, behind a lazily created
 * ConfigCache reached through Instance. Callers add, look up and remove items through that
 * instance, and the table is static.
 */
using System;
using System.Diagnostics;
using System.Collections;

namespace SSOConfigCache
{
	
	[Serializable]
	public class ConfigCache
	{
		
		private static Hashtable cacheItems;
		private static ConfigCache _configCache;

		ConfigCache()
		{
			Trace.WriteLine("Initializing SSO Configuration Cache.");

			cacheItems = new Hashtable();
		}

		private static object syncRoot = new Object();

		public static ConfigCache Instance
		{
			get
			{
				// The second null check inside the lock stops a thread that waited on syncRoot
				// from building another instance.
				if(_configCache == null)
					lock(syncRoot)
						if(_configCache == null)
							_configCache = new ConfigCache();
				
				return _configCache;
			}
		}

		public CachedItem     GetCachedItem	 (string KeyName)
		{
			// Returns null when no item has that key.
			return (CachedItem) cacheItems[KeyName];
		}

		public void           DeleteCachedItem(string KeyName) 
		{
			lock(syncRoot)
				cacheItems.Remove(KeyName);
		}

		public void AddItemToCache(CachedItem item) 
		{
			
			lock(syncRoot)
				cacheItems.Add(item.ApplicationName, item);
		
		}
	}

	[Serializable]
	public class CachedItem
	{
		private string applicationName;
		private string propertyData;

		public string ApplicationName
		{
			get
			{
				return applicationName;
			}

			set
			{
				applicationName = value;
			}
		}

		public string PropertyData
		{
			get
			{
				return propertyData;
			}

			set
			{
				propertyData = value;
			}
		}
	}//end class CachedItem
}//end namespace SSOConfigCache
