/*
 * Presenter contract that is handed the main form instance.
 */
namespace Mars.quariVia.Core.UI
{
    public interface IMainFormPresenter
    {
        void SetMainForm(IMainForm form);
    }
}
