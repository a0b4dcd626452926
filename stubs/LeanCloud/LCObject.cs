// Stand-in for LeanCloud's LeanCloud.Storage.LCObject (no LeanCloud here): a cloud object's
// fields by key, read through the indexer (TapTap's TDSUser derives from it).
using System;
using System.Collections.Generic;

namespace LeanCloud.Storage
{
    public class LCObject
    {
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        // A missing key reads as null.
        public object this[string key]
        {
            get
            {
                object value;
                data.TryGetValue(key, out value);
                return value;
            }
            set { data[key] = value; }
        }
    }
}
