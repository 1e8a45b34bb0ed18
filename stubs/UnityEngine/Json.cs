// Stand-in for the Unity engine: JsonUtility and Resources.Load, over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldContractResolver() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        /// <summary>
        /// Public fields and [SerializeField] ones, base classes' too; objects are made without
        /// a constructor, as the engine does.
        /// </summary>
        private sealed class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();

                for (var type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    // Fields are taken whatever their type, whereas Unity's JsonUtility skips
                    // fields of custom classes that are not marked [Serializable].
                    members.InsertRange(0, type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                }

                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;

                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;

                return contract;
            }
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.json beside the program into a new asset; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");

            if (!File.Exists(file))
                return null;

            var asset = (T)Activator.CreateInstance(typeof(T));
            JsonConvert.PopulateObject(File.ReadAllText(file), asset, JsonUtility.settings);
            asset.name = Path.GetFileName(path);

            return asset;
        }
    }
}
