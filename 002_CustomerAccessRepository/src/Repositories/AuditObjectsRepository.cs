using CustomerAccess.Model.Audit;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// The Audit objects table repository.
    /// </summary>
    public class AuditObjectsRepository : Repository<AuditObjects>
    {
        #region constructor

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context"></param>
        public AuditObjectsRepository(GenericDbContext context) :
            base(context)
        {
        }

        #endregion constructor      
    }
}
