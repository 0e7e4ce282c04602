// Replacement for the NCMB (NIFCLOUD mobile backend) client: the cloud data store is a server that can't
// be had. Written from how src/ calls it (FullRun/RankingManager.cs, MenuRanking*.cs), not from the
// maker's code. Records live in a JSON file, Application.persistentDataPath/ncmb.json, read and written on
// every call, so a new process sees earlier records: {"ClassName": [{"objectId", "createDate",
// "updateDate", field: value, ...}]}. Callbacks are called synchronously, before SaveAsync/FindAsync return.
// A store that can't be read, parsed or written makes the call back with an NCMBException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException e);
    public delegate void NCMBQueryCallback<T>(List<T> objList, NCMBException e);

    public class NCMBException : Exception
    {
        public NCMBException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class NCMBObject
    {
        readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public NCMBObject(string className) { this.className = className; }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get
            {
                if (fields.TryGetValue(key, out var v)) return v;
                throw new KeyNotFoundException("NCMBObject: no field '" + key + "'");
            }
            set { fields[key] = value; }
        }

        /// <summary>Creates the record (new objectId, createDate, updateDate) or updates it by ObjectId.</summary>
        public void SaveAsync(NCMBCallback callback)
        {
            NCMBException error = null;
            try
            {
                JObject store = Store.Load();
                var records = store[className] as JArray;
                if (records == null) store[className] = records = new JArray();
                string now = Store.Stamp();
                JObject rec;
                if (ObjectId == null)
                {
                    rec = new JObject { ["objectId"] = Store.NewId(), ["createDate"] = now };
                    records.Add(rec);
                }
                else
                {
                    rec = records.OfType<JObject>().FirstOrDefault(r => (string)r["objectId"] == ObjectId);
                    if (rec == null) throw new NCMBException("E404001 No data available: " + className + "/" + ObjectId);
                }
                foreach (var kv in fields) rec[kv.Key] = Store.ToToken(kv.Value);
                rec["updateDate"] = now;
                Store.Write(store);
                ObjectId = (string)rec["objectId"];
            }
            catch (NCMBException e) { error = e; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                error = new NCMBException("NCMB store could not be saved: " + e.Message, e);
            }
            callback?.Invoke(error);
        }

        internal static T FromRecord<T>(string className, JObject rec) where T : NCMBObject
        {
            var obj = (T)Activator.CreateInstance(typeof(T), className);
            obj.ObjectId = (string)rec["objectId"];
            foreach (var p in rec.Properties())
                if (p.Name != "objectId" && p.Name != "createDate" && p.Name != "updateDate")
                    obj.fields[p.Name] = Store.FromToken(p.Value);
            return obj;
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly Dictionary<string, object> equals = new Dictionary<string, object>();
        readonly List<(string key, bool descending)> orders = new List<(string, bool)>();

        public NCMBQuery(string className) { this.className = className; }

        /// <summary>Most records returned; 100 unless set, as the service does.</summary>
        public int Limit { get; set; } = 100;

        public NCMBQuery<T> WhereEqualTo(string key, object value) { equals[key] = value; return this; }

        /// <summary>Replaces the ordering with this key, ascending.</summary>
        public NCMBQuery<T> OrderByAscending(string key) { orders.Clear(); orders.Add((key, false)); return this; }

        /// <summary>Adds a descending key after the ones already given (the first is the primary one).</summary>
        public NCMBQuery<T> AddDescendingOrder(string key) { orders.Add((key, true)); return this; }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            List<T> result = null;
            NCMBException error = null;
            try
            {
                JObject store = Store.Load();
                var rows = (store[className] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
                rows = rows.Where(r => equals.All(c =>
                    Store.Compare(r.TryGetValue(c.Key, out var v) ? Store.FromToken(v) : null, c.Value) == 0)).ToList();
                if (orders.Count > 0)
                {
                    IOrderedEnumerable<JObject> sorted = null;
                    foreach (var (key, desc) in orders)
                    {
                        Func<JObject, object> sel = r => r.TryGetValue(key, out var v) ? Store.FromToken(v) : null;
                        var cmp = Comparer<object>.Create(Store.Compare);
                        sorted = sorted == null
                            ? (desc ? rows.OrderByDescending(sel, cmp) : rows.OrderBy(sel, cmp))
                            : (desc ? sorted.ThenByDescending(sel, cmp) : sorted.ThenBy(sel, cmp));
                    }
                    rows = sorted.ToList();
                }
                result = rows.Take(Math.Max(Limit, 0)).Select(r => NCMBObject.FromRecord<T>(className, r)).ToList();
            }
            catch (NCMBException e) { error = e; }
            callback?.Invoke(result, error);
        }
    }

    static class Store
    {
        static DateTime lastStamp;

        static string FilePath => Path.Combine(Application.persistentDataPath, "ncmb.json");

        internal static JObject Load()
        {
            string path = FilePath;
            try
            {
                if (!File.Exists(path)) return new JObject();
                using var reader = new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None };
                return JObject.Load(reader);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                throw new NCMBException("NCMB store could not be read (" + path + "): " + e.Message, e);
            }
        }

        internal static void Write(JObject store)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, store.ToString(Formatting.Indented));
        }

        internal static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 16); }

        /// <summary>Now in UTC round-trip form, so that stamps order as strings; strictly later than the previous stamp of this process.</summary>
        internal static string Stamp()
        {
            DateTime now = DateTime.UtcNow;
            if (now <= lastStamp) now = lastStamp.AddTicks(1);
            lastStamp = now;
            return now.ToString("o", CultureInfo.InvariantCulture);
        }

        internal static JToken ToToken(object v)
        {
            return v == null ? JValue.CreateNull() : JToken.FromObject(v);
        }

        internal static object FromToken(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Null: case JTokenType.Undefined: return null;
                case JTokenType.Integer: return t.Value<long>();
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Boolean: return t.Value<bool>();
                case JTokenType.String: return (string)t;
                case JTokenType.Array: return t.Select(FromToken).ToList();
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => FromToken(p.Value));
                default: return t.ToString();
            }
        }

        /// <summary>Numbers as numbers, strings (the date stamps too) ordinally; null (or missing) comes first.</summary>
        internal static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (IsNumber(a) && IsNumber(b))
                return a is float || a is double || b is float || b is double
                    ? Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture))
                    : Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            if (a is bool ba && b is bool bb) return ba.CompareTo(bb);
            if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
            int byType = string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
            return byType != 0 ? byType : string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        static bool IsNumber(object o)
        {
            return o is int || o is long || o is short || o is byte || o is sbyte || o is uint || o is ulong
                || o is ushort || o is float || o is double || o is decimal;
        }
    }
}
