using System;
using Microsoft.Win32;

namespace YoutubeProject
{
    /// <summary>
    /// Keeps the settings under HKEY_CURRENT_USER\Software\ and the program's name, and the
    /// program's entry in the current user's Run key.
    /// </summary>
    public class RegistryTools
    {
        private const string appName = "Renvovo YouTube to iPad Converter";
        private const string settingsKey = "Software\\" + appName;
        private const string runKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";

        /// <summary>
        /// The stored value, or null when there is none.
        /// </summary>
        public object Read(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(settingsKey))
            {
                return key.GetValue(name);
            }
        }

        public void Write(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(settingsKey))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// The user's Documents folder, ending in a backslash.
        /// </summary>
        public string GetMyDocs()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\";
        }

        /// <summary>
        /// The program's own folder, ending in a backslash.
        /// </summary>
        public string GetMyAppData()
        {
            return System.IO.Path.GetDirectoryName(typeof(RegistryTools).Assembly.Location) + "\\";
        }

        public bool RunAtStartUpStatus()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                return key.GetValue(appName) != null;
            }
        }

        public void AddRunAtStartUp()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                key.SetValue(appName, "\"" + typeof(RegistryTools).Assembly.Location + "\"");
            }
        }

        public void DeleteRunAtStartUp()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                key.DeleteValue(appName, false);
            }
        }
    }
}
