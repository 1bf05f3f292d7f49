/*
 * Drives the UpdateICD10 form and reports which message box its actions raise, without a person
 * there to close it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WPDataViewer;
using Xunit;

public class UpdateICD10Tests
{
    // Runs the action and returns the caption of the message box it shows, closing the box.
    static string BoxCaption(Action action)
    {
        string caption = null;
        var timer = new Timer { Interval = 100 };
        // A Windows Forms timer ticks only while a message loop runs, such as a modal box's loop.
        // Each tick records the Text of every open form and closes it. If no form opens, null is
        // returned.
        timer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
            {
                caption = box.Text;
                box.Close();
            }
        };
        timer.Start();
        action();
        timer.Stop();
        return caption;
    }

    [Fact]
    public void UpdateWithAnEmptyBoxAsksForTheDataPath()
    {
        var form = new UpdateICD10();
        var button = (Button)form.Controls["cmdupdate2022"];
        // OnClick is protected, so reflection raises Click as a real press would.
        var onClick = typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);

        Assert.Equal("Error", BoxCaption(() => onClick.Invoke(button, new object[] { EventArgs.Empty })));
    }

    [Theory]
    [InlineData("INSERT INTO Settings VALUES ('Support Expiration Date', '2021-09-30')")]
    [InlineData("DELETE FROM Settings")]
    public void UpdateIsRefusedWithoutACurrentSupportDateAndChangesNothing(string settings)
    {
        string data = Pad.NewFolder(), app = Pad.NewFolder();
        Pad.Run(data + "Patients.pad", "CREATE TABLE Settings (Category TEXT, Info TEXT)", settings);
        Pad.Run(data + "OA.pad", Pad.DxTable, Pad.DxTable.Replace("Dx", "ICD10"), Pad.DxTable.Replace("Dx", "ICD10Codes"));
        Pad.Run(app + "OA.pad", "CREATE TABLE UpdatedICD10 (newcode TEXT, description TEXT)", "INSERT INTO UpdatedICD10 VALUES ('R05.1', 'Acute cough')");

        // The expected "" is the caption of the box that refuses the update. The sum of 0 shows
        // that none of Dx, ICD10 or ICD10Codes gained a row. The two cases are a support
        // expiration row the test treats as expired and no Settings row at all.
        Assert.Equal("", BoxCaption(() => new UpdateICD10().OpenDataBaseConnection(data, app)));
        Assert.Equal(0L, Pad.Scalar(data + "OA.pad", "SELECT (SELECT COUNT(*) FROM Dx) + (SELECT COUNT(*) FROM ICD10) + (SELECT COUNT(*) FROM ICD10Codes)"));
    }

    [Fact]
    public void UpdateOnAFolderWithoutTheDatabasesShowsTheError()
    {
        string empty = Pad.NewFolder();

        // The same empty folder is passed for both arguments, so neither holds any .pad file.
        Assert.Equal("Message", BoxCaption(() => new UpdateICD10().OpenDataBaseConnection(empty, empty)));
    }
}
