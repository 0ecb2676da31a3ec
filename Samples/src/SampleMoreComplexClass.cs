using System;
using System.Collections.Generic;
using SSOBaseFunctionality;
using System.Collections;

namespace Samples
{
    //remember this has to be serializable for the SSO framework to work
    [Serializable]
    public partial class SampleMoreComplexClass : SSOConfigItem
    {
        private List<string> stringList;
        private Hashtable ht;

        public SampleMoreComplexClass(string ApplicationName)
        {
            stringList = new List<string>();
            ht = new Hashtable();

            //add some default values here if thats needed
            this.SSO_ApplicationSettingName = ApplicationName;
            // XML serialization is off because the Hashtable field cannot be written by the XML
            // serializer, so this object is saved in binary form.
            this.SSO_UseXmlSerialization = false;


        }
        /// <summary>
        /// The parameterless constructor leaves the application setting name unset and still
        /// creates empty collections, so the getters never return null.
        /// </summary>
        public SampleMoreComplexClass()
        {
            stringList = new List<string>();
            ht = new Hashtable();

            //add some default values here if thats needed
            this.SSO_UseXmlSerialization = false;
        }


        public List<string> StringList
        {
            get { return stringList; }
            // Assigning null here makes the property return null afterwards.
            set { stringList = value; }
        }

        public Hashtable hashList
        {
            get { return ht; }
            set { ht = value; }
        }

    }
}
