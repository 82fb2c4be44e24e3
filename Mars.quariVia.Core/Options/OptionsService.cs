/*
 * Keeps the list of option pages, lets callers add or filter them, and shows them in an
 * OptionsForm ordered by Index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Options;

namespace Mars.quariVia.Core.Options {
    internal class OptionsService : IOptionsService, IService {
        private readonly List<IOptionPage> pages;

        public OptionsService(IEnumerable<IOptionPage> pages) {
            this.pages = new List<IOptionPage>(pages);
        }

        #region Implementation of IOptionsService

        public IOptionPage[] Pages {
            get {
                // Sorts the stored list in place by ascending Index before copying it; pages with
                // equal Index have no guaranteed order, since List.Sort is unstable.
                pages.Sort((x, y) => x.Index - y.Index);
                return pages.ToArray();
            }
        }

        public void IncludePage(IOptionPage page) {
            pages.Add(page);
        }

        public void ExcludePages(Predicate<IOptionPage> predicate) {
            pages.RemoveAll(predicate);
        }

        public void OnlyPages(Predicate<IOptionPage> predicate) {
            pages.RemoveAll(page => !predicate(page));
        }

        public bool Show() {
            using (var optionsForm = new OptionsForm(Pages)) {
                // Returns true only when the form closes with OK; the form is disposed either way.
                return DialogResult.OK == optionsForm.ShowDialog();
            }
        }

        #endregion
    }
}
