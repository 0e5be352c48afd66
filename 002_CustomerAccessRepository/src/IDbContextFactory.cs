/*
 * Contract for anything that hands out an Entity Framework DbContext.
 */
using System.Data.Entity;

namespace CustomerAccess.Repository
{
    public interface IDbContextFactory
    {
        DbContext GetContext();
    }
}
