/*
 * Saves and loads elmeria.CourseSO assets with Easy Save 3 as twelve named properties.
 * WriteScriptableObject gives the bools, strings, ints and the float explicit serializers, while
 * the two enum-typed fields are resolved by type. ReadScriptableObject walks the saved names and
 * assigns each one onto the asset passed in. The constructor's static Instance feeds the array
 * serializer at the end.
 */
using UnityEngine;
using UnityEngine.Scripting;
using elmeria;
using System;

namespace ES3Types
{
	/// <summary>
	/// Preserve shields the class from Unity code stripping; the listed names are the twelve keys
	/// the two methods below use.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] {"hasBeforeMagic", "beforeMagicName", "isActive", "courseName", "courseKey", "gainType", "gainValue", "costTime", "orderType", "orderNum", "currentProcess", "getMagicKey"})]
	public class ES3UserType_CourseSO : ES3ScriptableObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_CourseSO() : base(typeof(elmeria.CourseSO))
		{ 
			Instance = this;
			priority = 1;
		}

		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (elmeria.CourseSO)obj;
			
			writer.WriteProperty("hasBeforeMagic", instance.hasBeforeMagic, ES3Type_bool.Instance);
			writer.WriteProperty("beforeMagicName", instance.beforeMagicName, ES3Type_string.Instance);
			writer.WriteProperty("isActive", instance.isActive, ES3Type_bool.Instance);
			writer.WriteProperty("courseName", instance.courseName, ES3Type_string.Instance);
			writer.WriteProperty("courseKey", instance.courseKey, ES3Type_string.Instance);
			writer.WriteProperty("gainType", instance.gainType);
			writer.WriteProperty("gainValue", instance.gainValue, ES3Type_int.Instance);
			writer.WriteProperty("costTime", instance.costTime, ES3Type_int.Instance);
			writer.WriteProperty("orderType", instance.orderType);
			writer.WriteProperty("orderNum", instance.orderNum, ES3Type_int.Instance);
			// currentProcess round-trips as a 32-bit float while gainValue, costTime and orderNum
			// use int serializers; a field type change must be mirrored in both methods, since the
			// reader asks for the stated type.
			writer.WriteProperty("currentProcess", instance.currentProcess, ES3Type_float.Instance);
			writer.WriteProperty("getMagicKey", instance.getMagicKey, ES3Type_string.Instance);
        }

        // The object is updated in place: if a save holds only isActive and currentProcess, just
        // those two fields change and the other ten keep their current values.
        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
        	var instance = (elmeria.CourseSO)obj;
        	foreach(string propertyName in reader.Properties)
        	{
        		switch(propertyName)
        		{
        			
					case "hasBeforeMagic":
						instance.hasBeforeMagic = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "beforeMagicName":
						instance.beforeMagicName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "isActive":
						instance.isActive = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "courseName":
						instance.courseName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "courseKey":
						instance.courseKey = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "gainType":
						instance.gainType = reader.Read<elmeria.ResourceType>();
						break;
					case "gainValue":
						instance.gainValue = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "costTime":
						instance.costTime = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "orderType":
						instance.orderType = reader.Read<LevelOneType>();
						break;
					case "orderNum":
						instance.orderNum = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "currentProcess":
						instance.currentProcess = reader.Read<System.Single>(ES3Type_float.Instance);
						break;
					case "getMagicKey":
						instance.getMagicKey = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					// Any unmatched key is skipped, so saves containing extra properties still
					// load.
					default:
						reader.Skip();
						break;
				}
			}
		}
	}



	public class ES3UserType_CourseSOArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Takes ES3UserType_CourseSO.Instance as its element serializer, which is only set once
		/// that serializer's constructor has run.
		/// </summary>
		public ES3UserType_CourseSOArray() : base(typeof(elmeria.CourseSO[]), ES3UserType_CourseSO.Instance)
		{
			Instance = this;
		}
	}
}
