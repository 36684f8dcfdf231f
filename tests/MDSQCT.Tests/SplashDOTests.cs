/*
 * Checks that the splash text starts with the welcome sentence and the version that
 * Globals.InitializeGlobals sets.
 */
using MDSQCT.DataModel;
using Xunit;

namespace MDSQCT.Tests;

public class SplashDOTests
{
    [Fact]
    public void SplashScreenLanguage_NamesTheVersion()
    {
        var version = new Globals();
        version.InitializeGlobals();
        Assert.StartsWith("Welcome to MDS QCT version " + version.PubVersion + ".", new SplashDO().SplashScreenLanguage.ToString());
    }
}
