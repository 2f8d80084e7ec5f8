/*
 * Provides the data layer: typed cell readers for DataRow, file paths under a per-user application
 * data folder, a shared SQLite wrapper and a check of a license file. Database keeps one open
 * connection, set by SetConnection. Execute, ExecuteWithParameters and QueryTable all rely on that
 * connection. On failure they store the message plus the SQL in Error and show a message box
 * instead of throwing. LicenseChecker reads the license file from the AppPaths location, splits it
 * on a colon and compares the second part with a value derived from the current user name;
 * GetLicensedUser returns the first part only when that check passes.
 */
using RenneVan;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace TextInflate.Services
{
    public static class DataRowExtensions
    {
        /// <summary>
        /// Each getter turns the cell into text with ToString and parses that with ValueParser, so
        /// it does not depend on the type the provider stored; a DBNull cell becomes an empty
        /// string before parsing.
        /// </summary>
        public static int GetInt(this DataRow dr, int index) { return ValueParser.StringToInt32(dr.ItemArray[index].ToString()); }
        public static double GetDouble(this DataRow dr, int index) { return ValueParser.StringToDouble(dr.ItemArray[index].ToString()); }
        public static long GetLong(this DataRow dr, int index) { return ValueParser.StringToInt64(dr.ItemArray[index].ToString()); }
        /// <summary>
        /// Any nonzero integer reads as true, for example 2 or -1; only 0 gives false.
        /// </summary>
        public static bool GetBool(this DataRow dr, int index)
        {
            int number = dr.GetInt(index);
            if (number != 0) return true;
            return false;
        }
        public static float GetFloat(this DataRow dr, int index) { return ValueParser.StringTofloat(dr.ItemArray[index].ToString()); }
        public static string GetString(this DataRow dr, int index) { return dr.ItemArray[index].ToString(); }
        /// <summary>
        /// Guid.Parse throws FormatException on text that is not a GUID, including an empty cell.
        /// </summary>
        public static Guid GetGuid(this DataRow dr, int index) { return Guid.Parse(dr.ItemArray[index].ToString()); }
    }

    public static class AppPaths
    {
        /// <summary>
        /// The paths below are rebuilt from this folder on every read, so each one follows whatever
        /// PathResolver returns at that moment.
        /// </summary>
        public static string AppDataFolder { get { return PathResolver.GetAppData("Text Inflate"); } }
        public static string SettingsFile { get { return Path.Combine(AppDataFolder, "settings.json"); } }
        public static string WordsFile { get { return Path.Combine(AppDataFolder, "words.data"); } }
        public static string dataLicensePath { get { return Path.Combine(AppDataFolder, "app.data"); } }
    }

    public class Database
    {
        /// <summary>
        /// Created lazily by GetInstance; the public constructor still lets code build separate
        /// instances, each with its own connection.
        /// </summary>
        private static Database Instance;

        public string Error { get { return _Error; } }

        /// <summary>
        /// Cleared at the start of every command or query, then set to the exception message
        /// followed by the SQL when that call fails.
        /// </summary>
        private string _Error;

        private string _DataSource;
        private SQLiteConnection m_conn;

        public Database()
        {
        }

        public static Database GetInstance()
        {
            if (Instance == null)
            {
                Instance = new Database();
            }
            return Instance;
        }

        public void SetConnection(string dataSource)
        {
            _DataSource = dataSource;
            // Changes the working directory for the whole process to the database's folder, which
            // affects every later relative path.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(_DataSource));
            m_conn = new SQLiteConnection("Data Source=" + _DataSource + ";Version=3;New=True;Compress=True;");
            m_conn.Open();
        }

        public void CloseConnection()
        {
            m_conn.Close();
        }

        public bool Execute(string sql)
        {
            try
            {
                _Error = "";
                using (SQLiteCommand cmd = m_conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception exp)
            {
                _Error = exp.Message + ": " + sql;
                System.Windows.MessageBox.Show(_Error, "DB Error");
                return false;
            }
            return true;
        }

        public bool ExecuteWithParameters(string sql, NameValueCollection parameters)
        {
            try
            {
                _Error = "";
                using (SQLiteCommand cmd = m_conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // Unlike QueryTable, parameters is not null-checked here, so a null collection
                    // lands in the catch block and returns false; each key is added as a named
                    // parameter matching a name in the SQL.
                    foreach (var key in parameters.AllKeys)
                    {
                        cmd.Parameters.AddWithValue(key, parameters[key]);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception exp)
            {
                _Error = exp.Message + ": " + sql;
                System.Windows.MessageBox.Show(_Error, "DB Error");
                return false;
            }
            return true;
        }

        public DataTable QueryTable(string sql, NameValueCollection parameters)
        {
            try
            {
                _Error = "";
                DataTable data = new DataTable();
                using (SQLiteCommand cmd = m_conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    if (parameters != null)
                    {
                        foreach (var key in parameters.AllKeys)
                        {
                            cmd.Parameters.AddWithValue(key, parameters[key]);
                        }
                    }
                    // The adapter fills a DataSet and only its first table is returned, so with
                    // several result sets only the first one reaches the caller.
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    data = ds.Tables[0];
                }
                return data;
            }
            catch (Exception exp)
            {
                _Error = exp.Message + ": " + sql;
                System.Windows.MessageBox.Show(_Error, "DB Error");
                // Callers must check for null, because a failed query gives no table rather than
                // an empty one.
                return null;
            }
        }
    }

    public class LicenseChecker
    {
        public static string ReadLicenseFile()
        {
            if (System.IO.File.Exists(AppPaths.dataLicensePath))
            {
                return System.IO.File.ReadAllText(AppPaths.dataLicensePath);
            }
            else return "";
        }

        public static bool IsLicenseValid()
        {
            // The expected value is ValueParser.SHA256 applied to the user name in lower case
            // followed by the same name in upper case; user "Ann" gives the input "annANN".
            string validstring = ValueParser.SHA256(System.Environment.UserName.ToLower() + System.Environment.UserName.ToUpper());
            // A missing file reads as "", which splits into one element and fails the length
            // check; text with more than one colon fails it too.
            string[] arry = ReadLicenseFile().Split(':');
            if (arry.Length == 2)
            {
                if (arry[1] == validstring)
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetLicensedUser()
        {
            if (IsLicenseValid())
            {
                // The file is read and split again here because IsLicenseValid returns only a
                // bool.
                string[] arry = LicenseChecker.ReadLicenseFile().Split(':');
                if (arry.Length == 2)
                {
                    return arry[0];
                }
            }
            return "";
        }
    }
}
