/*
 * Exercises the User entity through the Solribex.Data interfaces, DataContract serialization, its
 * equality, Clone and Dispose, and the service factory. The round-trip test builds an INSERT from
 * the entity's own column names and parameters. It then reads rows back through ReadDataRecord
 * with a column index map, so the database mapping is checked in both directions against
 * UserSample.Content.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Data.Sqlite;
using Solribex.Data;
using Solribex.SOA.Services;
using Solribex.Testing.Entities;
using Solribex.Testing.Services;
using Xunit;
using User = Solribex.Testing.Entities.User;

namespace Solribex.Testing.Tests
{
    public class UserTests
    {
        [Fact]
        public void SampleUsersRoundTripThroughTheirTable()
        {
            // The in-memory database lives only while this connection stays open, so every command
            // below shares it.
            using var cnx = new SqliteConnection("Data Source=:memory:");
            cnx.Open();
            using (var create = cnx.CreateCommand())
            {
                create.CommandText = User.SqlCreateUserTable;
                create.ExecuteNonQuery();
            }

            foreach (var user in UserSample.Content)
            {
                var columns = ((DbParameterable)user).ColumnNames;
                using var insert = cnx.CreateCommand();
                // Placeholders are @ plus each column name, and the parameters from
                // CreateDataParameters must carry these names.
                insert.CommandText = $"INSERT INTO {((DbReadable)user).TableName} ({string.Join(", ", columns)}) " +
                                     $"VALUES ({string.Join(", ", columns.Select(c => "@" + c))})";
                foreach (var param in ((DbParameterable)user).CreateDataParameters(insert))
                    insert.Parameters.Add(param);
                insert.ExecuteNonQuery();
            }

            var read = new List<User>();
            using (var select = cnx.CreateCommand())
            {
                // Columns are selected out of entity order so the index map matters. ORDER BY id
                // gives a fixed order for the list comparison.
                select.CommandText = "SELECT phone, name, email, id FROM UserTest ORDER BY id";
                using var reader = select.ExecuteReader();
                while (reader.Read())
                {
                    // indexes follow the entity column order id, email, name, phone. So id sits at
                    // reader position 3, email at 2, name at 1 and phone at 0.
                    var user = new User();
                    ((DbReadable)user).ReadDataRecord(reader, new[] { 3, 2, 1, 0 });
                    read.Add(user);
                }
            }

            Assert.Equal(UserSample.Content, read);
            // The last sample has null Email and Phone, so database nulls must come back as null.
            Assert.Null(read[^1].Email);
            Assert.Null(read[^1].Phone);
        }

        [Fact]
        public void FieldNamesMapToColumns()
        {
            var names = (ColumnNameTranslatable)new User();
            Assert.Equal(new[] { "id", "email", "name", "phone" },
                new[] { "Id", "Email", "Name", "Phone" }.Select(names.ColumnNameFromFieldName));
            // A member without a column maps to null rather than throwing.
            Assert.Null(names.ColumnNameFromFieldName("Address"));
        }

        [Fact]
        public void UsersSurviveDataContractSerialization()
        {
            var serializer = new DataContractSerializer(typeof(User));
            // The last sample holds nulls and the new User holds all defaults, so both edge shapes
            // must serialize and come back equal.
            foreach (var user in new[] { UserSample.Content[0], UserSample.Content[^1], new User() })
            {
                using var stream = new MemoryStream();
                serializer.WriteObject(stream, user);
                stream.Position = 0;
                Assert.Equal(user, (User)serializer.ReadObject(stream));
            }
        }

        [Fact]
        public void EqualityCloneAndDisposeFollowTheFields()
        {
            var user = UserSample.Content[0];
            var copy = (User)user.Clone();
            Assert.IsType<User>(copy);
            Assert.Equal(user, copy);
            Assert.Equal(user.GetHashCode(), copy.GetHashCode());

            // Changing only Phone breaks equality, so User equality covers Phone.
            copy.Phone = null;
            Assert.NotEqual(user, copy);
            // UserKey compares only Id, so it still equals the altered copy.
            Assert.True(new UserKey { Id = user.Id }.Equals(copy));
            Assert.Equal(612, new UserKey { Id = 5 }.GetHashCode());

            copy.Dispose();
            // After Dispose the copy equals a user with only Id set, so Dispose resets the other
            // members but keeps Id.
            Assert.Equal(new User { Id = user.Id }, copy);
        }

        [Fact]
        public void FactoryCreatesTheUserEndpoints()
        {
            // Services.User is spelled out because User is aliased to the entity type in this
            // file.
            Services.User service = new BasicServiceFactory().CreateUser();
            Assert.IsType<UserEndpoints>(service);
        }
    }
}
