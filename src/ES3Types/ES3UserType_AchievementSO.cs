/*
 * Saves and loads ZalviRix.AchievementSO assets through Easy Save 3 as thirteen keyed properties.
 * WriteScriptableObject emits name/value pairs, and ReadScriptableObject matches those same names
 * back onto an existing object. Each key string in one method must therefore match its twin in the
 * other. The constructor stores the serializer in the static Instance, which the array serializer
 * at the end reuses.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System;

namespace ES3Types
{
	/// <summary>
	/// Preserve keeps Unity's code stripping from removing this class; the name list holds the same
	/// thirteen keys used by both methods below.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] {"achievementName", "achievementKey", "achievementType", "achievementFeature", "achievementDegree", "description", "peopleKey", "propType", "unlockValue", "progressValue", "effectType", "effectValue", "_isActive"})]
	public class ES3UserType_AchievementSO : ES3ScriptableObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_AchievementSO() : base(typeof(ZalviRix.AchievementSO))
		{ 
			Instance = this;
			priority = 1;
		}

		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (ZalviRix.AchievementSO)obj;
			
			writer.WriteProperty("achievementName", instance.achievementName, ES3Type_string.Instance);
			writer.WriteProperty("achievementKey", instance.achievementKey, ES3Type_string.Instance);
			// Enum fields pass no ES3Type, so the writer resolves one from the value's runtime
			// type, while the strings, the doubles, the float and the bool name their serializer
			// explicitly.
			writer.WriteProperty("achievementType", instance.achievementType);
			writer.WriteProperty("achievementFeature", instance.achievementFeature);
			writer.WriteProperty("achievementDegree", instance.achievementDegree);
			writer.WriteProperty("description", instance.description, ES3Type_string.Instance);
			writer.WriteProperty("peopleKey", instance.peopleKey, ES3Type_string.Instance);
			writer.WriteProperty("propType", instance.propType);
			writer.WriteProperty("unlockValue", instance.unlockValue, ES3Type_double.Instance);
			writer.WriteProperty("progressValue", instance.progressValue, ES3Type_double.Instance);
			writer.WriteProperty("effectType", instance.effectType);
			writer.WriteProperty("effectValue", instance.effectValue, ES3Type_float.Instance);
			writer.WriteProperty("_isActive", instance._isActive, ES3Type_bool.Instance);
        }

        // Fills the object passed in rather than building a new one: a key missing from the save,
        // say effectValue, never reaches its case, so that field keeps the value the asset already
        // held.
        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
        	var instance = (ZalviRix.AchievementSO)obj;
        	foreach(string propertyName in reader.Properties)
        	{
        		switch(propertyName)
        		{
        			
					case "achievementName":
						instance.achievementName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "achievementKey":
						instance.achievementKey = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "achievementType":
						instance.achievementType = reader.Read<AchievementType>();
						break;
					case "achievementFeature":
						instance.achievementFeature = reader.Read<AchievemnetFeature>();
						break;
					case "achievementDegree":
						instance.achievementDegree = reader.Read<AchievementDegree>();
						break;
					case "description":
						instance.description = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "peopleKey":
						instance.peopleKey = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "propType":
						instance.propType = reader.Read<PropType>();
						break;
					case "unlockValue":
						instance.unlockValue = reader.Read<System.Double>(ES3Type_double.Instance);
						break;
					case "progressValue":
						instance.progressValue = reader.Read<System.Double>(ES3Type_double.Instance);
						break;
					case "effectType":
						instance.effectType = reader.Read<AchievementEffectType>();
						break;
					case "effectValue":
						instance.effectValue = reader.Read<System.Single>(ES3Type_float.Instance);
						break;
					case "_isActive":
						instance._isActive = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					// An unknown key, such as one renamed or removed since the data was written,
					// is skipped past so the remaining properties still load.
					default:
						reader.Skip();
						break;
				}
			}
		}
	}



	public class ES3UserType_AchievementSOArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Uses ES3UserType_AchievementSO.Instance as the element serializer, so it depends on that
		/// constructor having run first.
		/// </summary>
		public ES3UserType_AchievementSOArray() : base(typeof(ZalviRix.AchievementSO[]), ES3UserType_AchievementSO.Instance)
		{
			Instance = this;
		}
	}
}
