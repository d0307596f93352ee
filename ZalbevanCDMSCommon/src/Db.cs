/*
 * Calls MariaDB stored procedures and converts the values they return. Every public call ends in
 * Fill, which loads all result sets into a DataSet, or in Execute, which returns one integer. Both
 * open a fresh connection and have BuildCommand normalise the procedure name. BuildCommand then
 * reads the procedure's declared parameters from information_schema, cached in procParams per
 * database and name, and matches the caller's DbParams to them by name. Declared parameters the
 * caller left out are sent as NULL, and output values are copied back afterwards. DbPf04 runs the
 * same two paths against its own connection string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using MySqlConnector;
using Newtonsoft.Json;

namespace Zalbevan.CDMS.Repository
{
    /// <summary>
    /// Calls the stored procedures of the CDMS database (MariaDB through MySqlConnector) and
    /// converts the values read from their results.
    /// A procedure named [dbo].[x] is called as x. Parameters are passed by the callers' @names;
    /// one the procedure declares but the caller omits is passed as NULL. A Structured value (a
    /// DataTable) travels as a JSON array of row objects. Output parameters are OUT/INOUT and
    /// their values are written back into the callers' DbParam.
    /// </summary>
    public static class Db
    {
        /// <summary>
        /// Read once when the type is first used: appSettings wins over connectionStrings, and the
        /// field is null when neither has "CDMS". DbPf04 copies this value at its own
        /// initialisation, so a later assignment here does not reach it.
        /// </summary>
        public static string connectionString = ConfigurationManager.AppSettings["CDMS"]
            ?? ConfigurationManager.ConnectionStrings["CDMS"]?.ConnectionString;

        /// <summary>
        /// One row of information_schema.PARAMETERS: Name has no @, and Mode holds IN, OUT or
        /// INOUT.
        /// </summary>
        private class ProcParam
        {
            public string Name;
            public string Mode;
        }

        /// <summary>
        /// Keyed by "database.lowercasename" and shared by all threads. An entry is never removed,
        /// so a changed parameter list is seen only by a new process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<ProcParam>> procParams = new ConcurrentDictionary<string, List<ProcParam>>();

        #region Calls

        /// <summary>
        /// Uses Common.CmdTimeout, because the null timeout falls back to it in BuildCommand.
        /// </summary>
        public static DataSet GetDataSet(string spName, params DbParam[] parms)
        {
            return Fill(connectionString, spName, parms, null);
        }

        public static DataSet GetDataSet(string spName, DbParam[] parms, int commandTimeout)
        {
            return Fill(connectionString, spName, parms, commandTimeout);
        }

        /// <summary>
        /// Returns the first result set, or null when the procedure selects nothing.
        /// </summary>
        public static DataTable GetDataTable(string spName, params DbParam[] parms)
        {
            DataSet ds = GetDataSet(spName, parms);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        public static DataTable GetDataTable(string spName, DbParam[] parms, int commandTimeout)
        {
            DataSet ds = GetDataSet(spName, parms, commandTimeout);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>
        /// Returns the first row of the first result set, or null when there is none.
        /// </summary>
        public static DataRow GetDataRow(string spName, params DbParam[] parms)
        {
            DataTable dt = GetDataTable(spName, parms);
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        public static DataRow GetDataRow(string spName, DbParam[] parms, int commandTimeout)
        {
            DataTable dt = GetDataTable(spName, parms, commandTimeout);
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// Runs the procedure and returns the first value of its first result (the id or result
        /// code the procedure selects), or the number of rows it changed when it selects nothing.
        /// </summary>
        public static int Insert(string spName, params DbParam[] parms)
        {
            return Execute(connectionString, spName, parms, null);
        }

        /// <summary>As Insert(spName, parms). isSP and returnId are kept for the callers: the call is always a procedure and the value returned is the one described there.</summary>
        public static int Insert(string spName, DbParam[] parms, bool isSP = true, int commandTimeout = 0, bool returnId = false)
        {
            return Execute(connectionString, spName, parms, commandTimeout > 0 ? commandTimeout : (int?)null);
        }

        /// <summary>
        /// isSP has no effect, and the return value is the same as Insert's.
        /// </summary>
        public static int Update(string spName, DbParam[] parms, bool isSP, int commandTimeout = 0)
        {
            return Execute(connectionString, spName, parms, commandTimeout > 0 ? commandTimeout : (int?)null);
        }

        /// <summary>
        /// The table is the only parameter sent by the caller; every other declared parameter goes
        /// as NULL.
        /// </summary>
        public static int BulkInstert(string spName, DataTable table, string tableParamName)
        {
            return Execute(connectionString, spName, WithTable(null, table, tableParamName), null);
        }

        public static int BulkInstert2(string spName, DataTable table, string tableParamName, int commandTimeout)
        {
            return Execute(connectionString, spName, WithTable(null, table, tableParamName), commandTimeout);
        }

        /// <summary>
        /// Like BulkInstert2, but returns the first two values of the procedure's first row (status
        /// and message) as strings.
        /// </summary>
        public static string[] BulkInstert3(string spName, DataTable table, string tableParamName, int commandTimeout)
        {
            string[] result = new string[2];
            DataSet ds = Fill(connectionString, spName, WithTable(null, table, tableParamName), commandTimeout);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                for (int i = 0; i < result.Length && i < ds.Tables[0].Columns.Count; i++)
                    result[i] = ToString(row[i]);
            }
            return result;
        }

        /// <summary>
        /// The table parameter is appended after parms, but order does not matter because
        /// BuildCommand matches parameters by name.
        /// </summary>
        public static int BulkInstertWithParams(string spName, DataTable table, string tableParamName, DbParam[] parms)
        {
            return Execute(connectionString, spName, WithTable(parms, table, tableParamName), null);
        }

        public static DataSet GetDataSetBulk(string spName, DataTable table, string tableParamName)
        {
            return Fill(connectionString, spName, WithTable(null, table, tableParamName), null);
        }

        public static DataSet GetDataSetBulk(string spName, DataTable table, string tableParamName, int commandTimeout)
        {
            return Fill(connectionString, spName, WithTable(null, table, tableParamName), commandTimeout);
        }

        public static DataSet GetDataSetBulk2(string spName, DataTable table, string tableParamName, DbParam[] parms)
        {
            return Fill(connectionString, spName, WithTable(parms, table, tableParamName), null);
        }

        /// <summary>
        /// A null commandTimeout falls back to Common.CmdTimeout.
        /// </summary>
        public static DataSet GetDataSetBulk2(string spName, DataTable table, string tableParamName, int? commandTimeout, DbParam[] parms)
        {
            return Fill(connectionString, spName, WithTable(parms, table, tableParamName), commandTimeout);
        }

        #endregion

        #region Converters

        /// <summary>
        /// null and DBNull both give "". The invariant culture keeps 1.5m as "1.5" whatever the
        /// thread culture is.
        /// </summary>
        public static string ToString(object value)
        {
            return IsNull(value) ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert.ToInt32 handles numbers and plain integer text; a numeric 12.7 rounds to 13.
        /// Text it rejects is parsed as a decimal and truncated, so "12.7" gives 12 and "1,234"
        /// gives 1234. Non-numeric text and null give 0.
        /// </summary>
        public static int ToInteger(object value)
        {
            if (IsNull(value)) return 0;
            try { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
            catch { return decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? (int)d : 0; }
        }

        public static int ToInt(object value)
        {
            return ToInteger(value);
        }

        /// <summary>
        /// Has no decimal fallback: "12.7" and any other value Convert rejects give 0.
        /// </summary>
        public static long ToLong(object value)
        {
            if (IsNull(value)) return 0;
            try { return Convert.ToInt64(value, CultureInfo.InvariantCulture); }
            catch { return 0; }
        }

        /// <summary>
        /// A failed conversion returns 0, so bad input cannot be told apart from a real zero.
        /// </summary>
        public static decimal ToDecimal(object value)
        {
            if (IsNull(value)) return 0;
            try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
            catch { return 0; }
        }

        /// <summary>
        /// A failed conversion returns 0, as ToDecimal does.
        /// </summary>
        public static double ToDouble(object value)
        {
            if (IsNull(value)) return 0;
            try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
            catch { return 0; }
        }

        /// <summary>The text forms of dates used in the program (see Common), tried before the general parse.</summary>
        private static readonly string[] dateFormats =
        {
            Common.Common.FullDateDB, Common.Common.DBDate, Common.Common.FullDateIndia, Common.Common.DD_MM_YYYY, Common.Common.dd_MM_yyyy, "dd/MM/yyyy HH:mm:ss", "yyyy-MM-ddTHH:mm:ss"
        };

        /// <summary>
        /// A DateTime passes through unchanged. Text is trimmed, tried against dateFormats exactly
        /// and then by the general invariant parse. DateTime.MinValue stands for null, empty or
        /// unparseable input.
        /// </summary>
        public static DateTime ToDateTime(object value)
        {
            if (IsNull(value)) return DateTime.MinValue;
            if (value is DateTime dt) return dt;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (DateTime.TryParseExact(s, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : DateTime.MinValue;
        }

        /// <summary>
        /// Maps ToDateTime's MinValue to null, so a stored value equal to DateTime.MinValue also
        /// comes back as null.
        /// </summary>
        public static DateTime? ToNullableDate(object value)
        {
            if (IsNull(value)) return null;
            DateTime dt = ToDateTime(value);
            return dt == DateTime.MinValue ? (DateTime?)null : dt;
        }

        /// <summary>
        /// Empty, null or DBNull gives '\0'; otherwise the first character of the invariant text.
        /// </summary>
        public static char ToChar(object value)
        {
            string s = ToString(value);
            return s.Length > 0 ? s[0] : '\0';
        }

        /// <summary>
        /// Tried in order: a bool value, "true"/"false", then any number (nonzero is true), then
        /// "Y" or "Yes" ignoring case. Example: "2" is true, "0.00" is false, and "N" or any other
        /// text is false.
        /// </summary>
        public static bool ToBoolean(object value)
        {
            if (IsNull(value)) return false;
            if (value is bool b) return b;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (bool.TryParse(s, out b)) return b;
            if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d)) return d != 0;
            return s.Equals("Y", StringComparison.OrdinalIgnoreCase) || s.Equals("Yes", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNull(object value)
        {
            return value == null || value == DBNull.Value;
        }

        #endregion

        #region Execution

        /// <summary>
        /// Drops null entries and appends the table as a Structured DbParam, adding "@" when
        /// missing. tableParamName must not be null because StartsWith is called on it.
        /// </summary>
        private static DbParam[] WithTable(DbParam[] parms, DataTable table, string tableParamName)
        {
            var list = new List<DbParam>();
            if (parms != null) list.AddRange(parms.Where(p => p != null));
            list.Add(new DbParam(tableParamName.StartsWith("@") ? tableParamName : "@" + tableParamName, table, SqlDbType.Structured));
            return list.ToArray();
        }

        /// <summary>
        /// Each call opens and disposes its own connection. BuildCommand may query
        /// information_schema on it before the procedure runs, when the name is not yet cached.
        /// </summary>
        internal static DataSet Fill(string connString, string spName, DbParam[] parms, int? commandTimeout)
        {
            using (var conn = new MySqlConnection(connString))
            {
                conn.Open();
                using (MySqlCommand cmd = BuildCommand(conn, spName, parms, commandTimeout))
                {
                    var ds = new DataSet();
                    using (var adapter = new MySqlDataAdapter(cmd))
                    {
                        // Loads every result set in order as Table, Table1 and so on, and reads
                        // them to the end.
                        adapter.Fill(ds);
                    }
                    // Runs after Fill so that output parameter values are available to copy.
                    CopyOutputs(cmd, parms);
                    return ds;
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row of the first result set that has columns;
        /// otherwise the affected-row count.
        /// </summary>
        internal static int Execute(string connString, string spName, DbParam[] parms, int? commandTimeout)
        {
            using (var conn = new MySqlConnection(connString))
            {
                conn.Open();
                using (MySqlCommand cmd = BuildCommand(conn, spName, parms, commandTimeout))
                {
                    object first = null;
                    bool hasValue = false;
                    int affected;
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            // hasValue keeps only the first value, and FieldCount > 0 skips
                            // results that have no columns. The loop still drains every result so
                            // outputs and the row count are final.
                            if (!hasValue && reader.FieldCount > 0 && reader.Read())
                            {
                                first = reader.GetValue(0);
                                hasValue = true;
                            }
                        } while (reader.NextResult());
                        // Read before the reader is disposed; it counts the rows changed by the
                        // procedure's statements.
                        affected = reader.RecordsAffected;
                    }
                    CopyOutputs(cmd, parms);
                    // A first value of NULL still counts as a value and returns 0, not the
                    // affected count.
                    if (hasValue)
                        return ToInteger(first);
                    return affected;
                }
            }
        }

        /// <summary>
        /// Example: "[dbo].[usp_x]" becomes "usp_x" and null becomes "". Only a "dbo." prefix is
        /// removed, so "sales.x" stays as it is.
        /// </summary>
        private static string ProcName(string spName)
        {
            string name = (spName ?? string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Trim();
            if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
                name = name.Substring(4);
            // MariaDB names are at most 64 characters: a longer SQL Server name is created cut to 64.
            if (name.Length > 64)
                name = name.Substring(0, 64);
            return name;
        }

        /// <summary>
        /// Queries the connection's current database (DATABASE()) in declaration order; a null mode
        /// is read as IN. Two threads missing the cache at once both query, and the later one's
        /// list is stored.
        /// </summary>
        private static List<ProcParam> DeclaredParams(MySqlConnection conn, string name)
        {
            // The database name is part of the key, so Db and DbPf04 keep separate entries for one
            // procedure name when their databases differ.
            string key = conn.Database + "." + name.ToLowerInvariant();
            if (procParams.TryGetValue(key, out List<ProcParam> cached))
                return cached;
            var list = new List<ProcParam>();
            using (var cmd = new MySqlCommand(
                "SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS " +
                "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' " +
                "AND PARAMETER_NAME IS NOT NULL ORDER BY ORDINAL_POSITION", conn))
            {
                cmd.Parameters.AddWithValue("@name", name);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        list.Add(new ProcParam { Name = reader.GetString(0), Mode = reader.IsDBNull(1) ? "IN" : reader.GetString(1) });
                }
            }
            // A procedure without parameters (or not yet created) is looked up again next time.
            if (list.Count > 0)
                procParams[key] = list;
            return list;
        }

        private static MySqlCommand BuildCommand(MySqlConnection conn, string spName, DbParam[] parms, int? commandTimeout)
        {
            string name = ProcName(spName);
            List<ProcParam> declared = DeclaredParams(conn, name);
            var cmd = new MySqlCommand(name, conn) { CommandType = CommandType.StoredProcedure };
            // null means the caller gave no timeout, so the configured Common.CmdTimeout is used.
            cmd.CommandTimeout = commandTimeout ?? Common.Common.CmdTimeout;

            var given = new List<DbParam>();
            if (parms != null) given.AddRange(parms.Where(p => p != null));

            foreach (DbParam p in given)
            {
                // Caller names may or may not carry "@"; matching is done without it and ignores
                // case.
                string bare = (p.ParamName ?? string.Empty).TrimStart('@');
                ProcParam decl = declared.FirstOrDefault(d => string.Equals(d.Name, bare, StringComparison.OrdinalIgnoreCase));
                if (declared.Count > 0 && decl == null)
                    throw new ArgumentException("Procedure " + name + " has no parameter " + p.ParamName + " (too many arguments specified).");
                // The declared spelling is used so that the later Contains check in the
                // NULL-filling loop finds this parameter.
                var mp = new MySqlParameter("@" + (decl != null ? decl.Name : bare), ToDbValue(p));
                // The declared mode overrides the caller's direction. CopyOutputs still uses the
                // caller's direction, so a parameter marked Input by the caller is not copied back
                // even when it is OUT.
                mp.Direction = decl != null ? Direction(decl.Mode) : p.ParamDirection;
                // Table values travel as JSON text. Output parameters get a mapped type, while the
                // type of an input is left to the connector to infer from the value.
                if (p.ParamType == SqlDbType.Structured)
                    mp.MySqlDbType = MySqlDbType.LongText;
                else if (mp.Direction != ParameterDirection.Input)
                    mp.MySqlDbType = MapType(p.ParamType);
                if (p.Size > 0)
                    mp.Size = p.Size;
                cmd.Parameters.Add(mp);
            }

            // Every declared parameter the caller did not pass is added as NULL with its declared
            // direction.
            foreach (ProcParam d in declared)
            {
                if (cmd.Parameters.Contains("@" + d.Name))
                    continue;
                cmd.Parameters.Add(new MySqlParameter("@" + d.Name, DBNull.Value) { Direction = Direction(d.Mode) });
            }
            return cmd;
        }

        /// <summary>
        /// Any mode other than OUT or INOUT, including null, is treated as input.
        /// </summary>
        private static ParameterDirection Direction(string mode)
        {
            if (string.Equals(mode, "OUT", StringComparison.OrdinalIgnoreCase))
                return ParameterDirection.Output;
            if (string.Equals(mode, "INOUT", StringComparison.OrdinalIgnoreCase))
                return ParameterDirection.InputOutput;
            return ParameterDirection.Input;
        }

        /// <summary>
        /// A DataTable under Structured is serialised by Json.NET as an array of objects, one per
        /// row, keyed by column name. A string under Structured is taken as JSON already. A char
        /// becomes a one-letter string and an enum its number, e.g. ActiveInd.N becomes 1.
        /// </summary>
        private static object ToDbValue(DbParam p)
        {
            object value = p.ParamValue;
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            if (p.ParamType == SqlDbType.Structured)
                return value is string ? value : JsonConvert.SerializeObject(value);
            if (value is char c)
                return c.ToString();
            if (value is Enum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>
        /// Only caller parameters not marked Input are written back, matched by name without "@"
        /// and ignoring case. The value written may be DBNull.Value.
        /// </summary>
        private static void CopyOutputs(MySqlCommand cmd, DbParam[] parms)
        {
            if (parms == null) return;
            foreach (DbParam p in parms)
            {
                if (p == null || p.ParamDirection == ParameterDirection.Input) continue;
                string bare = (p.ParamName ?? string.Empty).TrimStart('@');
                foreach (MySqlParameter mp in cmd.Parameters)
                {
                    if (string.Equals(mp.ParameterName.TrimStart('@'), bare, StringComparison.OrdinalIgnoreCase))
                    {
                        p.ParamValue = mp.Value;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Used only for output and in-out parameters. Example: Money becomes Decimal, NChar
        /// becomes String, and any type not listed, such as NVarChar, becomes VarChar.
        /// </summary>
        private static MySqlDbType MapType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return MySqlDbType.Int64;
                case SqlDbType.Int: return MySqlDbType.Int32;
                case SqlDbType.SmallInt: return MySqlDbType.Int16;
                case SqlDbType.TinyInt: return MySqlDbType.UByte;
                case SqlDbType.Bit: return MySqlDbType.Bool;
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return MySqlDbType.Decimal;
                case SqlDbType.Float: return MySqlDbType.Double;
                case SqlDbType.Real: return MySqlDbType.Float;
                case SqlDbType.Date: return MySqlDbType.Date;
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.SmallDateTime: return MySqlDbType.DateTime;
                case SqlDbType.Time: return MySqlDbType.Time;
                case SqlDbType.Char:
                case SqlDbType.NChar: return MySqlDbType.String;
                case SqlDbType.VarBinary:
                case SqlDbType.Binary:
                case SqlDbType.Image: return MySqlDbType.LongBlob;
                case SqlDbType.UniqueIdentifier: return MySqlDbType.Guid;
                case SqlDbType.Text:
                case SqlDbType.NText:
                case SqlDbType.Xml:
                case SqlDbType.Structured: return MySqlDbType.LongText;
                default: return MySqlDbType.VarChar;
            }
        }

        #endregion
    }

    /// <summary>
    /// The same calls as Db against the PF04 database (appSettings "CDMS_PF04"; the CDMS database
    /// when that is not set).
    /// </summary>
    public static class DbPf04
    {
        /// <summary>
        /// Falls back to Db.connectionString as read when this type is initialised.
        /// </summary>
        public static string connectionString = ConfigurationManager.AppSettings["CDMS_PF04"] ?? Db.connectionString;

        public static DataSet GetDataSet(string spName, params DbParam[] parms)
        {
            return Db.Fill(connectionString, spName, parms, null);
        }

        public static DataSet GetDataSet(string spName, DbParam[] parms, int commandTimeout)
        {
            return Db.Fill(connectionString, spName, parms, commandTimeout);
        }

        public static int Insert(string spName, params DbParam[] parms)
        {
            return Db.Execute(connectionString, spName, parms, null);
        }

        /// <summary>
        /// isSP has no effect, and a commandTimeout of 0 or less falls back to Common.CmdTimeout.
        /// </summary>
        public static int Insert(string spName, DbParam[] parms, bool isSP, int commandTimeout = 0)
        {
            return Db.Execute(connectionString, spName, parms, commandTimeout > 0 ? commandTimeout : (int?)null);
        }

        /// <summary>
        /// The table is the only parameter sent by the caller; it gets "@" when its name lacks one.
        /// </summary>
        public static int BulkInstert2(string spName, DataTable table, string tableParamName, int commandTimeout)
        {
            var parm = new DbParam(tableParamName.StartsWith("@") ? tableParamName : "@" + tableParamName, table, SqlDbType.Structured);
            return Db.Execute(connectionString, spName, new[] { parm }, commandTimeout);
        }

        /// <summary>
        /// These converters call Db's, so both classes convert values the same way.
        /// </summary>
        public static string ToString(object value) { return Db.ToString(value); }
        public static int ToInteger(object value) { return Db.ToInteger(value); }
        public static decimal ToDecimal(object value) { return Db.ToDecimal(value); }
    }
}
