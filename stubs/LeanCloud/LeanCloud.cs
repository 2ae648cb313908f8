// Stand-in for the LeanCloud storage SDK: a local backend keeping each object as a JSON file under Application.persistentDataPath/LeanCloud.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace LeanCloud
{
    public static class AVClient
    {
        internal static readonly object storeLock = new object();
        internal static string Folder(string name) { var path = Path.Combine(Application.persistentDataPath, "LeanCloud", name); Directory.CreateDirectory(path); return path; }

        /// <summary>
        /// All three arguments are ignored and nothing connects to a server; objects and files only
        /// go to local folders.
        /// </summary>
        public static void Initialize(string applicationId, string applicationKey, string serverUrl) { }
    }

    public class AVObject
    {
        readonly string className;
        string objectId;
        JObject fields = new JObject();

        public AVObject(string className) { this.className = className; }

        public object this[string key]
        {
            get { JToken token = fields[key]; return token == null ? null : token.ToObject<object>(); }
            set { fields[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value); }
        }

        public T Get<T>(string key) { JToken token = fields[key]; return token == null ? default(T) : token.ToObject<T>(); }

        // Saves synchronously and returns a finished task, so the caller's continuation stays on its own thread.
        public Task SaveAsync()
        {
            lock (AVClient.storeLock)
            {
                if (objectId == null) objectId = Guid.NewGuid().ToString("N").Substring(0, 24);
                File.WriteAllText(Path.Combine(AVClient.Folder(className), objectId + ".json"), fields.ToString(Formatting.Indented));
            }
            return Task.CompletedTask;
        }

        internal static AVObject Load(string className, string file)
        {
            return new AVObject(className) { objectId = Path.GetFileNameWithoutExtension(file), fields = JObject.Parse(File.ReadAllText(file)) };
        }

        internal bool Matches(Dictionary<string, JToken> conditions) { return conditions.All(c => JToken.DeepEquals(fields[c.Key], c.Value)); }
    }

    public class AVQuery<T> where T : AVObject
    {
        readonly string className;
        readonly Dictionary<string, JToken> conditions = new Dictionary<string, JToken>();

        public AVQuery(string className) { this.className = className; }

        public AVQuery<T> WhereEqualTo(string key, object value)
        {
            var query = new AVQuery<T>(className);
            foreach (var condition in conditions) query.conditions[condition.Key] = condition.Value;
            query.conditions[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            return query;
        }

        // Objects in the order they were first saved.
        public Task<IEnumerable<T>> FindAsync()
        {
            lock (AVClient.storeLock)
            {
                var found = new DirectoryInfo(AVClient.Folder(className)).GetFiles("*.json").OrderBy(f => f.CreationTimeUtc).ThenBy(f => f.Name)
                    .Select(f => AVObject.Load(className, f.FullName)).Where(o => o.Matches(conditions)).Cast<T>().ToList();
                return Task.FromResult<IEnumerable<T>>(found);
            }
        }
    }

    public class AVFile
    {
        readonly string name;
        readonly byte[] data;

        public AVFile(string name, byte[] data) { this.name = name; this.data = data; }

        public Task SaveAsync()
        {
            // The bytes are written to a local file, and the object gets no URL or id afterwards,
            // unlike the SDK, which uploads the file.
            File.WriteAllBytes(Path.Combine(AVClient.Folder("_File"), Guid.NewGuid().ToString("N").Substring(0, 24) + "_" + Path.GetFileName(name)), data);
            return Task.CompletedTask;
        }
    }
}
