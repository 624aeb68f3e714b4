// Stand-in for the maker's Solribex.Data library, which can't be had: only the members that
// Solribex.Testing uses.
using System.Collections.Generic;
using System.Data;

namespace Solribex.Data
{
    /// <summary>
    /// An entity that fills itself from a row of its table.
    /// </summary>
    public interface DbReadable
    {
        string TableName { get; }

        /// <summary>
        /// indexes give the position in record of each column, in the entity's column order.
        /// </summary>
        void ReadDataRecord(IDataRecord record, int[] indexes);
    }

    /// <summary>
    /// An entity that gives one command parameter for each of its columns.
    /// </summary>
    public interface DbParameterable
    {
        string[] ColumnNames { get; }

        IEnumerable<IDbDataParameter> CreateDataParameters(IDbCommand cmd);
    }

    /// <summary>
    /// Maps a member name to its column name, or null when the member has no column.
    /// </summary>
    public interface ColumnNameTranslatable
    {
        string ColumnNameFromFieldName(string fieldName);
    }
}
