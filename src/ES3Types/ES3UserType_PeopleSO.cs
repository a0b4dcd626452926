/*
 * Saves and loads a PeopleSO ScriptableObject through Easy Save 3. It writes six named fields and
 * reads them back by name, and an array serializer reuses the element serializer. The string keys
 * in the properties attribute, in WriteScriptableObject and in the read switch must stay
 * identical, because the reader matches saved entries to fields only by these names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;
using ES3Types;

namespace ES3Types
{
    [UnityEngine.Scripting.PreserveAttribute]
    [ES3PropertiesAttribute(new string[] { "peopleName", "peopleKey", "_goodNum", "isActive", "targetBuilding", "goodEvents" })]
    public class ES3UserType_PeopleSO : ES3ScriptableObjectType
    {
        // Shared handle to this serializer. The array type below reads it in its constructor, so
        // this constructor must run first or the array type gets a null element type.
        public static ES3Type Instance;

        public ES3UserType_PeopleSO() : base(typeof(elmeria.PeopleSO))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteScriptableObject(object obj, ES3Writer writer)
        {
            var instance = (elmeria.PeopleSO)obj;
            
            writer.WriteProperty("peopleName", instance.peopleName, ES3Type_string.Instance);
            writer.WriteProperty("peopleKey", instance.peopleKey, ES3Type_string.Instance);
            writer.WriteProperty("_goodNum", instance._goodNum, ES3Type_int.Instance);
            writer.WriteProperty("isActive", instance.isActive, ES3Type_bool.Instance);
            // Enum and list fields are written without an explicit ES3Type, so Easy Save picks the
            // serializer from the value's runtime type.
            writer.WriteProperty("targetBuilding", instance.targetBuilding);
            writer.WriteProperty("goodEvents", instance.goodEvents);
        }

        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
            var instance = (elmeria.PeopleSO)obj;
            // Saved entries arrive in file order. A field with no entry in the save keeps the
            // value already on the instance, and an unknown name is skipped so that an old field
            // does not stop the load.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "peopleName":
                        instance.peopleName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "peopleKey":
                        instance.peopleKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "_goodNum":
                        instance._goodNum = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "isActive":
                        instance.isActive = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "targetBuilding":
                        instance.targetBuilding = reader.Read<BuildingNameType>();
                        break;
                    case "goodEvents":
                        instance.goodEvents = reader.Read<System.Collections.Generic.List<elmeria.GoodEvent>>();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }
    }


    public class ES3UserType_PeopleSOArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_PeopleSOArray() : base(typeof(elmeria.PeopleSO[]), ES3UserType_PeopleSO.Instance)
        {
            Instance = this;
        }
    }
}
