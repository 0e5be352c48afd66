/*
 * FormClients repository that adds a parameterless collection call and a single lookup by string
 * id.
 */
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IFormClientsRepository : IRepository<FormClients>
    {
        ICollection<FormClients> GetFormsClients();
        FormClients GetForm(string id);
    }
}
