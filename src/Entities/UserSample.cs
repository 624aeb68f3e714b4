/*
 * A fixed set of ten sample users with Ids 1 to 10; the last one has null Email and Phone, which
 * reaches the null branches of equality, hashing and serialization.
 */
namespace Solribex.Testing.Entities
{
    public static class UserSample
    {
        private static readonly User[] content = {
            new User { Id = 1, Name = "Arlo Benton", Email = "arlobenton@mail.example", Phone = "(555) 010-0101" },
            new User { Id = 2, Name = "Brenna Voss", Email = "brennavoss@mail.example", Phone = "(555) 010-0102" },
            new User { Id = 3, Name = "Cyrus Hale", Email = "cyrushale@mail.example", Phone = "(555) 010-0103" },
            new User { Id = 4, Name = "Daria Quill", Email = "dariaquill@mail.example", Phone = "(555) 010-0104" },
            new User { Id = 5, Name = "Emmett Fane", Email = "emmettfane@mail.example", Phone = "(555) 010-0105" },
            new User { Id = 6, Name = "Freya Lund", Email = "freyalund@mail.example", Phone = "(555) 010-0106" },
            new User { Id = 7, Name = "Gideon Marsh", Email = "gideonmarsh@mail.example", Phone = "(555) 010-0107" },
            new User { Id = 8, Name = "Hattie Crane", Email = "hattiecrane@mail.example", Phone = "(555) 010-0108" },
            new User { Id = 9, Name = "Idris Pell", Email = "idrispell@mail.example", Phone = "(555) 010-0109" },
            new User { Id = 10, Name = "Juno Thorne", Email = null, Phone = null }
        };

        /// <summary>
        /// Returns the same array and User instances on every call, so a change made through one
        /// caller is seen by all later callers.
        /// </summary>
        public static User[] Content
        {
            get { return content; }
        }
    }
}
