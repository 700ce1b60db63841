/*
 * Tests History, HistoryMgr and Main against SQLite. xUnit runs the constructor before each test,
 * and it points the shared TGMTsqlite instance at a new temporary file with the schema applied, so
 * each test starts from empty tables. The tests cover saving and marking a match record, recording
 * and deleting a person's appearances, the time format of ToArray, the command-line path, a person
 * with no rows, and a malformed row.
 */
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
            // Rows[0] throws IndexOutOfRangeException when the query returns no rows.
            return TGMTsqlite.GetInstance().LoadData(query).Tables[0].Rows[0];
        }

        [Fact]
        public void SaveThenDeleteMarksTheMatchRecord()
        {
            Assert.True(new History { percent = 70, imagePath1 = "x.jpg", imagePath2 = "y.jpg", elapsed = 5 }.Save());
            History saved = new History(Row("select * from History"));
            Assert.Equal(70, saved.percent);
            Assert.True(saved.Delete());
            // Delete sets isDeleted instead of removing the row, which can still be read; id 99
            // matches no row, so Delete returns false.
            Assert.Equal("1", Row("select isDeleted from History").ItemArray[0].ToString());
            Assert.False(new History { id = 99 }.Delete());
        }

        [Fact]
        public void AppearancesAreRecordedThenDeletedWithTheirImages()
        {
            string image1 = Path.GetTempFileName(), image2 = Path.GetTempFileName();
            // This unrelated record gets id 1, so that the check below can show DeleteAppear
            // leaves it unmarked.
            new History { percent = 70, elapsed = 5 }.Save();
            // The apostrophe in the person ID has to pass through the queries intact.
            HistoryMgr.GetInstance().AddAppear(image1, "O'Neil", 80, 3);
            // The pause of more than a second gives the two appearances different times at
            // one-second resolution, so GetLastAppear can pick the second.
            System.Threading.Thread.Sleep(1100);
            HistoryMgr.GetInstance().AddAppear(image2, "O'Neil", 90, 12);
            History last = HistoryMgr.GetInstance().GetLastAppear("O'Neil");
            Assert.Equal(new[] { image2, "90", "12" }, new[] { last.imagePath1, last.percent.ToString(), last.elapsed.ToString() });

            // Both appearances count, and their image files must be gone afterwards.
            Assert.Equal(2, HistoryMgr.GetInstance().DeleteAppear("O'Neil"));
            Assert.False(File.Exists(image1) || File.Exists(image2));
            Assert.Null(HistoryMgr.GetInstance().GetLastAppear("O'Neil"));
            Assert.Equal("0", Row("select isDeleted from History where id=1").ItemArray[0].ToString());
        }

        [Fact]
        public void ToArrayShowsTheTimeOnTheTwentyFourHourClock()
        {
            // The day comes before the month, and hour 14 stays 14 instead of 2.
            Assert.Equal("01/02/2026 14:30:00", new History { timeAppear = new DateTime(2026, 2, 1, 14, 30, 0) }.ToArray()[2]);
        }

        [Fact]
        public void MainRecordsAnAppearanceThenPrintsTheLast()
        {
            // Main opens db.sqlite3 relative to the current directory, so a new empty directory
            // keeps rows from earlier runs out.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Program.Main(new[] { "appear", "p1", "a.jpg", "90", "12" });
            Program.Main(new[] { "last", "p1" });
            Assert.Matches(@"^1 \|  \| \d\d/\d\d/\d{4} \d\d:\d\d:\d\d \| 90 \| a.jpg \|  \| 12$", output.ToString().Split('\n')[1].Trim());
            // Here "last" alone builds the key last1, which matches no case.
            Assert.Equal(1, Program.Main(new[] { "last" }));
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
            // The value "high" in the percent column cannot be parsed as a number.
            DataRow row = dt.Rows.Add("1", "", "2026-01-01 10:00:00", "a.jpg", "", "high", "1");
            Assert.Throws<FormatException>(() => new History(row));
        }
    }
}
