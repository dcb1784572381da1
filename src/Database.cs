using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Dapper;
using Npgsql;
using QUASAREN.Platform.Constants;

namespace QUASAREN.Platform
{
    /// <summary>
    /// The PostgreSQL database behind every service: one table per entity, its columns named as
    /// the data class members, so Dapper fills the data classes.
    /// </summary>
    public static class Database
    {
        public static string ConnectionString { get; set; }

        public static NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Runs Schema.sql, shipped inside the program, when its tables are missing.
        /// </summary>
        public static void CreateSchemaIfMissing()
        {
            using (var db = Open())
            {
                if (db.ExecuteScalar<bool>("SELECT to_regclass('testobj') IS NOT NULL"))
                    return;
                using (var stream = typeof(Database).Assembly.GetManifestResourceStream("QUASAREN.Platform.Schema.sql"))
                using (var reader = new StreamReader(stream))
                    db.Execute(reader.ReadToEnd());
            }
        }

        public static List<T> Query<T>(string sql, object param = null)
        {
            using (var db = Open())
                return db.Query<T>(sql, param).ToList();
        }

        public static T Single<T>(string sql, object param, string what)
        {
            using (var db = Open())
            {
                var found = db.Query<T>(sql, param).Take(1).ToList();
                if (found.Count == 0)
                    throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, what + " was not found.");
                return found[0];
            }
        }

        public static T Scalar<T>(string sql, object param = null)
        {
            using (var db = Open())
                return db.ExecuteScalar<T>(sql, param);
        }

        /// <summary>
        /// Runs a change on one row; none changed means the row is not there.
        /// </summary>
        public static int Execute(string sql, object param = null, string what = null)
        {
            using (var db = Open())
            {
                int rows = db.Execute(sql, param);
                if (rows == 0 && what != null)
                    throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, what + " was not found.");
                return rows;
            }
        }

        /// <summary>
        /// The data members of a Post or Put shape that were sent (not null), by name: the
        /// columns that an Insert or Update writes.
        /// </summary>
        public static Dictionary<string, object> Values(object shape)
        {
            return shape.GetType().GetProperties()
                .Where(p => p.IsDefined(typeof(DataMemberAttribute), false))
                .Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(shape)))
                .Where(v => v.Value != null)
                .ToDictionary(v => v.Key, v => v.Value);
        }

        /// <summary>
        /// Inserts a row of the values and answers its UID.
        /// </summary>
        public static int Insert(string table, IDictionary<string, object> values)
        {
            int uid = Scalar<int>(string.Format("INSERT INTO {0} ({1}) VALUES ({2}) RETURNING UID", table,
                string.Join(", ", values.Keys), string.Join(", ", values.Keys.Select(k => "@" + k))),
                new DynamicParameters(values));
            Services.DiagnosticsSvc.Audit(PlatformAuditEventCode.ObjectCreate, table, uid);
            return uid;
        }

        /// <summary>
        /// Changes only the columns among the values; an unknown uid answers 404.
        /// </summary>
        public static void Update(string table, int uid, IDictionary<string, object> values, string what)
        {
            if (values.Count == 0)
            {
                Single<int>("SELECT UID FROM " + table + " WHERE UID = @UID", new { UID = uid }, what);
                return;
            }
            var parameters = new DynamicParameters(values);
            parameters.Add("UID", uid);
            Execute(string.Format("UPDATE {0} SET {1} WHERE UID = @UID", table,
                string.Join(", ", values.Keys.Select(k => k + " = @" + k))), parameters, what);
            Services.DiagnosticsSvc.Audit(PlatformAuditEventCode.ObjectUpdate, table, uid);
        }

        /// <summary>
        /// The row of the table with the UID of a path value; an unknown one answers 404.
        /// </summary>
        public static T Get<T>(string table, string uid, string what)
        {
            return Single<T>("SELECT * FROM " + table + " WHERE UID = @UID", new { UID = UID(uid, what) }, what + " " + uid);
        }

        /// <summary>
        /// Deletes the row of the table with the UID of a path value; an unknown one answers 404.
        /// </summary>
        public static void Delete(string table, string uid, string what)
        {
            Execute("DELETE FROM " + table + " WHERE UID = @UID", new { UID = UID(uid, what) }, what + " " + uid);
            Services.DiagnosticsSvc.Audit(PlatformAuditEventCode.ObjectDelete, table, uid);
        }

        /// <summary>
        /// A Guid from a path or query value.
        /// </summary>
        public static Guid Guid(string value, string what)
        {
            Guid guid;
            if (!System.Guid.TryParse(value, out guid))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, what + " must be a Guid: " + value);
            return guid;
        }

        /// <summary>
        /// A UID from a path or query value.
        /// </summary>
        public static int UID(string value, string what)
        {
            int uid;
            if (!int.TryParse(value, out uid))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, what + " must be a number: " + value);
            return uid;
        }

        /// <summary>
        /// An optional UID filter: null when it was not sent.
        /// </summary>
        public static int? OptionalUID(string value, string what)
        {
            return string.IsNullOrEmpty(value) ? (int?)null : UID(value, what);
        }

        /// <summary>
        /// An optional Guid filter: null when it was not sent.
        /// </summary>
        public static Guid? OptionalGuid(string value, string what)
        {
            return string.IsNullOrEmpty(value) ? (Guid?)null : Guid(value, what);
        }
    }

    /// <summary>
    /// The WHERE clause of a search: each filter that was sent adds its condition and its value as
    /// a parameter; Page adds OFFSET and LIMIT (take 0: all).
    /// </summary>
    public class Filter
    {
        private readonly List<string> m_conditions = new List<string>();
        public readonly DynamicParameters Params = new DynamicParameters();

        public Filter Add(string condition, string name, object value)
        {
            if (value == null || value as string == "")
                return this;
            m_conditions.Add(condition);
            Params.Add(name, value);
            return this;
        }

        /// <summary>
        /// The rows from begin to end, a bound that was not sent binding nothing: those whose last
        /// time is not before begin and whose first time is not after end.
        /// </summary>
        public Filter Window(string first, string last, DateTime begin, DateTime end)
        {
            return Add(last + " >= @Begin", "Begin", begin == DateTime.MinValue ? null : (object)begin)
                .Add(first + " <= @End", "End", end == DateTime.MinValue ? null : (object)end);
        }

        public Filter Window(string column, DateTime begin, DateTime end)
        {
            return Window(column, column, begin, end);
        }

        public string Where
        {
            get { return m_conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", m_conditions); }
        }

        public string Page(int skip, int take)
        {
            Params.Add("Skip", Math.Max(0, skip));
            Params.Add("Take", take > 0 ? take : (int?)null);
            return " OFFSET @Skip LIMIT @Take";
        }
    }
}
