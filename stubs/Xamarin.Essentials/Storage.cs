// Stand-in for Xamarin.Essentials (SecureStorage, Preferences), written for DranoTor from the
// app's calls: both are in-memory dictionaries for the life of the process.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>The stored value, or null when the key was never set.</summary>
        public static Task<string> GetAsync(string key)
        {
            lock (Values)
                return Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Values)
                Values[key] = value;
            return Task.CompletedTask;
        }

        public static void RemoveAll()
        {
            lock (Values)
                Values.Clear();
        }
    }

    public static class Preferences
    {
        static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static string Get(string key, string defaultValue)
        {
            lock (Values)
                return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (Values)
                Values[key] = value;
        }

        public static void Clear()
        {
            lock (Values)
                Values.Clear();
        }
    }
}
