// Stand-in for the maker's Solribex.Data library, which can't be had: only the members that
// Solribex.Testing uses.
using System;
using System.Data;

namespace Solribex.Data
{
    public static class DbExtensions
    {
        /// <summary>
        /// Makes a parameter of the command's own provider; the caller adds it to the command.
        /// A null value becomes DBNull.
        /// </summary>
        public static IDbDataParameter CreateParameter(this IDbCommand cmd, string name, object value, DbType type)
        {
            var param = cmd.CreateParameter();
            param.ParameterName = name;
            param.DbType = type;
            param.Value = value ?? DBNull.Value;
            return param;
        }

        /// <summary>
        /// Null for a database null, else the column's string.
        /// </summary>
        public static string GetNullableString(this IDataRecord record, int index)
        {
            return record.IsDBNull(index) ? null : record.GetString(index);
        }
    }
}
