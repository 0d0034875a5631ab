// Stand-in for the maker's framework utilities (Ixlelin.Framework.Util), written from their callers.
// 代用品：共用工具。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Mono.Data.Sqlite;

namespace Ixlelin.Framework.Util
{
    /// <summary>A business error: the field (Name), the error code (Logistic) and the value (Refx).</summary>
    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic) : this(name, logistic, "") { }

        public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }

        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>The SQLite file named by the environment variable IXLELIN_DB.</summary>
        public static string DbName()
        {
            return Environment.GetEnvironmentVariable("IXLELIN_DB") ?? "";
        }

        /// <summary>The value of the current request, "" when absent.</summary>
        public static string XRequest(string name)
        {
            HttpContext context = HttpContext.Current;
            return context == null ? "" : context.Request[name] ?? "";
        }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + ": " + message);
        }

        public static void Error(string file, object message)
        {
            Console.Error.WriteLine(file + ": " + message);
        }
    }

    /// <summary>A set of named values.</summary>
    public class VContexts
    {
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string this[string name]
        {
            get { return getValue(name); }
            set { _Values[name] = value ?? ""; }
        }

        public int Count { get { return _Values.Count; } }
        public IEnumerable<string> Keys { get { return _Values.Keys; } }

        public string getValue(string name)
        {
            string value;
            return _Values.TryGetValue(name, out value) ? value : "";
        }

        public int getInteger(string name)
        {
            int value;
            return int.TryParse(getValue(name), out value) ? value : 0;
        }

        public bool getBoolean(string name)
        {
            return new[] { "Y", "YES", "1", "TRUE" }.Contains(getValue(name).ToUpperInvariant());
        }
    }

    /// <summary>Runs the stand-in's own SQL, values always as parameters (@p0, @p1, ...).</summary>
    internal static class ZZData
    {
        public static List<VContexts> Rows(StreamContext trans, string text, params object[] values)
        {
            List<VContexts> rows = new List<VContexts>();
            using (SqliteDataReader reader = trans.Command(Sql(text, values)).ExecuteReader())
            {
                while (reader.Read())
                {
                    VContexts row = new VContexts();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static VContexts Row(StreamContext trans, string text, params object[] values)
        {
            return Rows(trans, text, values).FirstOrDefault() ?? new VContexts();
        }

        public static void Execute(StreamContext trans, string text, params object[] values)
        {
            trans.Command(Sql(text, values)).ExecuteNonQuery();
        }

        private static SQLText Sql(string text, object[] values)
        {
            SQLText sql = new SQLText();
            foreach (object value in values) sql.Add(value);
            sql.Text = text;
            return sql;
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        /// <summary>"" for null and MinValue, a date as yyyy-MM-dd.</summary>
        public string ToString(object value)
        {
            if (value is DateTime)
                return (DateTime)value == DateTime.MinValue ? "" : ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>MinValue when empty or not a date.</summary>
        public DateTime ToDateTime(string text)
        {
            DateTime value;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Splits "key=value|key=value" text, each part Base64-decoded when asked.</summary>
    public class Spliter
    {
        private readonly string _Text;
        private readonly VContexts _Values = new VContexts();

        public Spliter(string text) { _Text = text ?? ""; }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        public string this[string key] { get { return _Values.getValue(key); } }

        public void Split()
        {
            foreach (string part in _Text.Split(Separator))
            {
                string pair = part;
                if (DecodeBase64)
                {
                    try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(part)); }
                    catch (FormatException) { continue; }
                }
                string[] kv = pair.Split(new[] { Separatorb }, 2);
                if (kv.Length == 2) _Values[kv[0]] = kv[1];
            }
        }
    }

    /// <summary>A result set: declared columns and rows, each row with its key (PK_DATA).</summary>
    public class Wxf
    {
        public class Row
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public string PK_DATA = "";
        }

        public readonly List<AttributeMapping> Columns = new List<AttributeMapping>();
        public readonly List<Row> Rows = new List<Row>();
        private Row _Row = new Row();

        public void XDeclareStart()
        {
            Columns.Clear();
            Rows.Clear();
        }

        public void XDeclare(AttributeMapping mapping) { Columns.Add(mapping); }
        public void XDeclareFinal() { }
        public void AddNew() { _Row = new Row(); }

        public object this[string name]
        {
            get { object value; return _Row.Values.TryGetValue(name, out value) ? value : null; }
            set { _Row.Values[name] = value; }
        }

        public string PK_DATA
        {
            get { return _Row.PK_DATA; }
            set { _Row.PK_DATA = value; }
        }

        public void Update() { Rows.Add(_Row); }
    }
}
