// Stand-in for the ERP maker's GearsLibrary and its SQL Server database: only the members that
// GProcurement uses, running its queries on PostgreSQL (stubs/start-db.sh, stubs/Gears.sql).
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace GearsLibrary
{
    public class Gears
    {
        public class GearsParameter
        {
            public string _DocNo;
            public string _TransType;
            public string _UserId;
            public string _Table;
            public int _Factor;
            public string _Connection;
        }

        public static DataTable RetriveData2(string query, string connection)
        {
            // T-SQL "EXECUTE name 'a','b'" becomes "SELECT * FROM name('a','b')"
            query = Regex.Replace(query, @"^\s*EXECUTE\s+(\w+)\s*('.*)$", "SELECT * FROM $1($2)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            DataTable dt = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(connection))
            using (NpgsqlCommand cmd = new NpgsqlCommand(query, conn))
            {
                conn.Open();
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    dt.Load(reader);
                }
            }
            return dt;
        }

        public static DataTable RetriveData3(string query, string connection)
        {
            return RetriveData2(query, connection);
        }
    }
}
