/*
 * The key part of a test user entity: a single Id column in table UserTest, with serialization,
 * data-record reading, parameter building and field-to-column translation. Each interface member
 * forwards to a protected virtual hook that User overrides to add its own columns, and the hooks
 * index the columnNames array, where position 0 is id. Equality and hashing use Id alone, and an
 * Id of 0 is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Solribex.Data;
using Solribex.UI;

namespace Solribex.Testing.Entities
{
    [Serializable]
    [Table(tableName)]
    [Display("Computer User", Target = TargetPlatform.WindowsComputer)]
    [Display("Mobile User", Target = TargetPlatform.WindowsRT | TargetPlatform.WindowsPhone | TargetPlatform.AndroidPhone)]
    public class UserKey: ColumnNameTranslatable, DbReadable, DbParameterable, ICloneable, IDisposable, IEquatable<UserKey>, ISerializable
    {
        #region Constants

        /// <summary>
        /// Shared by the Table attribute and DbReadable.TableName, so both name the same table.
        /// </summary>
        private const string tableName = "UserTest";

        #endregion

        #region Static vars

        protected static readonly string[] columnNames = new[] {
            "id"
        };

        #endregion

        #region Properties

        [Column("id", DbType.Int64, EnforceNotNull = true, PrimaryKey = true, DbGenerated = true)]
        public long Id { get; set; }

        #endregion

        #region ICloneable

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region DbReadable

        /// <summary>
        /// User does not redeclare this member, so a User read as DbReadable also gets its table
        /// name from here.
        /// </summary>
        string DbReadable.TableName
        {
            get { return tableName; }
        }

        void DbReadable.ReadDataRecord(IDataRecord record, int[] indexes)
        {
            ReadDataRecordInternal(record, indexes);
        }

        #endregion

        #region DbParameterable

        string[] DbParameterable.ColumnNames
        {
            get { return columnNames; }
        }

        IEnumerable<IDbDataParameter> DbParameterable.CreateDataParameters(IDbCommand cmd)
        {
            return CreateDataParametersInternal(cmd);
        }

        #endregion

        #region ColumnNameTranslatable

        string ColumnNameTranslatable.ColumnNameFromFieldName(string fieldName)
        {
            return ColumnNameFromFieldNameInternal(fieldName);
        }

        #endregion

        #region IDisposable

        public virtual void Dispose()
        {
            
        }

        #endregion

        #region IEquatable<UserKey>

        /// <summary>
        /// Compares only Id, so two keys with the same Id are equal whatever else they hold.
        /// </summary>
        public bool Equals(UserKey other)
        {
            if (other == null)
                return false;

            return Id.Equals(other.Id);
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            var key = obj as UserKey;
            if (key == null)
                return false;

            return Equals(key);
        }

        /// <summary>
        /// Id 1 hashes to 17 × (31 + 1) = 544, because 1L hashes to 1.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = 17;
                hash = hash * (31 + Id.GetHashCode());
                return hash;
            }
        }

        #endregion

        #region Constructors

        public UserKey()
        {
                    
        }

        protected UserKey(SerializationInfo info, StreamingContext context)
        {
            // A null info is rejected before any entry is read.
            if (info == null)
                throw new ArgumentNullException("info");

            // Entries are matched by name; unknown ones are ignored, and a missing Id leaves the
            // default 0.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                
                switch (entry.Name)
                {
                    case "Id":
                        Id = info.GetInt64(entry.Name);
                        break;
                }
            }
        }

        #endregion

        #region ISerializable

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectDataInternal(info, context);
        }

        #endregion

        #region Virtual methods

        protected virtual void ReadDataRecordInternal(IDataRecord record, int[] indexes)
        {
            // indexes[0] must be the ordinal of the id column in the record.
            Id = record.GetInt64(indexes[0]);
        }

        protected virtual IEnumerable<IDbDataParameter> CreateDataParametersInternal(IDbCommand cmd)
        {
            // Uses UserKey's own columnNames, so the parameter name is id even when this runs for
            // a User.
            yield return cmd.CreateParameter(columnNames[0], Id, DbType.Int64);
        }

        protected virtual string ColumnNameFromFieldNameInternal(string fieldName)
        {
            switch (fieldName)
            {
                case "Id":
                    return columnNames[0];
                default:
                    return null;
            }
        }

        protected virtual void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // An Id of 0 is left out; the deserializing constructor then leaves Id at 0, so the
            // value comes back unchanged.
            if (!Id.Equals(0))
                info.AddValue("Id", Id, typeof(Int64));
        }

        #endregion
    }
}
