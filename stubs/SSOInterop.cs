// Stand-in for Microsoft.EnterpriseSingleSignOn.Interop, the interop assembly of the Enterprise
// Single Sign-On service, which cannot be had here. It keeps the members that the project calls
// and stores each application as one XML file in the folder named by SSO_STORE (default: a folder
// under the user's local application data), so separate processes see the same applications.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.EnterpriseSingleSignOn.Interop
{
    public interface IPropertyBag
    {
        void Read(string propName, out object ptrVar, int errorLog);
        void Write(string propName, ref object ptrVar);
    }

    public interface ISSOAdmin
    {
        void CreateApplication(string applicationName, string description, string contactInfo, string userGroupName, string adminGroupName, int flags, int groupMappingFlags);
        void CreateFieldInfo(string applicationName, string label, int flags);
        void UpdateApplication(string applicationName, string description, string contactInfo, string userGroupName, string adminGroupName, int flags, int flagsMask);
        void DeleteApplication(string applicationName);
    }

    public interface ISSOConfigStore
    {
        void SetConfigInfo(string applicationName, string identifier, IPropertyBag propertyBag);
        void GetConfigInfo(string applicationName, string identifier, int flags, IPropertyBag propertyBag);
        void DeleteConfigInfo(string applicationName, string identifier);
    }

    /// <summary>
    /// The folder of application files, as the SSO_STORE variable names it when a stand-in object is made.
    /// </summary>
    internal class ApplicationStore
    {
        internal const int ApplicationExists = unchecked((int)0xC0002A00);
        internal const int ApplicationMissing = unchecked((int)0xC0002A04);

        private readonly string folder;

        internal ApplicationStore()
        {
            folder = Environment.GetEnvironmentVariable("SSO_STORE");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EnterpriseSingleSignOn");
            }
            Directory.CreateDirectory(folder);
        }

        private string FileOf(string applicationName)
        {
            return Path.Combine(folder, Uri.EscapeDataString(applicationName) + ".xml");
        }

        internal bool Exists(string applicationName)
        {
            return File.Exists(FileOf(applicationName));
        }

        internal XElement Read(string applicationName)
        {
            if (!Exists(applicationName))
            {
                throw new COMException(string.Format("The application {0} does not exist.", applicationName), ApplicationMissing);
            }
            return XElement.Load(FileOf(applicationName));
        }

        internal void Write(XElement application)
        {
            application.Save(FileOf((string)application.Attribute("name")));
        }

        internal void Delete(string applicationName)
        {
            Read(applicationName);
            File.Delete(FileOf(applicationName));
        }
    }

    public class SSOAdmin : ISSOAdmin
    {
        private readonly ApplicationStore store = new ApplicationStore();

        /// <summary>
        /// Only the name is kept. The description, contacts, groups and flags are ignored, unlike
        /// the Enterprise Single Sign-On service, which records them with the application.
        /// </summary>
        public void CreateApplication(string applicationName, string description, string contactInfo, string userGroupName, string adminGroupName, int flags, int groupMappingFlags)
        {
            if (store.Exists(applicationName))
            {
                throw new COMException(string.Format("The application {0} already exists.", applicationName), ApplicationStore.ApplicationExists);
            }
            store.Write(new XElement("application", new XAttribute("name", applicationName)));
        }

        public void CreateFieldInfo(string applicationName, string label, int flags)
        {
            XElement application = store.Read(applicationName);
            application.Add(new XElement("field", new XAttribute("name", label)));
            store.Write(application);
        }

        public void UpdateApplication(string applicationName, string description, string contactInfo, string userGroupName, string adminGroupName, int flags, int flagsMask)
        {
            // Nothing reads the application's settings back, so an update only needs the application.
            store.Read(applicationName);
        }

        public void DeleteApplication(string applicationName)
        {
            store.Delete(applicationName);
        }
    }

    public class SSOConfigStore : ISSOConfigStore
    {
        private readonly ApplicationStore store = new ApplicationStore();

        /// <summary>
        /// The identifier is ignored, so every identifier shares one set of field values. The
        /// Enterprise Single Sign-On service keeps config info per identifier.
        /// </summary>
        public void SetConfigInfo(string applicationName, string identifier, IPropertyBag propertyBag)
        {
            XElement application = store.Read(applicationName);
            foreach (XElement field in application.Elements("field"))
            {
                object value;
                propertyBag.Read((string)field.Attribute("name"), out value, 0);
                field.Value = value == null ? string.Empty : value.ToString();
                field.SetAttributeValue("stored", value != null);
            }
            store.Write(application);
        }

        public void GetConfigInfo(string applicationName, string identifier, int flags, IPropertyBag propertyBag)
        {
            XElement application = store.Read(applicationName);
            foreach (XElement field in application.Elements("field").Where(f => (bool?)f.Attribute("stored") == true))
            {
                object value = field.Value;
                propertyBag.Write((string)field.Attribute("name"), ref value);
            }
        }

        public void DeleteConfigInfo(string applicationName, string identifier)
        {
            XElement application = store.Read(applicationName);
            foreach (XElement field in application.Elements("field"))
            {
                field.Value = string.Empty;
                field.SetAttributeValue("stored", null);
            }
            store.Write(application);
        }
    }
}
