/*
 * Forwards update checks to the static Updater, passing the checkDate flag through unchanged.
 */
using Mars.Common.Updates;

namespace Mars.quariVia.Core.Services
{
  public class UpdaterService : IUpdaterService
  {
    public void CheckUpdate(bool checkDate)
    {
      Updater.CheckUpdate(checkDate);
    }
  }
}
