// Test helper: a fresh SQLite database made from the shipped SQL files (framework, screen, sample),
// named by IXLELIN_DB as the host names it; values always as parameters.
using System;
using System.IO;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
    public class TestDb : IDisposable
    {
        public readonly string DbName = Path.GetTempFileName();
        private UID02813AM _Model;

        public TestDb()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "src/UID02813A.sql"))) root = Path.GetDirectoryName(root);
            foreach (string file in new[] { "stubs/Ixlelin.Framework/framework.sql", "src/UID02813A.sql", "stubs/sample.sql" })
                Exec(File.ReadAllText(Path.Combine(root, file)));
            Environment.SetEnvironmentVariable("IXLELIN_DB", DbName);
        }

        public void Exec(string sql, params object[] values) { Scalar(sql, values); }

        public object Scalar(string sql, params object[] values)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DbName))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        public long Count(string table) { return (long)Scalar("SELECT COUNT(*) FROM " + table); }

        /// <summary>A document of user DEMO's security code HQ.</summary>
        public void Doc(string mmiNo, string status = "Draft", string security = "HQ", string refxNo = "")
        {
            Exec("INSERT INTO MMIHDTM (MMI_NO, COMP_CODE, ODTP_STATUS, TRANS_CODE, WH_CODE, TRANS_DATE, ODTP_CODE, REFX_NO, ZSECURITY_CODE1) "
                + "VALUES (@p0, 'C01', @p1, 'T01', 'W01', '2026-12-01 00:00:00', 'MI', @p3, @p2)", mmiNo, status, security, refxNo);
        }

        /// <summary>The model as UID02813AUI sets it up, for user DEMO in one writable transaction; the one before is closed.</summary>
        public UID02813AM Model()
        {
            Close();
            StreamContext trans = new StreamContext(DbName);
            trans.Writeable = true;
            UID02813AM model = new UID02813AM();
            model.Trans = trans;
            model.ZZLiveBlock = "DEMO-LIVE";
            model.ZZLOGON_ID = "DEMO";
            model.Initialize();
            return _Model = model;
        }

        /// <summary>Closes the last model's transaction, rolling back what it did not commit.</summary>
        public void Close()
        {
            if (_Model != null) _Model.Trans.Close();
        }

        public void Dispose()
        {
            Close();
            File.Delete(DbName);
        }
    }
}
