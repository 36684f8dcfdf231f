/*
 * These tests check how ReviewAssessments identifies records. 3.0 records are read by the record
 * type at offset 10 and the reference date at 485. 1.x import lines are 1812 characters long and
 * read by their leading code, including the record type and title of a swing-bed record.
 */
using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class ReviewAssessmentsTests
{
    /// <summary>A 3.0 record: the record type at offset 10, the reference date (yyyyMMdd) at 485.</summary>
    internal static string Record30(string rectype, string date)
    {
        var record = new string(' ', 3688).ToCharArray();
        rectype.CopyTo(0, record, 10, rectype.Length);
        date.CopyTo(0, record, 485, date.Length);
        record[0] = 'X';
        return new string(record);
    }

    [Fact]
    public void GetAssessmentType_Reads3_0RecordTypeAndDate()
    {
        Assert.Equal("MDS30_11", ReviewAssessments.GetAssessmentType(Record30("NC", "20241115")));
        // An unknown record type such as "QQ" gives "".
        Assert.Equal("", ReviewAssessments.GetAssessmentType(Record30("QQ", "20241115")));
    }

    [Fact]
    public void GetAssessmentType_CutsOffByReferenceDate()
    {
        // The version changes on the first day of a month: 20250930 still gives SWB30_11 while
        // 20251001 gives SWB30_12. Likewise NQ moves from MDS30 to MDS30_1 on 20111001.
        Assert.Equal("SWB30_11", ReviewAssessments.GetAssessmentType(Record30("SP", "20250930")));
        Assert.Equal("SWB30_12", ReviewAssessments.GetAssessmentType(Record30("SP", "20251001")));
        Assert.Equal("MDS30", ReviewAssessments.GetAssessmentType(Record30("NQ", "20110930")));
        Assert.Equal("MDS30_1", ReviewAssessments.GetAssessmentType(Record30("NQ", "20111001")));
    }

    /// <summary>A 1.x import line: 1812 characters starting with its two-character code.</summary>
    private static string Line1x(string start) => start.PadRight(1812);

    [Fact]
    public void Import1xLines_HeadersAndSwingBedRecordsAreRecognised()
    {
        Assert.Equal("MDS", ReviewAssessments.GetAssessmentType(Line1x("A0")));
        Assert.Equal("SWB", ReviewAssessments.GetAssessmentType(Line1x("A3")));
        Assert.Equal("MDS", ReviewAssessments.GetAssessmentType(Line1x("B0")));

        // The "B3S" line is recognised as a swing-bed record with record type "S". Reason "00"
        // with "1" then titles it as the 5-day PPS assessment.
        var swingBed = Line1x("B3S");
        var type = ReviewAssessments.GetAssessmentType(swingBed);
        Assert.Equal("S", ReviewAssessments.GetRectype(swingBed, type));
        Assert.Equal("PPS Assessment (5 day)", ReviewAssessments.GetAssessmentTypeTitle(type, "S", "00", "1"));
    }
}
