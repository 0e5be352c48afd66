/*
 * Abstract generic service whose Insert hands the entity straight to the inherited _repository.
 */
namespace CustomerAccess.Services
{
    public abstract class AuditableService<T> : BaseService<T>
    {

        public override void Insert(T o)
        {
            _repository.Insert(o);
        }


    }
}
