using System;
using System.Collections;
using Microsoft.EnterpriseSingleSignOn.Interop;
using Microsoft.Win32;
using System.Xml.Serialization;
using Microsoft.Services.Tools.SDC.Tracing.SSO;

namespace SSOBaseFunctionality
{
	[Serializable()]
	public class SSOPropertyBag : IPropertyBag
	{
		private Hashtable properties;
		public SSOPropertyBag()
		{
			properties = new Hashtable();			
		}

		public void Read(string name, out object data, int i)
		{
			//Make sure the object is null if we can't find it
			data = null;
			// Get the array with propertyname and propertyvalue	
			// propertyname array is the key of the Hashtable
			object[] propertyArray = (object []) properties[name];
			if (propertyArray != null)
			{
				// Entries are stored as {name, value}, so index 1 holds the value.
				data = propertyArray[1];
			}
		}
		/// <summary>
		/// Null removes the name; otherwise Add throws if the name exists, so replacing a value
		/// needs a null write first.
		/// </summary>
		public void Write(string name, ref object data) 
		{
			object[] tmpArray;
			tmpArray = new object[]{name, data};
			if (null == data)
			{
				properties.Remove(name);
			}
			else
			{
				properties.Add(name, tmpArray);
			}
		}			
	}
}
