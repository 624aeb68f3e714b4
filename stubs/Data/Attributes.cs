// Stand-in for the maker's Solribex.Data library, which can't be had: only the members that
// Solribex.Testing uses.
using System;
using System.Data;

namespace Solribex.Data
{
    /// <summary>
    /// Names the table an entity class maps to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public string Name { get; }

        public TableAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Maps a member to a column of the entity's table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ColumnAttribute : Attribute
    {
        public string Name { get; }
        public DbType Type { get; }
        public bool EnforceNotNull { get; set; }
        public bool PrimaryKey { get; set; }
        public bool DbGenerated { get; set; }
        public int MaxLength { get; set; }
        public bool Unique { get; set; }

        public ColumnAttribute(string name, DbType type)
        {
            Name = name;
            Type = type;
        }
    }
}
