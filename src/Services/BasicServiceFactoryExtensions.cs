/*
 * Obtains a user service from a BasicServiceFactory, built on UserEndpoints, Entities.User and
 * UserKey.
 */
using Solribex.SOA.Services;
using Solribex.Testing.Entities;

namespace Solribex.Testing.Services
{
    public static class BasicServiceFactoryExtensions
    {
        public static User CreateUser(this BasicServiceFactory factory)
        {
            return factory.CreateService<UserEndpoints, Entities.User, UserKey>();
        }
    }
}
