/*
 * Declares no members of its own; all of its behaviour is inherited.
 */
using Solribex.SOA.Services;
using Solribex.Testing.Entities;

namespace Solribex.Testing.Services
{
    public class UserEndpoints : BasicServiceEndpoints<Entities.User, UserKey>, User
    {
    }
}
