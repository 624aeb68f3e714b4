// Stand-in for the maker's Solribex.SOA.Services library, which can't be had: only the members
// that Solribex.Testing uses.
namespace Solribex.SOA.Services
{
    /// <summary>
    /// Base of the endpoints class that serves TEntity, keyed by TKey.
    /// </summary>
    public class BasicServiceEndpoints<TEntity, TKey>
    {
    }

    public class BasicServiceFactory
    {
        /// <summary>
        /// Creates the endpoints class that implements the service.
        /// </summary>
        public TEndpoints CreateService<TEndpoints, TEntity, TKey>()
            where TEndpoints : BasicServiceEndpoints<TEntity, TKey>, new()
        {
            return new TEndpoints();
        }
    }
}
