using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class MDSReviewTests
{
    [Fact]
    public void ScreenConversion_DischargeAndExtendedSets()
    {
        string name = "", number = "";
        MDSReview.ScreenConversion("", "DISCHARG", "7", ref name, ref number, true);
        Assert.Equal(("DISCH2", "12"), (name, number));

        MDSReview.ScreenConversion("", "DISCHARG", "7", ref name, ref number, false);
        Assert.Equal(("DISCHARG", "7"), (name, number));

        MDSReview.ScreenConversion("T", "ANNUAL", "7", ref name, ref number, false);
        Assert.Equal(("ANNUALEX", "12"), (name, number));
    }
}
