using TGMTcs;
using System;
using System.Data;
using System.IO;
using Xunit;

namespace FaceKYC_UI
{
    // One class, so that the tests, which share the TGMTsqlite instance, run one at a time.
    public class HistoryTests
    {
        public HistoryTests()
        {
            Program.OpenDatabase(Path.GetTempFileName());
        }

        private static DataRow Row(string query)
        {
            return TGMTsqlite.GetInstance().LoadData(query).Tables[0].Rows[0];
        }

        [Fact]
        public void SaveThenDeleteMarksTheMatchRecord()
        {
            Assert.True(new History { percent = 70, imagePath1 = "x.jpg", imagePath2 = "y.jpg", elapsed = 5 }.Save());
            History saved = new History(Row("select * from History"));
            Assert.Equal(70, saved.percent);
            Assert.True(saved.Delete());
            Assert.Equal("1", Row("select isDeleted from History").ItemArray[0].ToString());
            Assert.False(new History { id = 99 }.Delete());
        }

        [Fact]
        public void PersonWithNoAppearanceHasNoneToGetOrDelete()
        {
            Assert.Null(HistoryMgr.GetInstance().GetLastAppear("nobody"));
            Assert.Equal(0, HistoryMgr.GetInstance().DeleteAppear("nobody"));
        }

        [Fact]
        public void RowWithPercentNotANumberThrows()
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "id", "fullName", "timeAppear", "imagePath1", "imagePath2", "percent", "elapsed" })
            {
                dt.Columns.Add(column);
            }
            DataRow row = dt.Rows.Add("1", "", "2026-01-01 10:00:00", "a.jpg", "", "high", "1");
            Assert.Throws<FormatException>(() => new History(row));
        }
    }
}
