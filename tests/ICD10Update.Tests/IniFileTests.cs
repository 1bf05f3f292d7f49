/*
 * Checks that the key is taken from the requested section even when an earlier section has the
 * same key, and that a missing key gives "".
 */
using System.IO;
using Ini;
using Xunit;

public class IniFileTests
{
    [Fact]
    public void ReadsTheDataPathOfTheAccessSectionAndEmptyForAMissingKey()
    {
        string dir = Pad.NewFolder();
        File.WriteAllText(dir + "writepad.ini", "[Other]\nData Path=/wrong/\n[Access]\nData Path=/data/\n");

        var ini = new IniFile(dir + "\\writepad.ini");

        Assert.Equal("/data/", ini.IniReadValue("Access", "Data Path"));
        Assert.Equal("", ini.IniReadValue("Access", "Drugs Path"));
    }
}
