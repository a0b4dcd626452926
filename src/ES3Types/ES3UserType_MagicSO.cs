/*
 * Saves and loads elmeria.MagicSO assets with Easy Save 3 as four keyed properties: three strings
 * and a bool, each with an explicit serializer. Reading matches the saved names onto the existing
 * asset and skips any it does not recognise.
 */
using UnityEngine;
using UnityEngine.Scripting;
using elmeria;
using System;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] {"magicName", "magicKey", "_isAcitve", "desc"})]
	public class ES3UserType_MagicSO : ES3ScriptableObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_MagicSO() : base(typeof(elmeria.MagicSO))
		{ 
			Instance = this;
			priority = 1;
		}

		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (elmeria.MagicSO)obj;
			
			writer.WriteProperty("magicName", instance.magicName, ES3Type_string.Instance);
			writer.WriteProperty("magicKey", instance.magicKey, ES3Type_string.Instance);
			// The key "_isAcitve" must stay identical in the attribute list, here and in the read
			// switch, or saved values for that flag stop loading.
			writer.WriteProperty("_isAcitve", instance._isAcitve, ES3Type_bool.Instance);
			writer.WriteProperty("desc", instance.desc, ES3Type_string.Instance);
        }

        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
        	var instance = (elmeria.MagicSO)obj;
        	foreach(string propertyName in reader.Properties)
        	{
        		switch(propertyName)
        		{
        			
					case "magicName":
						instance.magicName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "magicKey":
						instance.magicKey = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "_isAcitve":
						instance._isAcitve = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "desc":
						instance.desc = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}



	public class ES3UserType_MagicSOArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Passes ES3UserType_MagicSO.Instance as the element serializer, so that constructor must
		/// run before this one.
		/// </summary>
		public ES3UserType_MagicSOArray() : base(typeof(elmeria.MagicSO[]), ES3UserType_MagicSO.Instance)
		{
			Instance = this;
		}
	}
}
