/*
 * These tests check that XMLHelper.GetXMLString finds a tag whatever its case and gives "" when
 * the tag is absent. They also check that ExchangeData's header and trailer wrap an export in a
 * QCEXCHANGE element carrying today's date and the user.
 */
using System;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;
using Xunit;

namespace MDSQCT.Tests;

public class ExchangeTests
{
    [Fact]
    public void GetXMLString_MatchesTagsWhateverTheirCase()
    {
        Assert.Equal("SMITH", XMLHelper.GetXMLString("\t\t<last_name>SMITH</last_name>", "LAST_NAME"));
        Assert.Equal("", XMLHelper.GetXMLString("\t\t<last_name>SMITH</last_name>", "GENDER"));
    }

    [Fact]
    public void ExportHeaderAndTrailer_MakeTheEnvelopeTheReaderExpects()
    {
        var file = "";
        ExchangeData.WriteExportHeader(ref file, "REVIEWER");
        ExchangeData.WriteExportTrailer(ref file);

        var lines = file.Split(Environment.NewLine);
        // The outer tags are compared after upper-casing, so the case the writer uses does not
        // matter.
        Assert.Equal("<QCEXCHANGE>", lines[0].ToUpperInvariant());
        Assert.Equal("</QCEXCHANGE>", lines[^1].ToUpperInvariant());
        var dateLine = Array.Find(lines, line => line.Contains("<Export_Date>"));
        // The export date is read back from the line holding its tag and compared with today's
        // date in MM/dd/yyyy form.
        Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), XMLHelper.GetXMLString(dateLine!, "Export_Date"));
        Assert.Equal("REVIEWER", XMLHelper.GetXMLString(file, "Export_User"));
    }
}
