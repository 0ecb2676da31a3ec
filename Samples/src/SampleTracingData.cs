/*
 * Holds a log file name and a trace level as a config item derived from SSOConfigItem, optionally
 * naming its application setting when constructed.
 */
namespace Samples
{
    public class SampleTracingData : SSOBaseFunctionality.SSOConfigItem
    {
        private string logFileName;
        private int traceLevel;

		/// <summary>
		/// Stores the given name in the inherited SSO_ApplicationSettingName.
		/// </summary>
		public SampleTracingData(string ApplicationName)
        {
            this.SSO_ApplicationSettingName = ApplicationName;
        }

        /// <summary>
        /// Leaves SSO_ApplicationSettingName as the base class sets it.
        /// </summary>
        public SampleTracingData()
        {
            
        }

        public string LogFileName
        {
            get { return this.logFileName; }
            set { this.logFileName = value; }
        }

        /// <summary>
        /// Any int is accepted, unchecked.
        /// </summary>
        public int TraceLevel
        {
            get { return this.traceLevel; }
            set { this.traceLevel = value; }
        }
    }
}
