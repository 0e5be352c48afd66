/*
 * Creates one GenericDbContext at construction and returns that same instance from every
 * GetContext call, so callers share its tracked entities.
 */
using System.Data.Entity;

namespace CustomerAccess.Repository
{
    public class GenericDbContextFactory : IDbContextFactory
    {
        private readonly DbContext context;

        public GenericDbContextFactory()
        {
            context = new GenericDbContext();
        }
        public DbContext GetContext()
        {
            return context;
        }

    }
}
