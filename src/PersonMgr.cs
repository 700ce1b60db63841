using TGMTcs;
using System.Data;

namespace FaceKYC_UI
{
    class PersonMgr
    {
        // The person's row of table Person, or null when there is none.
        public static DataRow GetPerson(string personID)
        {
            DataTable dt = TGMTsqlite.GetInstance().LoadData("select * from Person where personID=@p0", personID).Tables[0];
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }
    }
}
