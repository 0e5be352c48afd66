/*
 * Faqs service that exposes the repository's parameterless Faqs collection call.
 */
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IFaqsService : IService<Faqs>
    {
        ICollection<Faqs> GetFaqs();
    }
}
