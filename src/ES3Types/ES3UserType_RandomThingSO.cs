/*
 * Saves and loads a RandomThingSO ScriptableObject with Easy Save 3. It writes fourteen named
 * fields, which are strings, bools, several enums and a list of Option objects, and restores them
 * by matching each saved name in a switch. targetBuilding uses BuildingNameType, as PeopleSO and
 * ProductSO do, and peopleKey uses PeopleKey. An array serializer reuses the element serializer
 * for RandomThingSO[] values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;
using ES3Types;

namespace ES3Types
{
    [UnityEngine.Scripting.PreserveAttribute]
    [ES3PropertiesAttribute(new string[] { "thingDesc", "randomThingKey", "randomThingType", "currentRTType", "chapType", "targetBuilding", "autoAddBuilding", "isTriggerEnding", "missionKey", "shortDesc", "desc", "options", "peopleKey", "dialogueKey" })]
    public class ES3UserType_RandomThingSO : ES3ScriptableObjectType
    {
        // Static handle assigned in the constructor. ES3UserType_RandomThingSOArray passes it to
        // its base constructor, so it must already be set when that array type is built.
        public static ES3Type Instance;

        public ES3UserType_RandomThingSO() : base(typeof(elmeria.RandomThingSO))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteScriptableObject(object obj, ES3Writer writer)
        {
            var instance = (elmeria.RandomThingSO)obj;
            
            writer.WriteProperty("thingDesc", instance.thingDesc, ES3Type_string.Instance);
            writer.WriteProperty("randomThingKey", instance.randomThingKey, ES3Type_string.Instance);
            // randomThingType, currentRTType, chapType, targetBuilding and peopleKey are enums
            // written without an explicit ES3Type. They are read back with the matching
            // reader.Read<T> calls in the switch below.
            writer.WriteProperty("randomThingType", instance.randomThingType);
            writer.WriteProperty("currentRTType", instance.currentRTType);
            writer.WriteProperty("chapType", instance.chapType);
            writer.WriteProperty("targetBuilding", instance.targetBuilding);
            writer.WriteProperty("autoAddBuilding", instance.autoAddBuilding, ES3Type_bool.Instance);
            writer.WriteProperty("isTriggerEnding", instance.isTriggerEnding, ES3Type_bool.Instance);
            writer.WriteProperty("missionKey", instance.missionKey, ES3Type_string.Instance);
            writer.WriteProperty("shortDesc", instance.shortDesc, ES3Type_string.Instance);
            writer.WriteProperty("desc", instance.desc, ES3Type_string.Instance);
            // The options list is written as one value. On load the field is replaced by the list
            // that reader.Read returns; it is not merged into the existing list.
            writer.WriteProperty("options", instance.options);
            writer.WriteProperty("peopleKey", instance.peopleKey);
            writer.WriteProperty("dialogueKey", instance.dialogueKey, ES3Type_string.Instance);
        }

        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
            var instance = (elmeria.RandomThingSO)obj;
            // Only keys present in the save are applied, so a save made before a field existed
            // leaves that field at the asset's current value. Keys that match no case are skipped.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "thingDesc":
                        instance.thingDesc = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "randomThingKey":
                        instance.randomThingKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "randomThingType":
                        instance.randomThingType = reader.Read<RandomThingType>();
                        break;
                    // currentRTType is restored as a CurrentRTType, whose members are Hide 0, Show
                    // 1, Show_Detail 2 and End 10.
                    case "currentRTType":
                        instance.currentRTType = reader.Read<CurrentRTType>();
                        break;
                    // chapType can hold Pre, which is -1, as well as None 0 and Chap1 to Chap5
                    // with values 1 to 5.
                    case "chapType":
                        instance.chapType = reader.Read<ChapType>();
                        break;
                    case "targetBuilding":
                        instance.targetBuilding = reader.Read<BuildingNameType>();
                        break;
                    case "autoAddBuilding":
                        instance.autoAddBuilding = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "isTriggerEnding":
                        instance.isTriggerEnding = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "missionKey":
                        instance.missionKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "shortDesc":
                        instance.shortDesc = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "desc":
                        instance.desc = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "options":
                        instance.options = reader.Read<System.Collections.Generic.List<elmeria.Option>>();
                        break;
                    case "peopleKey":
                        instance.peopleKey = reader.Read<PeopleKey>();
                        break;
                    case "dialogueKey":
                        instance.dialogueKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Array form for RandomThingSO[]. It uses the element serializer's static Instance, taken when
    /// this constructor runs.
    /// </summary>
    public class ES3UserType_RandomThingSOArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_RandomThingSOArray() : base(typeof(elmeria.RandomThingSO[]), ES3UserType_RandomThingSO.Instance)
        {
            Instance = this;
        }
    }
}
