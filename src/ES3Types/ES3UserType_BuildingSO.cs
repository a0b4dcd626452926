/*
 * Saves and loads ZalviRix.BuildingSO assets with Easy Save 3, writing fifteen keyed properties
 * and reading them back by name onto an existing object. Alongside scalars and enums it carries
 * two lists and a dictionary, which ES3 serializes from their runtime types. The static Instance
 * set by the constructor is what the array serializer at the bottom passes as its element type.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Scripting;
using System;

namespace ES3Types
{
	/// <summary>
	/// The name list matches the fifteen keys written and read below; a key string changed on one
	/// side only makes that field fall into the skip branch on load and keep its old value.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] {"buildingKey", "buildingName", "buildingType", "buildingLevel", "levelLimit", "baseCost", "ratio", "buildingState", "unlockNextBuildLevel", "unlockNameType", "renderOrder", "baseGainPerSecond", "works", "goods", "tapPriorityDic"})]
	public class ES3UserType_BuildingSO : ES3ScriptableObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_BuildingSO() : base(typeof(ZalviRix.BuildingSO))
		{ 
			Instance = this;
			priority = 1;
		}

		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (ZalviRix.BuildingSO)obj;
			
			// buildingKey is written without an explicit serializer, and on reading it is typed as
			// BuildingNameType, the same type read for unlockNameType.
			writer.WriteProperty("buildingKey", instance.buildingKey);
			writer.WriteProperty("buildingName", instance.buildingName, ES3Type_string.Instance);
			writer.WriteProperty("buildingType", instance.buildingType);
			writer.WriteProperty("buildingLevel", instance.buildingLevel, ES3Type_int.Instance);
			writer.WriteProperty("levelLimit", instance.levelLimit, ES3Type_int.Instance);
			writer.WriteProperty("baseCost", instance.baseCost, ES3Type_double.Instance);
			writer.WriteProperty("ratio", instance.ratio, ES3Type_double.Instance);
			writer.WriteProperty("buildingState", instance.buildingState);
			writer.WriteProperty("unlockNextBuildLevel", instance.unlockNextBuildLevel, ES3Type_int.Instance);
			writer.WriteProperty("unlockNameType", instance.unlockNameType);
			writer.WriteProperty("renderOrder", instance.renderOrder, ES3Type_int.Instance);
			writer.WriteProperty("baseGainPerSecond", instance.baseGainPerSecond, ES3Type_double.Instance);
			// works, goods and tapPriorityDic carry no ES3Type argument, so their collection and
			// element serializers are looked up from the values themselves.
			writer.WriteProperty("works", instance.works);
			writer.WriteProperty("goods", instance.goods);
			writer.WriteProperty("tapPriorityDic", instance.tapPriorityDic);
        }

        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
        	var instance = (ZalviRix.BuildingSO)obj;
        	// Each stored property is visited once in the order it was saved; the switch
        	// dispatches by name, so write order and read order need not agree.
        	foreach(string propertyName in reader.Properties)
        	{
        		switch(propertyName)
        		{
        			
					case "buildingKey":
						instance.buildingKey = reader.Read<BuildingNameType>();
						break;
					case "buildingName":
						instance.buildingName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "buildingType":
						instance.buildingType = reader.Read<BuildingType>();
						break;
					case "buildingLevel":
						instance.buildingLevel = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "levelLimit":
						instance.levelLimit = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "baseCost":
						instance.baseCost = reader.Read<System.Double>(ES3Type_double.Instance);
						break;
					case "ratio":
						instance.ratio = reader.Read<System.Double>(ES3Type_double.Instance);
						break;
					case "buildingState":
						instance.buildingState = reader.Read<BuildingState>();
						break;
					case "unlockNextBuildLevel":
						instance.unlockNextBuildLevel = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "unlockNameType":
						instance.unlockNameType = reader.Read<BuildingNameType>();
						break;
					case "renderOrder":
						instance.renderOrder = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "baseGainPerSecond":
						instance.baseGainPerSecond = reader.Read<System.Double>(ES3Type_double.Instance);
						break;
					case "works":
						// The loaded list replaces the asset's list reference outright instead of
						// merging with its current contents; goods and tapPriorityDic are replaced
						// the same way.
						instance.works = reader.Read<List<ZalviRix.Work>>();
						break;
					case "goods":
						instance.goods = reader.Read<List<ZalviRix.GoodsSO>>();
						break;
					case "tapPriorityDic":
						instance.tapPriorityDic = reader.Read<Dictionary<BuildingTapType, TapShowPriority>>();
						break;
					// Keys this reader does not know are consumed and ignored, leaving the reader
					// positioned at the next property.
					default:
						reader.Skip();
						break;
				}
			}
		}
	}



	public class ES3UserType_BuildingSOArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_BuildingSOArray() : base(typeof(ZalviRix.BuildingSO[]), ES3UserType_BuildingSO.Instance)
		{
			Instance = this;
		}
	}
}
