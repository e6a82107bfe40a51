// Stand-in for the Firebase Remote Config SDK, pre-2020 static API (not the SDK's code; written from the game's calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus
	{
		Success,
		Failure,
		Pending
	}

	public class ConfigInfo
	{
		public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
	}

	public struct ConfigValue
	{
		public string StringValue { get; internal set; }
	}

	// Stands in for the server too: a fetch reads the flat JSON object of string keys and values at
	// SettingsPath.
	public static class FirebaseRemoteConfig
	{
		// Stubs.csproj copies the default file to Firebase/ in the output folder.
		public static string SettingsPath = Path.Combine(AppContext.BaseDirectory, "Firebase", "remote_config.json");

		static Dictionary<string, string> fetched;
		static Dictionary<string, string> active = new Dictionary<string, string>();

		public static ConfigInfo Info { get; } = new ConfigInfo();

		public static IEnumerable<string> Keys
		{
			get { return active.Keys; }
		}

		// Already completed when it returns; faulted if the file is missing or unreadable.
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			try
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(SettingsPath)))
				{
					foreach (JsonProperty property in document.RootElement.EnumerateObject())
					{
						values[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
					}
				}
				fetched = values;
				Info.LastFetchStatus = LastFetchStatus.Success;
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				Info.LastFetchStatus = LastFetchStatus.Failure;
				return Task.FromException(new Exception("Remote config fetch failed: " + e.Message, e));
			}
		}

		public static bool ActivateFetched()
		{
			if (fetched == null)
			{
				return false;
			}
			active = fetched;
			fetched = null;
			return true;
		}

		public static ConfigValue GetValue(string key)
		{
			string value;
			active.TryGetValue(key, out value);
			return new ConfigValue { StringValue = value ?? "" };
		}
	}
}
