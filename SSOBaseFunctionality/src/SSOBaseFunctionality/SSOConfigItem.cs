/*
 * Stores the public properties of a derived class as one string in an Enterprise Single Sign-On
 * configuration application and reads them back. Save reflects over every public property and
 * serializes the name/value list as XML text or base64 BinaryFormatter output. SaveConfiguration
 * then writes that string to the ConfigData field and to the ConfigCache. Load takes the string
 * from that cache or from SSO, deserializes it and sets each property by name. CreateApplication
 * sets up the SSO application and its fields, and most failures are recorded in sso_ExceptionData,
 * which the ThrowError overloads and ThrowLastException rethrow.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Microsoft.EnterpriseSingleSignOn.Interop;

using Microsoft.Services.Tools.SDC.Tracing.SSO;


namespace SSOBaseFunctionality
{
    [Serializable]
    public abstract class SSOConfigItem
    {
        //Private fields that make up properties and other internal variables
        //used for SSO and column configuration.
        private const string identifier = "SSO Configuration";
        /// <summary>
        /// The account group, contact and description values are passed to SSO only by
        /// CreateApplication; like every public property, they are also written into the serialized
        /// payload.
        /// </summary>
        private string sso_userAccountName;
        private string sso_adminAccountName;
        private string sso_applicationSettingName;
        private string sso_contactInformation;
        private string sso_applicationDescription;
        private bool sso_UseXmlSerialization;
        /// <summary>
        /// Holds the last recorded failure. It is set on each path that returns false or null, is
        /// never cleared by a successful call, and stays null until the first failure.
        /// </summary>
        private SSOException sso_ExceptionData;
        /// <summary>
        /// Obtained from ConfigCache.Instance. Entries are keyed by the application setting name,
        /// read by LoadConfiguration, replaced by SaveConfiguration and removed by
        /// DeleteApplication.
        /// </summary>
        private ConfigCache sso_Cache = ConfigCache.Instance;

        //Constructors
        //*************************************************************************
        public SSOConfigItem(string ApplicationSettingName)
        {
            // Fills defaults for the account groups, contact and description, and selects XML
            // serialization; the name given here is the SSO application that all later calls
            // target.
            TraceManager.SmartTrace.TraceInfo("SSOConfigItem Called for application {0}.", ApplicationSettingName);
            sso_userAccountName = "BizTalk Application Users";
            sso_adminAccountName = "BizTalk Server Administrators";
            sso_applicationSettingName = ApplicationSettingName;
            sso_contactInformation = "BizTalk Server Administrators";
            sso_applicationDescription = "A configuration item of a BizTalk Application ";
            sso_UseXmlSerialization = true;
        }
        public SSOConfigItem()
        {
            // Leaves the application name empty, so Save and Load fail with
            // AplicationNameIsEmptyString until SSO_ApplicationSettingName is set or a Load
            // overload taking a name is used.
            TraceManager.SmartTrace.TraceInfo("SSOConfigItem Called With an empty constructor.");
            sso_userAccountName = "BizTalk Application Users";
            sso_adminAccountName = "BizTalk Server Administrators";
            sso_applicationSettingName = string.Empty;
            sso_contactInformation = "BizTalk Server Administrators";
            sso_applicationDescription = "A configuration item of a BizTalk Application ";
            sso_UseXmlSerialization = true;
        }
        //Properties
        //*************************************************************************
        public string SSO_UserAccountName
        {
            get
            {
                return sso_userAccountName;
            }
            set
            {
                sso_userAccountName = value;
            }
        }
        /// <summary>
        /// Chooses XML text or base64 BinaryFormatter output. DeserializeObject picks the format
        /// from this current value, not from the stored payload, so it must match the setting used
        /// at save time. Being public, it is itself stored and restored with the other properties.
        /// </summary>
        public bool SSO_UseXmlSerialization
        {
            get
            {
                return sso_UseXmlSerialization;
            }
            set
            {
                sso_UseXmlSerialization = value;
            }
        }
        public string SSO_AdminAccountName
        {
            get
            {
                return sso_adminAccountName;
            }
            set
            {
                sso_adminAccountName = value;
            }
        }
        /// <summary>
        /// Names both the SSO application and the cache entry. As a public property it is also
        /// serialized, so a successful Load reassigns it with the name that was current when the
        /// data was saved.
        /// </summary>
        public string SSO_ApplicationSettingName
        {
            get
            {
                return sso_applicationSettingName;
            }
            set
            {
                sso_applicationSettingName = value;
            }
        }
        public string SSO_ContactInformation
        {
            get
            {
                return sso_contactInformation;
            }
            set
            {
                sso_contactInformation = value;
            }
        }
        public string SSO_ApplicationDescription
        {
            get
            {
                return sso_applicationDescription;
            }
            set
            {
                sso_applicationDescription = value;
            }
        }

        //Local Functions
        //Used by public method and calls SSO functions
        //*************************************************************************

        private bool EnableApplication()
        {
            // Called by CreateApplication after both fields exist; on failure it records the
            // exception and returns false instead of throwing.
            TraceManager.SmartTrace.TraceInfo("Enabeling ApplicationName {0}.", SSO_ApplicationSettingName);
            try
            {
                Microsoft.EnterpriseSingleSignOn.Interop.ISSOAdmin ssoAdmin = new Microsoft.EnterpriseSingleSignOn.Interop.SSOAdmin();
                ssoAdmin.UpdateApplication(SSO_ApplicationSettingName, null, null, null, null, 2, 2);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                sso_ExceptionData = new SSOException(comException);
                return false;
            }
            catch (System.Exception exception)
            {
                sso_ExceptionData = new SSOException(exception);
                return false;
            }
        

        }
        /// <summary>
        /// Static helper that adds one field to the named application; failures go to the caller's
        /// exception slot through the ref parameter rather than to an instance field.
        /// </summary>
        private static bool createField(string applicationName, string PropertyName, ref SSOException ExceptionData)
        {
            TraceManager.SmartTrace.TraceIn(applicationName, PropertyName, ExceptionData);
            Microsoft.EnterpriseSingleSignOn.Interop.ISSOAdmin ssoAdmin = new Microsoft.EnterpriseSingleSignOn.Interop.SSOAdmin();
            int fieldType = 0;
            try
            {
                ssoAdmin.CreateFieldInfo(applicationName, PropertyName, fieldType);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                ExceptionData = new SSOException(comException);
                return false;
            }
            catch (System.Exception exception)
            {
                ExceptionData = new SSOException(exception);
                return false;
            }


        }
        /// <summary>
        /// Static helper that registers the application with the given description, contact and
        /// account groups; like createField, it reports failure through the ref parameter.
        /// </summary>
        private static bool createApplication(string applicationName, string applicationDescription, string contactInformation, string userAccountName, string adminAccountName, ref SSOException exceptionData)
        {
            TraceManager.SmartTrace.TraceInfo("Creating ApplicationName {0}.", applicationName);

            // The four constants combine by bitwise OR into one value: 1048576 + 524288 + 262144 +
            // 4 = 1835012.
            int maskFlags =
            1048576 |
            4 |
            262144 |
            524288;

            int groupMappingFlags = 2;

            Microsoft.EnterpriseSingleSignOn.Interop.ISSOAdmin ssoAdmin = new Microsoft.EnterpriseSingleSignOn.Interop.SSOAdmin();
            try
            {
                ssoAdmin.CreateApplication(applicationName, applicationDescription, contactInformation, userAccountName, adminAccountName, maskFlags, groupMappingFlags);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                exceptionData = new SSOException(comException);
                return false;
            }
            catch (System.Exception exception)
            {
                exceptionData = new SSOException(exception);
                return false;
            }
        
        }
        /// <summary>
        /// Returns the serialized property list. If reflection or serialization throws, it returns
        /// null with a SerializationException recorded, and Save treats that null as failure.
        /// </summary>
        private string SerializeObject()
        {
            TraceManager.SmartTrace.TraceInfo("Serializing Object for application {0}", SSO_ApplicationSettingName);

            List<SSOConfigItemProperty> data = new List<SSOConfigItemProperty>();
            try
            {
                // GetProperties returns the public properties of the runtime type, so inherited
                // SSO_ settings such as the account names are captured along with the derived
                // class's own settings.
                PropertyInfo[] properties = this.GetType().GetProperties();
                foreach (PropertyInfo pInfo in properties)
                {
                    object pValue = pInfo.GetValue(this, null);
                    SSOConfigItemProperty pData = new SSOConfigItemProperty();
                    pData.PropertyName = pInfo.Name;
                    pData.PropertyValue = pValue;
                    data.Add(pData);
                }

                // XML output is turned back from its UTF-8 bytes into a string; the binary branch
                // instead base64-encodes its bytes so they can be stored as text.
                if (SSO_UseXmlSerialization)
                {
                    MemoryStream memStream = new MemoryStream();

                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<SSOConfigItemProperty>));
                    System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(memStream, System.Text.Encoding.UTF8);

                    serializer.Serialize(writer, data);
                    return Helpers.UTF8ByteArrayToString(memStream.ToArray());
                }
                else
                {
                    MemoryStream memStream = new MemoryStream();

                    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(memStream, data);
                    memStream.Position = 0;
                    return Convert.ToBase64String(memStream.ToArray());
                }

            }
            catch (Exception ex)
            {
                sso_ExceptionData = new SSOException(ex);
                sso_ExceptionData.SSOErrorType = SSOErrorTypes.SerializationException;
                return null;
            }

        }

        /// <summary>
        /// Sets this object's properties from a payload made by SerializeObject. It returns false
        /// with the reason recorded when a property can't be set or when the stored entry count
        /// differs from the number matched.
        /// </summary>
        private bool DeserializeObject(string payload)
        {
            TraceManager.SmartTrace.TraceInfo("De-Serializing Object for application {0}", SSO_ApplicationSettingName);

            List<SSOConfigItemProperty> data;


            // An unreadable payload throws from Deserialize here, outside any try block, so that
            // exception propagates out of Load instead of being recorded.
            if (SSO_UseXmlSerialization)
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<SSOConfigItemProperty>));
                MemoryStream memStream = new MemoryStream(Helpers.StringToUTF8ByteArray(payload));
                data = (List<SSOConfigItemProperty>)serializer.Deserialize(memStream);
            }
            else
            {
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The binder is built from the types of this class's public properties and governs
                // which types BinaryFormatter resolves while reading the payload.
                formatter.Binder = new SSOPropertyBinder(Array.ConvertAll(this.GetType().GetProperties(), p => p.PropertyType));
                MemoryStream memStream = new MemoryStream(Convert.FromBase64String(payload));
                memStream.Position = 0;
                data = (List<SSOConfigItemProperty>)formatter.Deserialize(memStream);
            }


            int objectProperties = data.Count;
            int settingsmatched = 0;
            bool error = false;
            PropertyInfo[] properties = this.GetType().GetProperties();
            // For each class property, the stored list is searched by name and the first matching
            // entry is assigned; class properties with no stored entry keep their current values.
            foreach (PropertyInfo pInfo in properties)
            {
                try
                {
                    TraceManager.SmartTrace.TraceInfo("Setting property :{0}.", pInfo.Name);
                    foreach (SSOConfigItemProperty pData in data)
                    {
                        if (pData.PropertyName == pInfo.Name)
                        {
                            pInfo.SetValue(this, pData.PropertyValue, null);
                            settingsmatched++;
                            break;              //This breaks the inner loop
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failed SetValue, such as a stored value of the wrong type, is recorded,
                    // and the remaining properties are still processed; only the last such error
                    // is kept.
                    sso_ExceptionData = new SSOException(ex.Message, ex.InnerException);
                    sso_ExceptionData.SSOErrorType = SSOErrorTypes.DeSerializationException;
                    TraceManager.SmartTrace.TraceError(sso_ExceptionData);
                    error= true;
                }
            }

            if(error ==false)
            {
                //Check for number of matched settings.
                if (settingsmatched != objectProperties)
                {
                    // Example: a class with 8 properties reading 9 stored entries matches 8, so 8
                    // != 9 fails here even though those 8 were already set. A class with 9
                    // properties reading 8 entries matches 8 of 8 and succeeds, leaving the extra
                    // property unchanged. Duplicate stored names also fail, since each class
                    // property takes only one entry.
                    sso_ExceptionData = new SSOException(string.Format("The number of properties in the class ({0}) don't match the number of properties stored ({1}) in the SSO application ({2}).", this.GetType().ToString(), objectProperties, SSO_ApplicationSettingName));
                    sso_ExceptionData.SSOErrorType = SSOErrorTypes.ItemMismatchException;
                    TraceManager.SmartTrace.TraceError(sso_ExceptionData);
                    return false;

                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }




        /// <summary>
        /// Same as CreateApplication(), but when ThrowError is true it throws the recorded
        /// SSOException on failure.
        /// </summary>
        public void CreateApplication(bool ThrowError)
        {
            bool status = CreateApplication();
            if (status == false && ThrowError == true)
            {

                throw sso_ExceptionData;
            }
        }
        /// <summary>
        /// Runs the steps in order, each only if the previous one succeeded: create the
        /// application, add the Credentials and ConfigData fields, enable it, then store an empty
        /// &lt;Root&gt;&lt;/Root&gt; payload. A failure leaves earlier steps in place and returns
        /// false with the reason in sso_ExceptionData.
        /// </summary>
        public bool CreateApplication()
        {
            TraceManager.SmartTrace.TraceInfo("Creating application {0}.", SSO_ApplicationSettingName);

            if (createApplication(SSO_ApplicationSettingName, SSO_ApplicationDescription, SSO_ContactInformation, SSO_UserAccountName, SSO_AdminAccountName, ref sso_ExceptionData) == true)
            {
                if (createField(SSO_ApplicationSettingName, "Credentials", ref sso_ExceptionData) == true)
                {
                    if (createField(SSO_ApplicationSettingName, "ConfigData", ref sso_ExceptionData) == true)
                    {
                        if (EnableApplication() == true)
                        {
                            // The return value of this first save is not checked, so the method
                            // returns true once enabling has succeeded.
                            SaveConfiguration("<Root></Root>");
                            return true;
                        }
                    }
                }
            }
            return false;
        }
 
        
        
        /// <summary>
        /// Deletes the stored configuration and cache entry first, then the application itself; if
        /// the first step throws, the application is left in place and false is returned.
        /// </summary>
        public bool DeleteApplication()
        {
            TraceManager.SmartTrace.TraceInfo("Was called for applicationname {0}.", SSO_ApplicationSettingName);
            try
            {
                Microsoft.EnterpriseSingleSignOn.Interop.ISSOConfigStore ssoConfigStore = new Microsoft.EnterpriseSingleSignOn.Interop.SSOConfigStore();
                // identifier is the fixed configuration name under which this class stores and
                // reads all of its data.
                ssoConfigStore.DeleteConfigInfo(SSO_ApplicationSettingName, identifier);                
                // The cache entry is dropped only after the store delete succeeds, so a failed
                // delete keeps the cached payload.
                sso_Cache.DeleteCachedItem(sso_applicationSettingName);
                TraceManager.SmartTrace.TraceInfo("Step 1. Deleting configuration item completed.");
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                sso_ExceptionData = new SSOException(comException);
                return false;
            }
            catch (System.Exception exception)
            {
                sso_ExceptionData = new SSOException(exception);
                return false;
            }
            try
            {
                Microsoft.EnterpriseSingleSignOn.Interop.ISSOAdmin ssoAdmin = new Microsoft.EnterpriseSingleSignOn.Interop.SSOAdmin();
                ssoAdmin.DeleteApplication(SSO_ApplicationSettingName);
                TraceManager.SmartTrace.TraceInfo("Step 2. Deleting Application completed.");
                return true;
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                sso_ExceptionData = new SSOException(comException);
                return false;
            }
            catch (System.Exception exception)
            {
                sso_ExceptionData = new SSOException(exception);
                return false;
            }

        }
        /// <summary>
        /// Returns the raw stored string from the cache when present; otherwise it reads the string
        /// from SSO and caches it. If the SSO read fails, it returns null with the exception
        /// recorded.
        /// </summary>
        public string LoadConfiguration()
        {
            CachedItem cachedItem = sso_Cache.GetCachedItem(sso_applicationSettingName);
            // A cache hit never contacts SSO, so changes written elsewhere are not seen while this
            // entry remains in the cache.
            if (cachedItem == null)
            {
                TraceManager.SmartTrace.TraceInfo("Loading ApplicationName {0} configuration from SSO.", SSO_ApplicationSettingName);
                int sso_Token = 0;
                SSOPropertyBag ssoPropertyBag = new SSOPropertyBag();

                // Get information from SSO
                Microsoft.EnterpriseSingleSignOn.Interop.ISSOConfigStore ssoConfigStore = new Microsoft.EnterpriseSingleSignOn.Interop.SSOConfigStore();
                try
                {
                    ssoConfigStore.GetConfigInfo(SSO_ApplicationSettingName, identifier, sso_Token, ssoPropertyBag);
                    object val;
                    // ConfigData is the field created by CreateApplication. The cast to string
                    // expects text, and a failed read or cast ends in the catch blocks below.
                    ssoPropertyBag.Read("ConfigData", out val, 0);
                    CachedItem newItem = new CachedItem();
                    newItem.ApplicationName = SSO_ApplicationSettingName;
                    newItem.PropertyData = (string)val;
                    sso_Cache.AddItemToCache(newItem);
                    TraceManager.SmartTrace.TraceInfo("Storing ApplicationName {0} configuration to CACHE.", SSO_ApplicationSettingName);
                    return (string)val;
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    sso_ExceptionData = new SSOException(comException);
                    return null;
                }
                catch (System.Exception exception)
                {
                    sso_ExceptionData = new SSOException(exception);
                    return null;
                }
            }
            else
            {
                TraceManager.SmartTrace.TraceInfo("Loading ApplicationName {0} configuration from CACHE.", SSO_ApplicationSettingName);
                return cachedItem.PropertyData;
            }
        }

        /// <summary>
        /// Writes the payload unchanged to the ConfigData field. The cache entry is dropped first
        /// and re-added only after SetConfigInfo succeeds, so a failed write leaves no cached value
        /// and the next load goes back to SSO.
        /// </summary>
        public bool SaveConfiguration(string Payload)
        {
            TraceManager.SmartTrace.TraceInfo("Saving configuration for application {0}", SSO_ApplicationSettingName);

            // Check if this ApplicationSetting is already in Cache and remove it. This is a precaution if someone browses LoadConfiguration and wont reread possibly
            // stale data from the SSO server.
            CachedItem cachedItem = sso_Cache.GetCachedItem(sso_applicationSettingName);
            if (cachedItem != null)
            {
                TraceManager.SmartTrace.TraceInfo("Deleting ConfigInformation for application {0} from cahche.", SSO_ApplicationSettingName);
                sso_Cache.DeleteCachedItem(sso_applicationSettingName);
            }
            SSOPropertyBag ssoPropertyBag = new SSOPropertyBag();

            //Put data in properties bag
            object val = Payload;
            ssoPropertyBag.Write("ConfigData", ref val);

            // Send info to SSO
            Microsoft.EnterpriseSingleSignOn.Interop.ISSOConfigStore ssoConfigStore = new Microsoft.EnterpriseSingleSignOn.Interop.SSOConfigStore();
            try
            {
                ssoConfigStore.SetConfigInfo(SSO_ApplicationSettingName, identifier, ssoPropertyBag);
                
                // Add this new element to the cache
                CachedItem newItem = new CachedItem();
                newItem.ApplicationName = sso_applicationSettingName;
                newItem.PropertyData = Payload;
                sso_Cache.AddItemToCache(newItem);

                return true;
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                sso_ExceptionData = new SSOException(comException);
                return false;
            }
            catch (System.Exception exception)
            {
                sso_ExceptionData = new SSOException(exception);
                return false;
            }

        }



        /// <summary>
        /// Saves configuration to SSO
        /// </summary>
        /// <param name="ThrowError">Raise exception if Save fails</param>
        public void Save(bool ThrowError)
        {
            bool isSaved = Save();
            // Every false path of Save sets sso_ExceptionData, so the thrown object describes this
            // failure.
            if (isSaved == false && ThrowError)
            {
                throw sso_ExceptionData;
            }
        }
        /// <summary>
        /// Saves configuration to SSO
        /// </summary>
        public bool Save()
        {
            // The name checks come first, so neither serialization nor SSO is touched without a
            // target application; null and empty get distinct error types.
            if (SSO_ApplicationSettingName == null)
            {
                sso_ExceptionData = new SSOException("Application name canot be null");
                sso_ExceptionData.SSOErrorType = SSOErrorTypes.ApplicationNameCannotBeNull;
                return false;
            }
            if (SSO_ApplicationSettingName == string.Empty)
            {
                sso_ExceptionData = new SSOException("Application name canot be an empty string.");
                sso_ExceptionData.SSOErrorType = SSOErrorTypes.AplicationNameIsEmptyString;
                return false;
            }

            // A null result means SerializeObject has already recorded the failure.
            string SerializedObject = SerializeObject();
            if (SerializedObject != null)
            {
                return SaveConfiguration(SerializedObject);
            }
            return false;
        }
        /// <summary>
        /// Loads configuration from a given Application name.
        /// </summary>
        /// <param name="ApplicationName">Application Name used in SSO.</param>
        /// <param name="ThrowError">Raise exception if Load fails</param>
        public void Load(string ApplicationName, bool ThrowError)
        {
            // In both overloads that take a name, the name is changed before loading and stays
            // changed even if the load fails.
            sso_applicationSettingName = ApplicationName;
            Load(ThrowError);
        }
        /// <summary>
        /// Loads configuration from a given Application name and returns True if settings were loaded
        /// successfully, false if otherwise should be expected.
        /// Call ThrowLastException() to obtain error details.
        /// </summary>
        /// <param name="ApplicationName">Application Name used in SSO.</param>
        public bool Load(string ApplicationName)
        {
            sso_applicationSettingName = ApplicationName;
            return Load();
        }
        /// <summary>
        /// Loads configuration from a previously set SSOConfigItem.SSO_ApplicationSettingName and returns True if settings were loaded
        /// successfully, false if otherwise should be expected.
        /// Call ThrowLastException() to obtain error details.
        /// </summary>
        public bool Load()
        {
            if (SSO_ApplicationSettingName == null)
            {
                sso_ExceptionData = new SSOException("Application name canot be null");
                sso_ExceptionData.SSOErrorType = SSOErrorTypes.ApplicationNameCannotBeNull;
                return false;
            }
            if (SSO_ApplicationSettingName == string.Empty)
            {
                sso_ExceptionData = new SSOException("Application name canot be an empty string.");
                sso_ExceptionData.SSOErrorType = SSOErrorTypes.AplicationNameIsEmptyString;
                return false;
            }

            // The payload comes from the cache when present, so a Load after a Save in the same
            // process returns the string that Save just cached.
            string ConfigurationPayload = LoadConfiguration();
            if (ConfigurationPayload != null)
            {
                return DeserializeObject(ConfigurationPayload);
            }
            return false;
        }
        /// <summary>
        /// Loads configuration from a previously set SSOConfigItem.SSO_ApplicationSettingName.
        /// </summary>
        /// <param name="ThrowError">Raise exception if Load fails</param>
        public void Load(bool ThrowError)
        {
            bool status = Load();
            // Every false path of Load sets sso_ExceptionData, so the exception thrown below
            // describes this failure.
            if (status == false)
            {
                if (ThrowError == true)
                {
                    throw sso_ExceptionData;
                }
            }

        }

        /// <summary>
        /// Method raises the last exception from an underlying method call. Use it to pause execution and get information on why a previous method call failed.
        /// </summary>
        public SSOException ThrowLastException()
        {
            // Always throws the stored exception, so the declared return type is never used. Call
            // it only after a method has reported failure, since the field is otherwise null or
            // left over from an earlier failure.
            throw sso_ExceptionData;
        }
        /// <summary>
        /// Method that returns an enumerator type of the last known execution problem.
        /// </summary>
        /// <returns>Error type value</returns>
        public SSOErrorTypes LastKnownException()
        {
            // Reads the type from the most recent failure; because successful calls don't clear
            // it, the value can refer to an earlier call.
            return sso_ExceptionData.SSOErrorType;
        }
    }
}
