/*
 * Reads document-form records. GetFormsClients lists the forms that are not soft-deleted, sorted
 * by Name, with FormFile emptied. GetForm loads a single form by its numeric id between opening
 * and closing the symmetric key, and leaves its FormFile as loaded.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace CustomerAccess.Repository.Repositories
{
    public class FormClientsRepository : Repository<FormClients>, IFormClientsRepository
    {
        public FormClientsRepository(GenericDbContext context) : base(context)
        {
        }

        public ICollection<FormClients> GetFormsClients() 
        {
            var formsClients = GetContext().Set<FormClients>().Where(m => m.IsDeleted == false).OrderBy(m=>m.Name).ToList();
            foreach (var item in formsClients)
            {
                // Find returns the same tracked object by Id, so setting FormFile to null changes
                // the returned instances; the list then carries every field except the file.
                formsClients.Find(m => m.Id == item.Id).FormFile = null;
            }
            return formsClients;
        }

        public FormClients GetForm(string id)
        {
            // Throws on a non-numeric id, and First throws when no form has that id; the key is
            // closed either way.
            int formId = int.Parse(id);
            OpenKeySymmetric();
            try
            {
                return GetContext().Set<FormClients>().First(m => m.Id == formId);
            }
            finally
            {
                CloseKeySymmetric();
            }
        }
    }
}
