/*
 * Shared voice service that places a countdown control by an anchor inside a parent, starts, and
 * runs or resets an informant.
 */
using System.Windows.Forms;
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IVoiceService : IService
    {
        void AddCountDownControl(Control parent, Control anchorControl);

        void Start();

        void RunInformant();

        void ResetInformant();
    }
}
