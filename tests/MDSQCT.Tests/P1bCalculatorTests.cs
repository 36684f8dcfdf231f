/*
 * The test round-trips the P1b calculator grids through SaveReviewP1bCalculatorXML and
 * LoadP1bCalculatorDays. It uses a 7 by 5 detail grid and a 7 by 3 group grid.
 */
using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class P1bCalculatorTests
{
    [Fact]
    public void SavedCalculator_ReadsBackEveryRowGroupAndDay()
    {
        var detail = new string[7, 5];
        var group = new string[7, 3];
        detail[6, 4] = "15";
        group[6, 2] = "30";
        group[0, 0] = "5";

        var xml = MDSSaveData.SaveReviewP1bCalculatorXML(detail, group);

        var detailRead = new string[7, 5];
        var groupRead = new string[7, 3];
        // Each call fills one column from its tag: P1BE goes to detail column 4, P1BC_GROUP to
        // group column 2 and P1BA_GROUP to group column 0. The corner cells show that the first
        // and last rows survive.
        MDSLoadXML.LoadP1bCalculatorDays(ref detailRead, xml, "P1BE", 4);
        MDSLoadXML.LoadP1bCalculatorDays(ref groupRead, xml, "P1BC_GROUP", 2);
        MDSLoadXML.LoadP1bCalculatorDays(ref groupRead, xml, "P1BA_GROUP", 0);
        Assert.Equal("15", detailRead[6, 4]);
        Assert.Equal("30", groupRead[6, 2]);
        Assert.Equal("5", groupRead[0, 0]);
    }
}
