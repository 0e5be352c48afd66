/*
 * Faqs repository that adds a parameterless call returning a Faqs collection.
 */
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IFaqsRepository : IRepository<Faqs>
    {
        ICollection<Faqs> GetFaqs();
    }
}
