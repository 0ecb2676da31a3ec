using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SSOBaseFunctionality
{
	/// <summary>
	/// Lets the BinaryFormatter build only what a binary settings payload holds: the property
	/// list, plain values, Lists and Hashtables of them, and the property types passed in. Any
	/// other type stops the deserialization with a SerializationException.
	/// </summary>
	public class SSOPropertyBinder : SerializationBinder
	{
		private Type[] propertyTypes;

		public SSOPropertyBinder(params Type[] PropertyTypes)
		{
			propertyTypes = PropertyTypes;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, true);
			if (!IsAllowed(type))
				throw new SerializationException(String.Format("The type {0} is not allowed in SSO configuration data.", type));
			return type;
		}

		private bool IsAllowed(Type type)
		{
			if (type.IsArray)
				return IsAllowed(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsAllowed(type.GetGenericArguments()[0]);
			return type.IsPrimitive || type == typeof(String) || type == typeof(Hashtable) || type == typeof(SSOConfigItemProperty) || Array.IndexOf(propertyTypes, type) >= 0;
		}
	}
}
