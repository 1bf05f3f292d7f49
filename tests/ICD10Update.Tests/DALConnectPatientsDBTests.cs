/*
 * Runs DALConnectPatientsDB against a fresh temporary folder whose OA.pad holds one Dx row, J06.9.
 * The tests read rows with ExecQuery, write with ExecQueryNoReturn and fill a table with
 * ExecQueryReturnDt, then check the file directly through Pad.
 */
using System;
using System.Linq;
using DBConnectionAndFunctios.DAL;
using Xunit;

public class DALConnectPatientsDBTests
{
    readonly string folder = Pad.NewFolder();
    readonly DALConnectPatientsDB db;

    public DALConnectPatientsDBTests()
    {
        // xUnit builds a new instance for each test, so every test gets its own folder and this
        // single seeded row.
        Pad.Run(folder + "OA.pad", Pad.DxTable, "INSERT INTO Dx VALUES ('J06.9', 'Cold', 'Cold', 'icd10', 1)");
        db = new DALConnectPatientsDB(folder, folder);
    }

    [Fact]
    public void ExecQueryReturnsTheRows()
    {
        var reader = db.ExecQuery("Select * from  Dx Where   ICD = 'J06.9' and CodingSystem='icd10'", db.DBOAConnstring);

        Assert.True(reader.HasRows);
        Assert.True(reader.Read());
        Assert.Equal("Cold", Convert.ToString(reader["Description"]));
        Assert.False(reader.Read());
        reader.Close();
    }

    [Fact]
    public void ExecQueryNoReturnInsertsThenUpdatesARow()
    {
        db.ExecQueryNoReturn("Insert Into Dx(ICD, Description,Description1, CodingSystem, Instance) Values('R05.1','Cough','Cough','icd10',1)", db.DBOAConnstring);
        Assert.Equal("Cough", Pad.Scalar(folder + "OA.pad", "SELECT Description FROM Dx WHERE ICD = 'R05.1'"));

        db.ExecQueryNoReturn("Update Dx set Description='Acute cough' Where ICD = 'R05.1' and CodingSystem='icd10'", db.DBOAConnstring);
        Assert.Equal("Acute cough", Pad.Scalar(folder + "OA.pad", "SELECT Description FROM Dx WHERE ICD = 'R05.1'"));
        // The expected 2 is the seeded J06.9 plus the inserted R05.1, so the update changed that
        // row instead of adding one. SQLite returns COUNT as a long.
        Assert.Equal(2L, Pad.Scalar(folder + "OA.pad", "SELECT COUNT(*) FROM Dx"));
    }

    [Fact]
    public void ExecQueryNoReturnThrowsWhenTheWriteFails()
    {
        // The first folder is new and holds no .pad file, so the insert is expected to throw
        // rather than fail silently.
        var noDatabases = new DALConnectPatientsDB(Pad.NewFolder(), folder);

        Assert.ThrowsAny<Exception>(() => noDatabases.ExecQueryNoReturn("Insert Into Dx(ICD) Values('R05.1')", noDatabases.DBOAConnstring));
    }

    [Fact]
    public void ExecQueryReturnDtReturnsOnlyTheRows()
    {
        var dt = db.ExecQueryReturnDt("SELECT ICD FROM Dx", db.DBOAConnstring);

        // Asking only for ICD must give exactly that one column and the one seeded row.
        Assert.Equal(new[] { "ICD" }, dt.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new[] { "J06.9" }, dt.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["ICD"])));
    }
}
