// Stand-in for the Unity engine: saved settings in a plain file, and web requests through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>
    /// String values kept in a key=value file, read at first use and written by Save; the file is
    /// PLAYERPREFS_FILE, or playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// A GET that is finished when the constructor returns; text is the body, or "" with error set
    /// when the request fails. HttpClient honours the http_proxy setting.
    /// </summary>
    public class WWW
    {
        public string text { get; private set; }

        public string error { get; private set; }

        public WWW(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    text = client.GetStringAsync(url).Result;
                }
            }
            catch (Exception exception)
            {
                text = "";
                error = exception.Message;
            }
        }
    }
}
