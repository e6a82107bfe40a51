// Stand-in for the Unity engine: JsonUtility over public and [SerializeField] fields (not Unity's code; written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		const int MaxDepth = 10;

		public static string ToJson(object obj, bool prettyPrint = false)
		{
			if (obj == null)
				return "";
			var node = WriteObject(obj, obj.GetType(), 0);
			return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			return ReadObject(JsonNode.Parse(json) as JsonObject, type, Create(type));
		}

		// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a
		// serializable type; base class fields first. Engine classes above the game's own are not walked.
		static List<FieldInfo> Fields(Type type)
		{
			var levels = new List<FieldInfo[]>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t != type && t.IsClass && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
					break;
				levels.Insert(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			var fields = new List<FieldInfo>();
			foreach (var level in levels)
				foreach (var f in level)
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
						fields.Add(f);
			return fields;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (IsList(t))
				return IsSerializable(t.GetGenericArguments()[0]);
			// Fields that hold an Object reference are left out here, unlike Unity, which writes
			// such references as instance IDs.
			if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static Type ElementType(Type t)
		{
			return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
		}

		static JsonNode Write(object value, Type type, int depth)
		{
			if (type == typeof(string))
				return JsonValue.Create((string)value ?? "");
			if (type.IsEnum)
				return JsonValue.Create(Convert.ToInt64(value));
			if (type.IsPrimitive)
				return JsonSerializer.SerializeToNode(value, type);
			if (type.IsArray || IsList(type))
			{
				var array = new JsonArray();
				if (value != null)
					foreach (var item in (IEnumerable)value)
						array.Add(Write(item, ElementType(type), depth + 1));
				return array;
			}
			if (value == null)
			{
				if (depth >= MaxDepth)
					return null;
				value = Create(type);
			}
			return WriteObject(value, type, depth);
		}

		static JsonObject WriteObject(object obj, Type type, int depth)
		{
			var node = new JsonObject();
			if (depth > MaxDepth)
				return node;
			foreach (var f in Fields(type))
			{
				var child = Write(f.GetValue(obj), f.FieldType, depth + 1);
				if (child != null)
					node[f.Name] = child;
			}
			return node;
		}

		static object Read(JsonNode node, Type type, object existing)
		{
			if (node == null)
				return type.IsValueType ? Create(type) : null;
			if (type.IsEnum)
				return Enum.ToObject(type, node.GetValue<long>());
			if (type.IsPrimitive || type == typeof(string))
				return node.Deserialize(type);
			if (type.IsArray || IsList(type))
			{
				Type element = ElementType(type);
				var items = node as JsonArray ?? new JsonArray();
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (var item in items)
					list.Add(Read(item, element, null));
				if (!type.IsArray)
					return list;
				var array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			return ReadObject(node as JsonObject, type, existing ?? Create(type));
		}

		static object ReadObject(JsonObject node, Type type, object target)
		{
			if (node == null)
				return target;
			foreach (var f in Fields(type))
				if (node.TryGetPropertyValue(f.Name, out var child))
					f.SetValue(target, Read(child, f.FieldType, f.GetValue(target)));
			return target;
		}

		static object Create(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
