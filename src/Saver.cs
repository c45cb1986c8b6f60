using DalviRel.Security.Interfaces;
using UnityEngine;

namespace MibeNia
{
    /// <summary>
    /// The wrapper's stored values, kept in PlayerPrefs under their own prefix.
    /// </summary>
    public class Saver : IStorageSaver
    {
        const string Prefix = "SecurityWrapper.";

        public void Save(string key, string value)
        {
            PlayerPrefs.SetString(Prefix + key, value);
        }

        public string Load(string key)
        {
            return PlayerPrefs.GetString(Prefix + key, "");
        }
    }
}
