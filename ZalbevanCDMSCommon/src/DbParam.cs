using System.Data;

namespace Zalbevan.CDMS.Repository
{
    /// <summary>
    /// One stored procedure parameter as the repositories build it: name (with its @), value, SQL
    /// type, direction and size. After the call Db writes the value of an output parameter back
    /// into ParamValue.
    /// </summary>
    public class DbParam
    {
        public string ParamName { get; set; }
        public object ParamValue { get; set; }
        public SqlDbType ParamType { get; set; }
        public ParameterDirection ParamDirection { get; set; }
        public int Size { get; set; }
        /// <summary>The table type name of a Structured parameter (unused here: tables travel as JSON).</summary>
        public string TypeName { get; set; }

        public DbParam(string paramName, object paramValue, SqlDbType paramType)
            : this(paramName, paramValue, null, paramType, ParameterDirection.Input, 0)
        {
        }

        public DbParam(string paramName, object paramValue, SqlDbType paramType, ParameterDirection direction)
            : this(paramName, paramValue, null, paramType, direction, 0)
        {
        }

        public DbParam(string paramName, object paramValue, SqlDbType paramType, int size)
            : this(paramName, paramValue, null, paramType, ParameterDirection.Input, size)
        {
        }

        public DbParam(string paramName, object paramValue, SqlDbType paramType, ParameterDirection direction, int size)
            : this(paramName, paramValue, null, paramType, direction, size)
        {
        }

        public DbParam(string paramName, object paramValue, string typeName, SqlDbType paramType, ParameterDirection direction, int size)
        {
            ParamName = paramName;
            ParamValue = paramValue;
            TypeName = typeName;
            ParamType = paramType;
            ParamDirection = direction;
            Size = size;
        }
    }
}
