/*
 * A test entity that extends UserKey with email, name and phone, for use in database,
 * serialization and comparison code. Each interface it re-declares maps to forwarding members that
 * call the protected virtual hooks, and each override calls the base first, so id is handled
 * before the three text columns. Column positions come from the columnNames array: 0 is id and 1
 * to 3 are email, name and phone, and reading, parameter building and name translation all depend
 * on that order. Null strings stay null, are left out of serialization and count as a factor of 1
 * in the hash.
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
    public class User : UserKey, ColumnNameTranslatable, DbReadable, DbParameterable, ICloneable, IDisposable, IEquatable<User>, ISerializable
    {
        #region SqlCreateTable

        /// <summary>
        /// The column names here must match the entries of columnNames, and the auto-increment key
        /// lines up with Id being marked DbGenerated.
        /// </summary>
        public const string SqlCreateUserTable = @"CREATE TABLE UserTest (
  id    INTEGER PRIMARY KEY AUTOINCREMENT,
  email TEXT    NULL UNIQUE,
  name  TEXT    NULL,
  phone TEXT    NULL
);";

        #endregion

        #region Static vars

        /// <summary>
        /// Hides UserKey.columnNames inside User so that indexes 1 to 3 exist; UserKey's own
        /// methods keep using its one-entry array, whose index 0 is the same id.
        /// </summary>
        protected new static readonly string[] columnNames = UserKey.columnNames.Concat(new [] {
            "email",
            "name",
            "phone"
        });

        #endregion

        #region Properties

        [Column("email", DbType.String, MaxLength = 255, Unique = true)]
        [Association(typeof(User), UnitProperty = "FullUser", Target = TargetPlatform.WindowsComputer)]
        public string Email { get; set; }

        [Column("name", DbType.String, MaxLength = 255)]
        [Association(typeof(User), UnitProperty = "MobileUser", Target = TargetPlatform.WindowsRT | TargetPlatform.WindowsPhone | TargetPlatform.AndroidPhone)]
        public string Name { get; set; }

        [Column("phone", DbType.String, MaxLength = 20)]
        [Association(typeof(User), UnitProperty = "FullUser", Target = TargetPlatform.WindowsComputer)]
        [Association(typeof(User), UnitProperty = "MobileUser", Target = TargetPlatform.WindowsRT | TargetPlatform.WindowsPhone | TargetPlatform.AndroidPhone)]
        public string Phone { get; set; }

        #endregion

        #region ICloneable

        /// <summary>
        /// A shallow copy: the copy has the same Id and refers to the same string instances.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region DbParameterable

        /// <summary>
        /// Because User re-declares DbParameterable, this member replaces UserKey's mapping;
        /// without it the interface would return UserKey's array, which holds only id.
        /// </summary>
        string[] DbParameterable.ColumnNames
        {
            get { return columnNames; }
        }

        IEnumerable<IDbDataParameter> DbParameterable.CreateDataParameters(IDbCommand cmd)
        {
            return CreateDataParametersInternal(cmd);
        }

        #endregion

        #region DbReadable

        void DbReadable.ReadDataRecord(IDataRecord record, int[] indexes)
        {
            ReadDataRecordInternal(record, indexes);
        }

        #endregion

        #region ColumnNameTranslatable

        string ColumnNameTranslatable.ColumnNameFromFieldName(string fieldName)
        {
            return ColumnNameFromFieldNameInternal(fieldName);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Clears the three text properties; Id keeps its value and nothing else is released.
        /// </summary>
        public override void Dispose()
        {
            Email = null;
            Name = null;
            Phone = null;
        }

        #endregion

        #region IEquatable<User>

        /// <summary>
        /// Chosen only when the argument's static type is User; a User passed as a UserKey reaches
        /// UserKey.Equals and is compared by Id alone. String == compares ordinally and treats two
        /// nulls as equal.
        /// </summary>
        public bool Equals(User other)
        {
            if (other == null)
                return false;

            return Id.Equals(other.Id) &&
                   Email == other.Email &&
                   Name == other.Name &&
                   Phone == other.Phone;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            // A plain UserKey, or any other type, gives false here even when its Id matches.
            var user = obj as User;
            if (user == null)
                return false;

            return Equals(user);
        }

        /// <summary>
        /// Uses the same four values as Equals, so equal users hash alike; a null string multiplies
        /// by 1, so a User with Id 1 and all strings null hashes to 17 × (31 + 1) = 544.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = 17;
                hash = hash * (31 + Id.GetHashCode());
                hash = hash * (Email == null ? 1 : 31 + Email.GetHashCode());
                hash = hash * (Name == null ? 1 : 31 + Name.GetHashCode());
                hash = hash * (Phone == null ? 1 : 31 + Phone.GetHashCode());
                return hash;
            }
        }

        #endregion

        #region Constructors

        public User()
        {
                    
        }

        protected User(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
            // The base constructor has already read Id; a property whose entry is missing, because
            // GetObjectDataInternal skips nulls, stays null.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                
                switch (entry.Name)
                {
                    case "Email":
                        Email = info.GetString(entry.Name);
                        break;
                    case "Name":
                        Name = info.GetString(entry.Name);
                        break;
                    case "Phone":
                        Phone = info.GetString(entry.Name);
                        break;
                }
            }
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// User re-declares ISerializable, so this mapping replaces UserKey's; both lead to the
        /// virtual GetObjectDataInternal.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectDataInternal(info, context);
        }

        protected override void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectDataInternal(info, context);

            // Null values are left out, and the serialization constructor reads them back as null.
            if (Email != null)
                info.AddValue("Email", Email, typeof(string));

            if (Name != null)
                info.AddValue("Name", Name, typeof(string));

            if (Phone != null)
                info.AddValue("Phone", Phone, typeof(string));
        }

        #endregion

        #region Virtual methods
        
        protected override void ReadDataRecordInternal(IDataRecord record, int[] indexes)
        {
            base.ReadDataRecordInternal(record, indexes);

            // indexes[1] to indexes[3] must hold the record ordinals of email, name and phone, in
            // the order of columnNames.
            Email = record.GetNullableString(indexes[1]);
            Name = record.GetNullableString(indexes[2]);
            Phone = record.GetNullableString(indexes[3]);
        }

        protected override IEnumerable<IDbDataParameter> CreateDataParametersInternal(IDbCommand cmd)
        {
            // An iterator: no parameter is created until enumeration starts, and the id parameter
            // always comes first.
            foreach (var param in base.CreateDataParametersInternal(cmd))
                yield return param;

            yield return cmd.CreateParameter(columnNames[1], Email, DbType.String);
            yield return cmd.CreateParameter(columnNames[2], Name, DbType.String);
            yield return cmd.CreateParameter(columnNames[3], Phone, DbType.String);
        }
        
        protected override string ColumnNameFromFieldNameInternal(string fieldName)
        {
            // The base resolves "Id" first; any field name not handled by either switch gives
            // null.
            var name = base.ColumnNameFromFieldNameInternal(fieldName);
            if (name != null)
                return name;

            switch (fieldName)
            {
                case "Email":
                    return columnNames[1];
                case "Name":
                    return columnNames[2];
                case "Phone":
                    return columnNames[3];
                default:
                    return null;
            }
        }

        #endregion
    }
}
