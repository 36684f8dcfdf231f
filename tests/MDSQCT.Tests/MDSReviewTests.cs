/*
 * Tests cover MDSReview's screen renaming, its choice of swing-bed screens, the scoring of
 * reviewed items and variable filtering by screen and field. AgreesWithOriginal calls BuildMatch
 * with both trailing flags true, asserts a denominator of 1 and returns the
 * agreement-with-original flag.
 */
using System.Collections.Generic;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class MDSReviewTests
{
    [Fact]
    public void ScreenConversion_DischargeAndExtendedSets()
    {
        string name = "", number = "";
        // The last argument maps DISCHARG screen 7 to DISCH2 screen 12, and without it the names
        // pass through. A first argument of "T" maps ANNUAL to ANNUALEX screen 12.
        MDSReview.ScreenConversion("", "DISCHARG", "7", ref name, ref number, true);
        Assert.Equal(("DISCH2", "12"), (name, number));

        MDSReview.ScreenConversion("", "DISCHARG", "7", ref name, ref number, false);
        Assert.Equal(("DISCHARG", "7"), (name, number));

        MDSReview.ScreenConversion("T", "ANNUAL", "7", ref name, ref number, false);
        Assert.Equal(("ANNUALEX", "12"), (name, number));
    }

    [Fact]
    public void ValidScreenSWB_OffersEachRecordTypeItsForm()
    {
        Assert.True(MDSReview.ValidScreenSWB("REENTRY1", "R", "", ""));
        Assert.True(MDSReview.ValidScreenSWB("DISCH1", "D", "", ""));
        Assert.False(MDSReview.ValidScreenSWB("REENTRY1", "S", "", ""));
    }

    /// <summary>The reviewer's agreement with the original, as the review list scores it (single reviewer, marked complete).</summary>
    private static string AgreesWithOriginal(string original, string reviewed, string reason, int editType = 1)
    {
        string match = "", denominator = "", matchCode = "", adjudOrig = "", adjudOrigCode = "", adjudReab = "", adjudReabCode = "";
        Assert.True(MDSReview.BuildMatch(editType, original, "", ref match, ref denominator, ref matchCode, reviewed, ref adjudOrig, ref adjudOrigCode, ref adjudReab, ref adjudReabCode, reason, true, true));
        Assert.Equal("1", denominator);
        return adjudOrig;
    }

    [Fact]
    public void BuildMatch_ScoresChangedAcceptedAndTrueBlankItems()
    {
        // A changed value with a reason scores 0. An empty reviewed value accepts the original.
        // "@" against a blank original agrees, as do equal values. Under edit type 7, "0120" and
        // "120" agree, so leading zeros do not count.
        Assert.Equal("0", AgreesWithOriginal("1", "2", "3"));
        Assert.Equal("1", AgreesWithOriginal("1", "", ""));
        Assert.Equal("1", AgreesWithOriginal("", "@", ""));
        Assert.Equal("1", AgreesWithOriginal("1", "1", ""));
        Assert.Equal("1", AgreesWithOriginal("", "", ""));
        Assert.Equal("1", AgreesWithOriginal("0120", "120", "", 7));
    }

    [Fact]
    public void GetValidVariables_AppliesScreenAndFieldFilters()
    {
        var review = new Review
        {
            Pubtype = "MDS30_11",
            Mvars1 = new Dictionary<string, ClsVars>
            {
                ["A0100"] = new ClsVars { screen = "A", itm_mstr_key = "1", include_var_base = true },
                ["B0100"] = new ClsVars { screen = "B", itm_mstr_key = "2", include_var_base = true },
            },
        };
        // Field filters match itm_mstr_key and screen filters match the screen letter. An
        // "INCLUDE;" list keeps only what it names, and "EXCLUDE;" drops it.
        bool Shown(string item, string fields, bool includeFields, string screens, bool includeScreens) =>
            MDSReview.GetValidVariables(ref review, item, fields, includeFields, screens, includeScreens, "", false, false, 0);

        Assert.True(Shown("A0100", "", false, "INCLUDE;A;", true));
        Assert.False(Shown("B0100", "", false, "INCLUDE;A;", true));
        Assert.False(Shown("A0100", "", false, "EXCLUDE;A;", false));
        Assert.True(Shown("B0100", "", false, "EXCLUDE;A;", false));
        Assert.False(Shown("A0100", "INCLUDE;2;", true, "", false));
        Assert.True(Shown("B0100", "INCLUDE;2;", true, "", false));
        // A1 is kept because the field filter includes its key, even though the screen filter
        // names only B.
        Assert.True(Shown("A0100", "INCLUDE;1;", true, "INCLUDE;B;", true));
    }
}
