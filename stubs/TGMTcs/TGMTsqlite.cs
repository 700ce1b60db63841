// Stand-in for the TGMTcs library, which no package registry serves: only the members that
// FaceKYC_UI calls, plus Open, which picks the SQLite file. Mono.Data.Sqlite does the SQL work.
using System.Data;
using Mono.Data.Sqlite;

namespace TGMTcs
{
    class TGMTsqlite
    {
        private static TGMTsqlite m_instance = null;
        private SqliteConnection m_connection = null;

        public static TGMTsqlite GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TGMTsqlite();
            }
            return m_instance;
        }

        public void Open(string filePath)
        {
            if (m_connection != null)
            {
                m_connection.Dispose();
            }
            m_connection = new SqliteConnection("Data Source=" + filePath);
            m_connection.Open();
        }

        // Returns the number of rows changed.
        public int ExecuteNonQuery(string query)
        {
            using (SqliteCommand command = new SqliteCommand(query, m_connection))
            {
                return command.ExecuteNonQuery();
            }
        }

        // The values stand for @p0, @p1, ... in the query; the rows come in Tables[0].
        public DataSet LoadData(string query, params object[] values)
        {
            using (SqliteCommand command = new SqliteCommand(query, m_connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                DataSet ds = new DataSet();
                new SqliteDataAdapter(command).Fill(ds);
                return ds;
            }
        }
    }
}
