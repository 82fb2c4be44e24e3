/*
 * Checks that setting Languages.SelectedId changes the UI culture of the current thread and of
 * threads started later, and that an unknown id falls back to "en". The finally block restores the
 * language, the thread's culture and the process default, so other tests are not run in Russian.
 */
using System.Globalization;
using System.Threading;
using Mars.Common.Tools;
using Xunit;

namespace quariVia.Tests.Common
{
    public class LanguagesTests
    {
        [Fact]
        public void SelectingALanguageSetsTheUICultureOfThisAndLaterThreads()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Languages.SelectedId = "ru";
                CultureInfo other = null;
                // A thread started after the selection reads its own UI culture, which shows that
                // the process-wide default was set as well.
                var thread = new Thread(() => other = Thread.CurrentThread.CurrentUICulture);
                thread.Start();
                thread.Join();

                Assert.Equal("ru", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("ru", other.Name);

                // An unknown id is replaced by "en", both in SelectedId and in the selected
                // language object.
                Languages.SelectedId = "no-such-language";
                Assert.Equal("en", Languages.SelectedId);
                Assert.Equal("en", Languages.SelectedLanguage.Id);
            }
            finally
            {
                Languages.SelectedId = "en";
                Thread.CurrentThread.CurrentUICulture = before;
                // Clearing the default gives threads created later the system culture again.
                CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }
    }
}
