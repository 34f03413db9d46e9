// Stands in for part of the Unity engine: JsonUtility.FromJson, which fills the public (and
// [SerializeField]) fields of a class; what Unity can't serialize (DateTime, dictionaries) is skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // Any type is created and filled here; Unity throws an ArgumentException when T
                // derives from UnityEngine.Object, such as a MonoBehaviour or ScriptableObject.
                object target = Activator.CreateInstance(typeof(T), true);
                Populate(target, doc.RootElement);
                return (T)target;
            }
        }

        static void Populate(object target, JsonElement obj)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    JsonElement value;
                    if (!obj.TryGetProperty(f.Name, out value)) continue;
                    object converted;
                    if (TryConvert(value, f.FieldType, out converted)) f.SetValue(target, converted);
                }
            }
        }

        static bool TryConvert(JsonElement v, Type type, out object result)
        {
            result = null;
            try
            {
                if (type == typeof(string))
                {
                    if (v.ValueKind == JsonValueKind.String) result = v.GetString();
                    else if (v.ValueKind == JsonValueKind.Null) result = "";
                    else result = v.GetRawText();
                    return true;
                }
                if (type == typeof(bool))
                {
                    if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) { result = v.GetBoolean(); return true; }
                    if (v.ValueKind == JsonValueKind.Number) { result = v.GetDouble() != 0; return true; }
                    return false;
                }
                if (type.IsEnum)
                {
                    if (v.ValueKind == JsonValueKind.Number) { result = Enum.ToObject(type, v.GetInt64()); return true; }
                    return false;
                }
                if (type.IsPrimitive || type == typeof(decimal))
                {
                    if (v.ValueKind != JsonValueKind.Number) return false;
                    result = Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
                    if (type == typeof(long)) result = v.GetInt64();
                    return true;
                }
                if (type.IsArray && v.ValueKind == JsonValueKind.Array)
                {
                    Type et = type.GetElementType();
                    // Elements that are themselves arrays or lists get filled too, though Unity's
                    // serializer does not support nested arrays or lists.
                    List<object> items = ConvertItems(v, et);
                    Array array = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    result = array;
                    return true;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (object item in ConvertItems(v, type.GetGenericArguments()[0])) list.Add(item);
                    result = list;
                    return true;
                }
                if ((type.IsClass || (type.IsValueType && !type.IsPrimitive)) && type.IsDefined(typeof(SerializableAttribute), false)
                    && v.ValueKind == JsonValueKind.Object && !typeof(IEnumerable).IsAssignableFrom(type))
                {
                    object nested = Activator.CreateInstance(type, true);
                    Populate(nested, v);
                    result = nested;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        static List<object> ConvertItems(JsonElement array, Type et)
        {
            List<object> items = new List<object>();
            foreach (JsonElement e in array.EnumerateArray())
            {
                object item;
                items.Add(TryConvert(e, et, out item) ? item : (et.IsValueType ? Activator.CreateInstance(et) : null));
            }
            return items;
        }
    }
}
