namespace Solribex.Testing.Services
{
    /// <summary>
    /// The User service contract; UserEndpoints implements it.
    /// </summary>
    public interface User
    {
    }
}
