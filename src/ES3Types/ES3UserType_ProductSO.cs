/*
 * Saves and loads a ProductSO ScriptableObject with Easy Save 3. Fifteen fields of strings, ints,
 * bools and enums are written under fixed names and restored by matching those names in a switch.
 * The companion array type wraps the element serializer for ProductSO[] values.
 */
using UnityEngine;
using System;
using ES3Internal;
using ES3Types;

namespace ES3Types
{
    /// <summary>
    /// The field names listed here must match the keys in WriteScriptableObject and in the read
    /// switch. Adding a field to the saved set means adding it in all three places.
    /// </summary>
    [UnityEngine.Scripting.PreserveAttribute]
    [ES3PropertiesAttribute(new string[] { "productName", "productKey", "desc", "shortDesc", "targetBuilding", "typeKey", "costMoney", "isAddProp", "_addPropA", "_addPropB", "_addPropC", "missionKey", "_productState", "showChapType", "isBook" })]
    public class ES3UserType_ProductSO : ES3ScriptableObjectType
    {
        // Set by the constructor and read by ES3UserType_ProductSOArray when that type is
        // constructed, so this type has to be created before the array type.
        public static ES3Type Instance;

        public ES3UserType_ProductSO() : base(typeof(elmeria.ProductSO))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteScriptableObject(object obj, ES3Writer writer)
        {
            var instance = (elmeria.ProductSO)obj;
            
            writer.WriteProperty("productName", instance.productName, ES3Type_string.Instance);
            writer.WriteProperty("productKey", instance.productKey, ES3Type_string.Instance);
            writer.WriteProperty("desc", instance.desc, ES3Type_string.Instance);
            writer.WriteProperty("shortDesc", instance.shortDesc, ES3Type_string.Instance);
            writer.WriteProperty("targetBuilding", instance.targetBuilding);
            writer.WriteProperty("typeKey", instance.typeKey, ES3Type_string.Instance);
            writer.WriteProperty("costMoney", instance.costMoney, ES3Type_int.Instance);
            writer.WriteProperty("isAddProp", instance.isAddProp, ES3Type_bool.Instance);
            // The three _addProp values are separate int entries, so a save that lacks one of them
            // leaves only that field unchanged on load.
            writer.WriteProperty("_addPropA", instance._addPropA, ES3Type_int.Instance);
            writer.WriteProperty("_addPropB", instance._addPropB, ES3Type_int.Instance);
            writer.WriteProperty("_addPropC", instance._addPropC, ES3Type_int.Instance);
            writer.WriteProperty("missionKey", instance.missionKey, ES3Type_string.Instance);
            // _productState and showChapType are written without an explicit type, so Easy Save
            // chooses the serializer for ProductState and ChapType.
            writer.WriteProperty("_productState", instance._productState);
            writer.WriteProperty("showChapType", instance.showChapType);
            writer.WriteProperty("isBook", instance.isBook, ES3Type_bool.Instance);
        }

        protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
        {
            var instance = (elmeria.ProductSO)obj;
            // Each saved key is handled once, in the order it appears in the save. A known key is
            // assigned; any other is passed to reader.Skip, which moves past its value so the next
            // key lines up.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "productName":
                        instance.productName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "productKey":
                        instance.productKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "desc":
                        instance.desc = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "shortDesc":
                        instance.shortDesc = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "targetBuilding":
                        instance.targetBuilding = reader.Read<BuildingNameType>();
                        break;
                    case "typeKey":
                        instance.typeKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    // If a key such as costMoney is renamed in only one place, older saves fall
                    // into the default branch and the field keeps its current value instead of the
                    // saved one.
                    case "costMoney":
                        instance.costMoney = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "isAddProp":
                        instance.isAddProp = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "_addPropA":
                        instance._addPropA = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "_addPropB":
                        instance._addPropB = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "_addPropC":
                        instance._addPropC = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "missionKey":
                        instance.missionKey = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "_productState":
                        instance._productState = reader.Read<ProductState>();
                        break;
                    case "showChapType":
                        instance.showChapType = reader.Read<ChapType>();
                        break;
                    case "isBook":
                        instance.isBook = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Serializer for ProductSO[]. It hands each element to ES3UserType_ProductSO.Instance, which
    /// it takes when this constructor runs.
    /// </summary>
    public class ES3UserType_ProductSOArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_ProductSOArray() : base(typeof(elmeria.ProductSO[]), ES3UserType_ProductSO.Instance)
        {
            Instance = this;
        }
    }
}
