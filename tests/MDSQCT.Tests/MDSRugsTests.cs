using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class MDSRugsTests
{
    /// <summary>A 1.x record with the reason for assessment at offset 259 and a date at the given offset.</summary>
    private static string Record1x(string reason, int dateAt, string date)
    {
        var record = new string(' ', 1812).ToCharArray();
        reason.CopyTo(0, record, 259, 2);
        date.CopyTo(0, record, dateAt, date.Length);
        return new string(record);
    }

    // Partial dates only: a full one goes on to Share.DateFormat, whose body names WPF types.
    [Fact]
    public void GetARD_ReadsTheReferenceDateWhereTheReasonPutsIt()
    {
        Assert.Equal("200903", MDSRugs.GetARD("MDS", Record1x("08", 894, "200903")));
        Assert.Equal("", MDSRugs.GetARD("SWB", Record1x("08", 894, "200903")));
        Assert.Equal("200807", MDSRugs.GetARD("SWB", Record1x("11", 360, "200807")));
    }

    [Fact]
    public void GetRugError_NamesEachGrouperCode()
    {
        Assert.Equal("The calculation parameter is invalid. (X)", MDSRugs.GetRugError(1, "X"));
        Assert.Equal("The quarterly option is invalid.", MDSRugs.GetRugError(3, "X"));
        Assert.Equal("An unexpected error was returned by the RUGs DLL.  (9)", MDSRugs.GetRugError(9, "X"));
    }
}
