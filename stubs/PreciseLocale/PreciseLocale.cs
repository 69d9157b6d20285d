// Stand-in for the PreciseLocale plug-in, which reads the device's region: here the region of the current
// culture (set by LANG), or an empty string where the culture names none.
using System.Globalization;

public static class PreciseLocale
{
    public static string GetRegion()
    {
        var culture = CultureInfo.CurrentCulture;
        return culture.IsNeutralCulture || culture.Name == "" ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName;
    }
}
