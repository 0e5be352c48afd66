using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;
using System.Linq;
using Z.EntityFramework.Plus;



namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// The faqs table repository.
    /// </summary>
    public class FaqsRepository : Repository<Faqs>, IFaqsRepository
    {
        #region constructor

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="context"></param>
        public FaqsRepository(GenericDbContext context) : base(context)
        {
        }

        #endregion constructor

        /// <summary>
        /// Method that get all available Faqs from DB.
        /// </summary>
        /// <returns></returns>
        public ICollection<Faqs> GetFaqs()
        {
            // Deleted FAQs are left out. They are sorted by Order, and Title decides the order
            // between FAQs that share the same Order value.
            return this.GetContext().Set<Faqs>().Where(m => m.IsDeleted == false).OrderBy(m => m.Order).ThenBy(m => m.Title).ToList();
        }
    }
}
