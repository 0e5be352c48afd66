/*
 * Serves the documentation pages: forms, FAQs, document groups, a client's letters and a count for
 * them, a letter's file pieces, and the downloaded mark of a letter. Each action builds a fresh
 * service and returns its result unchanged; only CommunicationsId checks the user first, and then
 * answers null on refusal.
 */
using CustomerAccess.Model.Documentations;
using CustomerAccess.Services;
using System.Collections.Generic;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class DocumentServiceController : ApiController
    {
        [HttpGet]
        public ICollection<FormClients> FormsClients()
        {
            return new FormClientsService().GetFormsClients();
        }

        [HttpGet]
        public FormClients Form(string id)
        {
            return new FormClientsService().GetForm(id);
        }

        [HttpGet]
        public ICollection<Faqs> Faqs()
        {
            return new FaqsService().GetFaqs();
        }

        [HttpGet]
        public ICollection<GroupsDocs> Groups()
        {
            return new GroupsDocService().GetGroupDocAll();
        }

        [HttpGet]
        public ICollection<DocumentLetters> Communications(string clientid)
        {
            return new DocumentLetterService().GetDocumentLetterAll(clientid);
        }

        /// <summary>
        /// The int from GetDocumentLetterNotif is returned as is, for the given client id.
        /// </summary>
        [HttpGet]
        public int CommunicationNotif(string clientid)
        {
            return new DocumentLetterService().GetDocumentLetterNotif(clientid);
        }

        /// <summary>
        /// The letter's file pieces; null unless the user may see the letter.
        /// </summary>
        [HttpGet]
        public ICollection<byte[]> CommunicationsId(int id, string user)
        {
            // The user check runs before any letter content is read, so a refused user causes no
            // read of the file pieces.
            if (!new UsersService().ValidateUserByDocumentation(id, user))
                return null;

            return new DocumentLetterService().GetDocumentLetterId(id);
        }

        [HttpGet]
        public DocumentLetters Downloaded(int id)
        {
            // The letter returned by SetDocumentLetterDownloaded goes back to the caller.
            return new DocumentLetterService().SetDocumentLetterDownloaded(id);
        }
    }
}
