// Stand-in for the maker's data layer (Dot.StreamObject), written from its callers: entities mapped by
// AttributeMapping onto SQLite tables through Mono.Data.Sqlite. 代用品：資料存取層（SQLite）。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    /// <summary>Maps a property onto a table column; also describes a query column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        private string _Name;
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string Name
        {
            get { return _Name ?? ColumnName; }
            set { _Name = value; }
        }
    }

    /// <summary>An entity; Verified once read from or saved to the database.</summary>
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
        public static bool IsNullOrEmpty(DateTime value) { return value == DateTime.MinValue; }
    }

    /// <summary>An SQL text with its parameter values (@p0, @p1, ...).</summary>
    public class SQLText
    {
        public string Text = "";
        public readonly List<object> Values = new List<object>();

        /// <summary>Adds a value and gives its parameter name.</summary>
        public string Add(object value)
        {
            Values.Add(value);
            return "@p" + (Values.Count - 1);
        }

        /// <summary>A table or column name reaches SQL only when it is a plain identifier, optionally TABLE.COLUMN.</summary>
        public static string Name(string name)
        {
            if (!Regex.IsMatch(name ?? "", @"^[A-Za-z_]\w*(\.[A-Za-z_]\w*)?$"))
                throw new ArgumentException("Not a plain name: " + name);
            return name;
        }
    }

    /// <summary>All of its own terms AND (any one of its non-empty child groups).</summary>
    public class Condition
    {
        private readonly List<Tuple<string, string, object>> _Terms = new List<Tuple<string, string, object>>();
        private readonly List<Condition> _Children = new List<Condition>();

        public void Equals(string column, object value) { _Terms.Add(Tuple.Create(column, "=", value)); }
        public void GreaterThan(string column, object value) { _Terms.Add(Tuple.Create(column, ">", value)); }
        public void LessThan(string column, object value) { _Terms.Add(Tuple.Create(column, "<", value)); }

        /// <summary>The column contains the text; an empty column name adds nothing.</summary>
        public void Expression(string column, string text)
        {
            if (!string.IsNullOrEmpty(column)) _Terms.Add(Tuple.Create(column, "LIKE", (object)("%" + text + "%")));
        }

        public Condition NewCondition()
        {
            Condition child = new Condition();
            _Children.Add(child);
            return child;
        }

        /// <summary>The condition as SQL, "" when it holds nothing.</summary>
        public string Build(SQLText sql)
        {
            List<string> parts = _Terms.Select(t => SQLText.Name(t.Item1) + " " + t.Item2 + " " + sql.Add(StreamContext.ToDb(t.Item3))).ToList();
            List<string> any = _Children.Select(c => c.Build(sql)).Where(s => s != "").ToList();
            if (any.Count > 0) parts.Add("(" + string.Join(" OR ", any) + ")");
            return parts.Count == 0 ? "" : "(" + string.Join(" AND ", parts) + ")";
        }
    }

    public class CriteriaRetrieve
    {
        private readonly Condition _Condition = new Condition();
        private readonly List<string> _OrderBy = new List<string>();

        public CriteriaRetrieve(Type entityType) { EntityType = entityType; }

        public Type EntityType { get; private set; }
        /// <summary>Rows read at most, 0 = no limit.</summary>
        public int Top { get; set; }

        /// <summary>The root condition.</summary>
        public Condition NewCondition() { return _Condition; }

        public void OrderBy(string column, bool ascending)
        {
            _OrderBy.Add(SQLText.Name(column) + (ascending ? " ASC" : " DESC"));
        }

        internal SQLText Select(string columns, string table)
        {
            SQLText sql = new SQLText();
            string where = _Condition.Build(sql);
            sql.Text = "SELECT " + columns + " FROM " + table + (where == "" ? "" : " WHERE " + where)
                + (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
                + (Top > 0 ? " LIMIT " + Top : "");
            return sql;
        }
    }

    /// <summary>A connection to the SQLite file dbName; Writeable begins a transaction.</summary>
    public class StreamContext
    {
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        private bool _Writeable;

        public StreamContext(string dbName) { DbName = dbName; }

        public string DbName { get; private set; }

        public bool Writeable
        {
            get { return _Writeable; }
            set
            {
                _Writeable = value;
                if (value && _Transaction == null) _Transaction = Connection.BeginTransaction();
            }
        }

        private SqliteConnection Connection
        {
            get
            {
                if (_Connection == null)
                {
                    _Connection = new SqliteConnection("Data Source=" + DbName + ";Default Timeout=30");
                    _Connection.Open();
                }
                return _Connection;
            }
        }

        /// <summary>Commits and begins the next transaction.</summary>
        public void Commit()
        {
            if (_Transaction == null) return;
            _Transaction.Commit();
            _Transaction = Connection.BeginTransaction();
        }

        public void RollBack()
        {
            if (_Transaction == null) return;
            _Transaction.Rollback();
            _Transaction = _Writeable ? Connection.BeginTransaction() : null;
        }

        /// <summary>Rolls back what is uncommitted and closes.</summary>
        public void Close()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
            if (_Connection != null) _Connection.Close();
            _Connection = null;
        }

        internal SqliteCommand Command(SQLText sql)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.Transaction = _Transaction;
            command.CommandText = sql.Text;
            for (int i = 0; i < sql.Values.Count; i++) command.Parameters.AddWithValue("@p" + i, sql.Values[i] ?? DBNull.Value);
            return command;
        }

        /// <summary>The primary key columns of a table, as SQLite reports them.</summary>
        internal List<string> Keys(string table)
        {
            SQLText sql = new SQLText();
            sql.Text = "SELECT name FROM pragma_table_info(" + sql.Add(table) + ") WHERE pk > 0 ORDER BY pk";
            List<string> keys = new List<string>();
            using (SqliteDataReader reader = Command(sql).ExecuteReader())
                while (reader.Read()) keys.Add(reader.GetString(0));
            return keys;
        }

        internal static object ToDb(object value)
        {
            if (value is DateTime)
                return (DateTime)value == DateTime.MinValue ? (object)DBNull.Value
                    : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return value ?? DBNull.Value;
        }

        private static object FromDb(object value, Type type)
        {
            bool empty = value == null || value is DBNull;
            if (type == typeof(DateTime))
                return empty || value.ToString() == "" ? DateTime.MinValue
                    : value is DateTime ? value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            if (type == typeof(int)) return empty ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return empty ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static List<KeyValuePair<PropertyInfo, AttributeMapping>> Mappings(Type type)
        {
            return type.GetProperties()
                .Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping))))
                .Where(m => m.Value != null).ToList();
        }

        private static string Columns(Type type)
        {
            return string.Join(", ", Mappings(type).Select(m => SQLText.Name(m.Value.ColumnName)));
        }

        private static string Table(Type type) { return SQLText.Name(Mappings(type)[0].Value.TableName); }

        private static void Fill(EntityObject entity, SqliteDataReader reader)
        {
            foreach (KeyValuePair<PropertyInfo, AttributeMapping> m in Mappings(entity.GetType()))
                m.Key.SetValue(entity, FromDb(reader[m.Value.ColumnName], m.Key.PropertyType), null);
            entity.Verified = true;
        }

        /// <summary>"K1 = @p AND K2 = @p" for the entity's key.</summary>
        private string KeyWhere(EntityObject entity, SQLText sql)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings = Mappings(entity.GetType());
            return string.Join(" AND ", Keys(Table(entity.GetType())).Select(k =>
                k + " = " + sql.Add(ToDb(mappings.First(m => m.Value.ColumnName == k).Key.GetValue(entity, null)))));
        }

        /// <summary>Reads the row with the entity's key into it (Verified when found).</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            SQLText sql = new SQLText();
            string where = KeyWhere(entity, sql);
            sql.Text = "SELECT " + Columns(entity.GetType()) + " FROM " + Table(entity.GetType()) + " WHERE " + where;
            using (SqliteDataReader reader = Command(sql).ExecuteReader())
                if (reader.Read()) Fill(entity, reader);
        }

        /// <summary>The first matching entity, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            int top = criteria.Top;
            criteria.Top = 1;
            List<EntityObject> found = RetrieveEntitys(criteria);
            criteria.Top = top;
            return found.FirstOrDefault();
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            Type type = criteria.EntityType;
            List<EntityObject> found = new List<EntityObject>();
            using (SqliteDataReader reader = Command(criteria.Select(Columns(type), Table(type))).ExecuteReader())
            {
                while (reader.Read())
                {
                    EntityObject entity = (EntityObject)Activator.CreateInstance(type);
                    Fill(entity, reader);
                    found.Add(entity);
                }
            }
            return found;
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria)
        {
            return RetrieveEntitys(criteria).Cast<T>().ToList();
        }

        /// <summary>UPDATE by key when Verified, else INSERT (then Verified).</summary>
        public void SaveChanges(EntityObject entity)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings = Mappings(entity.GetType());
            SQLText sql = new SQLText();
            if (entity.Verified)
            {
                string set = string.Join(", ", mappings.Select(m => SQLText.Name(m.Value.ColumnName) + " = " + sql.Add(ToDb(m.Key.GetValue(entity, null)))));
                sql.Text = "UPDATE " + Table(entity.GetType()) + " SET " + set + " WHERE " + KeyWhere(entity, sql);
            }
            else
            {
                string values = string.Join(", ", mappings.Select(m => sql.Add(ToDb(m.Key.GetValue(entity, null)))));
                sql.Text = "INSERT INTO " + Table(entity.GetType()) + " (" + Columns(entity.GetType()) + ") VALUES (" + values + ")";
            }
            Command(sql).ExecuteNonQuery();
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            SQLText sql = new SQLText();
            string where = KeyWhere(entity, sql);
            sql.Text = "DELETE FROM " + Table(entity.GetType()) + " WHERE " + where;
            Command(sql).ExecuteNonQuery();
        }
    }

    /// <summary>Reads the rows of an SQL text one at a time.</summary>
    public class QueryRows
    {
        private readonly StreamContext _Trans;
        private SqliteDataReader _Reader;
        private int _Read;

        public QueryRows(StreamContext trans) { _Trans = trans; }

        public SQLText CommandText { get; set; }
        /// <summary>Rows read at most, 0 = all.</summary>
        public int Top { get; set; }
        public bool EOF { get; private set; }

        public void Open()
        {
            _Reader = _Trans.Command(CommandText).ExecuteReader();
            _Read = 0;
            MoveNext();
        }

        public void MoveNext()
        {
            EOF = (Top > 0 && _Read >= Top) || !_Reader.Read();
            _Read++;
        }

        /// <summary>The current row's value of column i (null for NULL).</summary>
        public object this[int i]
        {
            get { return _Reader.IsDBNull(i) ? null : _Reader.GetValue(i); }
        }

        public void Close()
        {
            if (_Reader != null) _Reader.Close();
        }
    }
}
