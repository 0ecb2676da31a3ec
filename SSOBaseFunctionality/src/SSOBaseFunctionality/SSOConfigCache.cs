/*
 * Keeps one process-wide cache of CachedItem entries keyed by application name, plus string and
 * file helpers. A registry value under LocalMachine acts as a shared version token. Each lookup
 * compares the token this process last saw with the one in the registry. A mismatch flushes the
 * local table. Flushing writes a fresh GUID, so every other process holding this cache sees a
 * mismatch on its next lookup and flushes too.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Services.Tools.SDC.Tracing.SSO;


namespace SSOBaseFunctionality
{
	#region Cache Items and properties

	[Serializable()]
	public class SSOConfigItemProperty
	{
		private String propertName;
		public String PropertyName
		{
			get {return propertName;}
			set {propertName=value;}
		}
		private object propertyValue;
		public object PropertyValue
		{
			get {return propertyValue;}
			set {propertyValue=value;}
		}
	}


	/// <summary>
	/// Caches the config info from the SSO Database
	/// </summary>
	[Serializable()]
	public class ConfigCache
	{
		private static Hashtable cacheItems;
		private static ConfigCache _configCache;

		private ConfigCache()
		{
			Microsoft.Services.Tools.SDC.Tracing.SSO.TraceManager.SmartTrace.TraceInfo("Initializing SSO Configuration Cache.");			
			cacheItems = new Hashtable();
		}





		/// <summary>
		/// Double-checked lock: the inner null test stops two threads that both passed the outer
		/// test from each building an instance. CacheGuid is seeded from the registry only when the
		/// instance is first built.
		/// </summary>
		public static ConfigCache Instance
		{
			get
			{
				if (_configCache==null) //first check avoids an expensive lock operation.
				{
					lock(syncRoot)
					{
						if (_configCache==null)
						{
							_configCache = new ConfigCache();
							CacheGuid = readGuid();
						}//if
					}//lock(syncRoot)
				}//if
				return _configCache;
			}//get
		}
		
		/// <summary>
		/// Returns null either when the key is absent, because the Hashtable indexer yields null,
		/// or when the registry token has changed since this process last saw it. In the second
		/// case the whole table is flushed first.
		/// </summary>
		public CachedItem GetCachedItem(String KeyName)
		{
			if(CacheGuid == readGuid())
			{
				return (CachedItem) cacheItems[KeyName];
			}//if
			else
			{
				ClearCache();
				return null;
			}//else
		}

		/// <summary>
		/// After removal the whole cache is flushed, which rotates the registry token, so copies
		/// held by other processes are also dropped on their next lookup.
		/// </summary>
		public void DeleteCachedItem(String KeyName)
		{
			lock(syncRoot)
				cacheItems.Remove(KeyName);
			ClearCache();
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate ApplicationName or a null one, so an existing entry
		/// must be deleted before it is re-added.
		/// </summary>
		public void AddItemToCache(CachedItem item)
		{
			lock(syncRoot)
				cacheItems.Add(item.ApplicationName, item);
		}

		public void ClearCache()
		{
			lock(syncRoot)
			{
				TraceManager.SmartTrace.TraceInfo("Flushing SSO Configuration Cache.");

				cacheItems.Clear();
				// A new token is written, then read back, so this process's CacheGuid matches the
				// registry and its own next lookup does not flush again.
				setGuid();
				CacheGuid = readGuid();
			}//lock(syncRoot)
		}
		#endregion

		#region Utilities
		/// <summary>
		/// One lock guards both creation of the instance and every change to the table.
		/// </summary>
		static object syncRoot = new Object();
		/// <summary>
		/// The token this process last read from the registry; it stays empty until Instance is
		/// first used.
		/// </summary>
		private static String CacheGuid = String.Empty;

		/// <summary>
		/// If the key cannot be opened, the resulting exception is traced and an empty string is
		/// returned. A missing value yields null.
		/// </summary>
		private static string readGuid()
		{
			try
			{
				string guidString; 
				Microsoft.Win32.RegistryKey ssoConfigInfo = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\SSOBaseFunctionality\Settings", false); 

				guidString = (String) ssoConfigInfo.GetValue("CacheGuid");
				ssoConfigInfo.Close();
				return guidString;
			}
			catch(Exception ex)
			{
				TraceManager.SmartTrace.TraceError(ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Failures are only traced; the old token then stays in place and other caches are not
		/// invalidated.
		/// </summary>
		private static void setGuid()
		{
			try
			{
				Microsoft.Win32.RegistryKey ssoConfigInfo = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\SSOBaseFunctionality\Settings", true); 

				ssoConfigInfo.SetValue("CacheGuid", System.Guid.NewGuid().ToString());
				ssoConfigInfo.Close();
			}
			catch(Exception ex)
			{
				TraceManager.SmartTrace.TraceError(ex);
			}
		}

		#endregion
	}
}

namespace SSOBaseFunctionality
{
	public class Helpers
	{

		public static string UTF8ByteArrayToString(byte[] characters)
		{
			 System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			 string constructedString = encoding.GetString(characters);
			 return (constructedString);
		}
		public static byte[] StringToUTF8ByteArray(string pXmlString)
		{
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			byte[] byteArray = encoding.GetBytes(pXmlString);
			return byteArray;
		}
		/// <summary>
		/// Any existing file is deleted and recreated. WriteLine adds a trailing newline. Errors
		/// are traced and rethrown.
		/// </summary>
		public static void SaveStringToFile(string filename,string stringdata)
		{
			TraceManager.SmartTrace.TraceIn(filename,stringdata);
			try
			{
				File.Delete(filename);
				StreamWriter sw=new StreamWriter(File.Create(@filename));					
				sw.WriteLine(stringdata);
				sw.Close();
			}
			catch(Exception ex)
			{
				TraceManager.SmartTrace.TraceError(ex);
				throw;
			}
		}
		public static string ReadStringFromFile(string FileName)
		{
			TraceManager.SmartTrace.TraceIn(FileName);
			try
			{
				StreamReader sr=new StreamReader(@FileName);
				string stringdata = sr.ReadToEnd();
				sr.Close();
				return stringdata;
			}
			catch(Exception ex)
			{
				TraceManager.SmartTrace.TraceError(ex);
				throw;
			}
		}
	}
}
