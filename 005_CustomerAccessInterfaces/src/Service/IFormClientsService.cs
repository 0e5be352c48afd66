/*
 * FormClients service with the repository's collection call and its single lookup by string id.
 */
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IFormClientsService : IService<FormClients>
    {
        ICollection<FormClients> GetFormsClients();
        FormClients GetForm(string id);
    }
}
