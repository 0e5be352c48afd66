/*
 * Gives access to the document letters of a client or policy: listing them, counting them for
 * notifications, finding one by letter code, and reading stored contents as byte arrays, plus one
 * write, SetDocumentLetterDownloaded. Every method creates a context, wraps it in a document
 * letter repository, and returns that repository's result before the context is disposed.
 */
using CustomerAccess.Model.Documentations;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Service;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Repositories;
using System.Collections.Generic;

namespace CustomerAccess.Services
{
    public class DocumentLetterService : BaseService<DocumentLetters>, IDocumentLetterService
    {
        /// <summary>
        /// Reassigned by every method; between calls it still refers to the previous call's
        /// repository.
        /// </summary>
        private IDocumentLetterRepository _Repository;

        public DocumentLetterService()
        { }

        public ICollection<DocumentLetters> GetDocumentLetterAll(string clientid)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new DocumentLetterRepository(context);
                return _Repository.GetDocumentLetterAll(clientid);
            }
        }

        public int GetDocumentLetterNotif(string clientid)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new DocumentLetterRepository(context);
                return _Repository.GetDocumentLetterNotif(clientid);
            }
        }

        public DocumentLetters GetDocumentLetterCod(string LetterCode)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new DocumentLetterRepository(context);
                return _Repository.GetDocumentLetterCod(LetterCode);
            }
        }

        /// <summary>
        /// Returns a collection of byte arrays for one letter id rather than a letter object.
        /// </summary>
        public ICollection<byte[]> GetDocumentLetterId(int id)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new DocumentLetterRepository(context);
                return _Repository.GetDocumentLetterId(id);
            }
        }

        /// <summary>
        /// The only write in this service; any save happens inside the repository, on this call's
        /// context.
        /// </summary>
        public DocumentLetters SetDocumentLetterDownloaded(int id)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new DocumentLetterRepository(context);
                return _Repository.SetDocumentLetterDownloaded(id);
            }
        }

        /// <summary>
        /// Looks letters up by policy number instead of by client id, and returns a List rather
        /// than an ICollection.
        /// </summary>
        public List<DocumentLetters> GetDocumentLetterByPolicy(string policyNumber)
        {
            using (GenericDbContext context = new GenericDbContext())
            {
                _Repository = new DocumentLetterRepository(context);
                return _Repository.GetDocumentLetterByPolicy(policyNumber);
            }
        }
    }
}
