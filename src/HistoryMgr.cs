/*
 * Stores and reads appearance records through the TGMTsqlite singleton. It builds SQL text by
 * string formatting and doubles single quotes with EscapeSql. History maps one result row to typed
 * fields, and it can insert itself into the History table or soft-delete itself by setting
 * isDeleted in a named table. HistoryMgr is a lazily created singleton. It inserts Appear rows,
 * fetches a person's newest non-deleted Appear row, and soft-deletes all of a person's Appear rows
 * after removing their image files.
 */
using TGMTcs;
using System;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows.Forms;


namespace FaceKYC_UI
{
    class History
    {
        public int id { get; set; }
        public string fullName { get; set; }
        [DisplayName("Thời gian")]
        public DateTime timeAppear { get; set; }
        public int percent { get; set; }
        public string imagePath1 { get; set; }
        public string imagePath2 { get; set; }
        public int elapsed { get; set; }
        public History() {}
        /// <summary>
        /// Every column is read through ToString and parsed, so the row must carry all seven
        /// columns. A missing column, or an id, percent or elapsed value that is not an integer,
        /// makes the indexer or the parse call throw.
        /// </summary>
        public History(DataRow row)
        {
            id = int.Parse(row["id"].ToString());
            fullName = row["fullName"].ToString();
            timeAppear = DateTime.Parse(row["timeAppear"].ToString());
            imagePath1 = row["imagePath1"].ToString();
            imagePath2 = row["imagePath2"].ToString();
            percent = int.Parse(row["percent"].ToString());
            elapsed = int.Parse(row["elapsed"].ToString());
        }
        public History(Appear a)
        {
        }
        public bool Save()
        {
            // The stored time is the moment of saving, not timeAppear. The yyyy-MM-dd HH:mm:ss
            // text sorts alphabetically in time order, for example 2023-01-09 before 2023-01-10.
            string query = string.Format("INSERT INTO History({0}, {1}, {2}, {3}, {4}) VALUES('{5}','{6}','{7}','{8}','{9}')", "timeAppear", "percent", "imagePath1", "imagePath2", "elapsed",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), percent, EscapeSql(imagePath1), EscapeSql(imagePath2), elapsed);
            // Returns true only when ExecuteNonQuery reports more than zero affected rows.
            return (TGMTsqlite.GetInstance().ExecuteNonQuery(query) > 0);
        }

        public bool Delete(string table = "History")
        {
            // Placeholder {1} is the table and {0} the id. The row stays in place and is only
            // flagged as deleted.
            string query = string.Format("UPDATE {1} set isDeleted='1' where id='{0}'", this.id, table);
            return (TGMTsqlite.GetInstance().ExecuteNonQuery(query) > 0);
        }

        public string[] ToArray()
        {
            // Dates are shown as dd/MM/yyyy here, unlike the year-first format used in queries.
            return new string[] { this.id.ToString(), this.fullName, this.timeAppear.ToString("dd/MM/yyyy HH:mm:ss"), this.percent.ToString(), imagePath1, imagePath2, this.elapsed.ToString() };
        }

        internal static string EscapeSql(string value)
        {
            // Doubling each quote keeps the value inside its '...' literal, so O'Neil becomes
            // O''Neil. Null stays null, and string.Format or concatenation then writes it as empty
            // text.
            return value == null ? null : value.Replace("'", "''");
        }
    }

    class HistoryMgr
    {
        private static HistoryMgr m_instance = null;

        public static HistoryMgr GetInstance()
        {
            // The instance is created on the first call and reused afterwards.
            if (m_instance == null)
            {
                m_instance = new HistoryMgr();
            }
            return m_instance;
        }

        /*
         * personID - id của họ
         * percent - % tương đồng
         * imagePath - file path ảnh
         */
        public void AddAppear(string imagePath, string personID, int percent, int elapsed)
        {
            DateTime date = DateTime.Now;
            string InsertCols = "personID, " + "timeAppear, " + "percent, " + "imagePath1, " + "elapsed";
            // Every value is wrapped in quotes, numbers included. Only personID and imagePath pass
            // through EscapeSql.
            string ParamCols = "'" + History.EscapeSql(personID) + "'" + ",'" + date.ToString("yyyy-MM-dd HH:mm:ss") + "'" + ",'" + percent + "'" + ",'" + History.EscapeSql(imagePath) + "'" + ",'" + elapsed + "'";
            
            string query = "INSERT INTO Appear(" + InsertCols + ") VALUES(" + ParamCols + ")";
            if(TGMTsqlite.GetInstance().ExecuteNonQuery(query) > 0)
            {
                PersonMgr.GetPerson(personID);
            }
        }

        public History GetLastAppear(string personID)
        {
            // Sorting newest first puts the latest appearance in the first row.
            string query = string.Format("select * from {0} where personID='{1}' and isDeleted='0' order by timeAppear desc", "Appear", History.EscapeSql(personID));
            DataSet ds = TGMTsqlite.GetInstance().LoadData(query);
            if (ds == null)
            {
                return null;
            }
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            // The loop returns during its first pass, so only the newest row is turned into a
            // History.
            foreach (DataRow row in dt.Rows)
            {
                return new History(row);
            }
            return null;
        }

        public int DeleteAppear(string personID)
        {
            string query = string.Format("select * from {0} where personID='{1}' and isDeleted='0'", "Appear", History.EscapeSql(personID));
            DataSet ds = TGMTsqlite.GetInstance().LoadData(query);
            if (ds == null)
            {
                return 0;
            }
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count == 0)
            {
                return 0;
            }
            int count = 0;
            foreach (DataRow row in dt.Rows)
            {
                History history = new History(row);
                // File.Exists returns false for a null, empty or absent path, so rows without a
                // second image skip that deletion.
                if(System.IO.File.Exists(history.imagePath1))
                {
                    System.IO.File.Delete(history.imagePath1);
                }
                if (System.IO.File.Exists(history.imagePath2))
                {
                    System.IO.File.Delete(history.imagePath2);
                }
                // The files are removed before the row is flagged. The count rises only when the
                // soft delete reports a changed row.
                if (history.Delete("Appear"))
                {
                    count++;
                }
            }
            // This counts flagged rows, not deleted files.
            return count;
        }
    }
}
