/*
 * Checks that MDSReports.HTMLDataCheck escapes angle brackets, turns a newline into <br> and gives
 * &nbsp; for a blank or null value.
 */
using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class MDSReportsTests
{
    [Fact]
    public void HTMLDataCheck_EscapesMarkupAndFillsBlanks()
    {
        Assert.Equal("a&lt;b&gt;<br>c", MDSReports.HTMLDataCheck("a<b>\nc"));
        Assert.Equal("&nbsp;", MDSReports.HTMLDataCheck(" "));
        Assert.Equal("&nbsp;", MDSReports.HTMLDataCheck(null!));
    }
}
