// Stand-in for the Unity engine: the Android bridge as a stand-in device (display metrics, installed packages) (not Unity's code; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class UnityException : Exception
	{
	}

	/// <summary>Answers the calls AndroidUtil and CustomCrossPromo make, from EngineHost's settings.</summary>
	public class AndroidJavaObject
	{
		readonly string m_ClassName;
		readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();
		List<AndroidJavaObject> m_Items;

		/// <summary>
		/// Ignores its arguments and creates no Java object; Unity passes them to the Java
		/// constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			if (!m_Fields.TryGetValue(fieldName, out var value))
				throw NoSuch("field " + fieldName);
			return (FieldType)value;
		}

		/// <summary>
		/// Only UnityPlayer.currentActivity is known here; Unity reads any static Java field.
		/// </summary>
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
			throw NoSuch("static field " + fieldName);
		}

		/// <summary>
		/// Answers only getMetrics, filling the fields from EngineHost; any other method throws
		/// NotSupportedException, where Unity would invoke the Java method.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "getMetrics" && args.Length == 1 && args[0] is AndroidJavaObject metrics)
			{
				float density = EngineHost.Dpi / 160f;
				metrics.m_Fields["widthPixels"] = EngineHost.ScreenWidth;
				metrics.m_Fields["heightPixels"] = EngineHost.ScreenHeight;
				metrics.m_Fields["densityDpi"] = (int)EngineHost.Dpi;
				metrics.m_Fields["xdpi"] = EngineHost.Dpi;
				metrics.m_Fields["ydpi"] = EngineHost.Dpi;
				metrics.m_Fields["density"] = density;
				metrics.m_Fields["scaledDensity"] = density;
				return;
			}
			throw NoSuch("method " + methodName);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object result;
			switch (methodName)
			{
				case "getWindowManager": result = new AndroidJavaObject("android.view.WindowManager"); break;
				case "getDefaultDisplay": result = new AndroidJavaObject("android.view.Display"); break;
				case "getPackageManager": result = new AndroidJavaObject("android.content.pm.PackageManager"); break;
				case "getInstalledPackages":
					var list = new AndroidJavaObject("java.util.List") { m_Items = new List<AndroidJavaObject>() };
					foreach (var package in EngineHost.InstalledPackages)
					{
						var info = new AndroidJavaObject("android.content.pm.PackageInfo");
						info.m_Fields["packageName"] = package;
						list.m_Items.Add(info);
					}
					result = list;
					break;
				case "size" when m_Items != null: result = m_Items.Count; break;
				case "get" when m_Items != null: result = m_Items[(int)args[0]]; break;
				default: throw NoSuch("method " + methodName);
			}
			return (ReturnType)result;
		}

		Exception NoSuch(string what)
		{
			return new NotSupportedException("The stand-in device has no " + m_ClassName + " " + what);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
