using System.ComponentModel;

namespace Mars.Common.Updates
{
    /// <summary>
    /// How often the program looks for a newer version by itself; the descriptions are resource keys.
    /// </summary>
    public enum UpdatePeriod
    {
        [Description("UpdatePeriod_Never")]
        Never,
        [Description("UpdatePeriod_Daily")]
        Daily,
        [Description("UpdatePeriod_Weekly")]
        Weekly,
        [Description("UpdatePeriod_Monthly")]
        Monthly
    }
}
