using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Mars.Common
{
    public enum DeviceType
    {
        Ps
    }

    public enum ProductType
    {
        Capture,
        ID
    }

    /// <summary>
    /// What the running application is: its name, kind, version and folders.
    /// </summary>
    public static class AppInfo
    {
        private const string CompanyName = "Mars";

        private static readonly CultureInfo systemUICulture = CultureInfo.CurrentUICulture;
        private static string productName = "quariVia";
        private static string sales = "";
        private static ProductType productType;
        private static string[] configFiles = new string[0];

        #region Properties

        public static string ProductName
        {
            get { return productName; }
        }

        public static string Version
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;
                return assembly.GetName().Version.ToString(3);
            }
        }

        public static string Sales
        {
            get { return sales; }
        }

        public static DeviceType DeviceType { get; private set; }

        public static bool IsCli { get; private set; }

        public static bool IsCapture
        {
            get { return productType == ProductType.Capture; }
        }

        public static bool IsID
        {
            get { return productType == ProductType.ID; }
        }

        public static string SerialNumber { get; set; }

        /// <summary>
        /// The UI culture of the system, before the application changes it to the selected language.
        /// </summary>
        public static CultureInfo SystemUICulture
        {
            get { return systemUICulture; }
        }

        public static string[] ConfigFiles
        {
            get { return configFiles; }
        }

        /// <summary>
        /// The folder of the program's files.
        /// </summary>
        public static string AppDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The folder of the user's data: settings, profiles, logs.
        /// </summary>
        public static string DataDir
        {
            get
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine(CompanyName, ProductName));
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// The program's folder for temporary files (the image a TWAIN data source reads).
        /// </summary>
        public static string TempDir
        {
            get
            {
                string dir = Path.Combine(Path.GetTempPath(), ProductName);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        private static string RegKeyPath
        {
            get { return string.Format(@"Software\{0}\{1}", CompanyName, ProductName); }
        }

        #endregion

        public static void Init(string name, DeviceType deviceType, ProductType type, bool isCli, string[] files)
        {
            productName = name;
            DeviceType = deviceType;
            productType = type;
            IsCli = isCli;
            configFiles = files ?? new string[0];
        }

        /// <summary>
        /// Opens the application's registry key for reading; null when it does not exist.
        /// </summary>
        public static RegistryKey OpenAppRegKey()
        {
            return Registry.CurrentUser.OpenSubKey(RegKeyPath);
        }

        /// <summary>
        /// Reads the strings that a customized copy keeps in its registry key (product name, sales contact).
        /// </summary>
        public static void LoadCustomizedStrings()
        {
            using (RegistryKey key = OpenAppRegKey())
            {
                if (key == null)
                {
                    return;
                }
                sales = key.GetValue("Sales") as string ?? sales;
                productName = key.GetValue("ProductName") as string ?? productName;
            }
        }
    }

    /// <summary>
    /// Marks a value that may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
