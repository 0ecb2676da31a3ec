/*
 * Holds the settings for one connection: a data source, a database, an application name and a
 * trusted-connection flag, each a plain get/set property over its own field, with the setting name
 * kept by the base class.
 */
namespace Samples
{
    /// <summary>
    /// Connection settings stored under SSO_ApplicationSettingName in the single sign-on
    /// configuration store, in the default XML format.
    /// </summary>
    public class SampleConnectionData : SSOBaseFunctionality.SSOConfigItem
    {
        /// <summary>
        /// Stays false until set, since neither constructor assigns it.
        /// </summary>
        private bool trustedConnection;
        private string dataSource;
        private string database;
        private string applicationName;

        public SampleConnectionData(string ApplicationName)
        {
            // The argument only names the stored setting; it does not fill the ApplicationName
            // property below.
            this.SSO_ApplicationSettingName = ApplicationName;
        }

        public SampleConnectionData()
        {
        }

        public bool TrustedConnection
        {
            get { return this.trustedConnection; }
            set { this.trustedConnection = value; }
        }

        public string DataSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; }
        }

        public string Database
        {
            get { return this.database; }
            set { this.database = value; }
        }

        public string ApplicationName
        {
            get { return this.applicationName; }
            set { this.applicationName = value; }
        }
    }
}
