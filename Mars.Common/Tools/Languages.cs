using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Mars.Common.Tools
{
    /// <summary>
    /// The languages of the user interface: English and each culture whose satellite resources ship beside the program.
    /// </summary>
    public static class Languages
    {
        private const string DefaultId = "en";

        private static Language[] list;
        private static string selectedId = DefaultId;

        /// <summary>
        /// A language of the user interface; shown by its own name.
        /// </summary>
        public class Language
        {
            private readonly CultureInfo culture;

            public Language(CultureInfo culture)
            {
                this.culture = culture;
            }

            public string Id
            {
                get { return culture.Name; }
            }

            public override string ToString()
            {
                string name = culture.NativeName;
                return name.Length == 0 ? Id : char.ToUpper(name[0], culture) + name.Substring(1);
            }
        }

        public static void LoadList()
        {
            var languages = new List<Language> { new Language(CultureInfo.GetCultureInfo(DefaultId)) };
            foreach (string dir in Directory.GetDirectories(AppInfo.AppDir))
            {
                CultureInfo culture = FindCulture(Path.GetFileName(dir));
                if (culture != null && culture.Name != DefaultId && Directory.GetFiles(dir, "*.resources.dll").Length > 0)
                {
                    languages.Add(new Language(culture));
                }
            }
            list = languages.ToArray();
        }

        public static Language[] GetList()
        {
            if (list == null)
            {
                LoadList();
            }
            return list;
        }

        /// <summary>
        /// The selected language's id; setting it makes it the UI culture of this thread and of the threads started later.
        /// </summary>
        public static string SelectedId
        {
            get { return selectedId; }
            set
            {
                CultureInfo culture = FindCulture(value) ?? CultureInfo.GetCultureInfo(DefaultId);
                selectedId = culture.Name;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                AdjustCurrentThreadCulture();
            }
        }

        public static Language SelectedLanguage
        {
            get { return GetList().FirstOrDefault(l => l.Id == selectedId); }
        }

        /// <summary>
        /// Gives the calling thread the selected language's UI culture.
        /// </summary>
        public static void AdjustCurrentThreadCulture()
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(selectedId);
        }

        private static CultureInfo FindCulture(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            try
            {
                return CultureInfo.GetCultureInfo(id);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
