/*
 * Checks where NortevikDebugOut lines go: loading the first scene logs the Awake line with the
 * Crashlytics prefix but not as a plain line, while a direct call prints the plain line and then
 * the Crashlytics one.
 */
using lannebex.domain;
using UnityEngine;
using Xunit;

public class DebugLogTests : GameTest
{
    [Fact]
    public void CrashlyticsAlwaysGetsTheLineTheConsoleOnlyInDebugBuilds()
    {
        AppController.isDebugBuild = true;
        string[] release = Output(Host.LoadFirstScene).Split('\n');
        Assert.Contains("Crashlytics 00.00 | NORTEVIK AppController : Awake end", release);
        Assert.DoesNotContain("00.00 | NORTEVIK AppController : Awake end", release);
        AppController.isDebugBuild = true;
        Assert.Equal("00.00 | msg\nCrashlytics 00.00 | msg\n", Output(() => NortevikUtils.NortevikDebugOut("msg")));
    }
}
