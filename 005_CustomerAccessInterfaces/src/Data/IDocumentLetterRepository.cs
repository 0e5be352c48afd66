/*
 * Repository for document letters, with lookups by letter code, client id and policy number, plus
 * an int count per client id.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Documentations;
using System;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IDocumentLetterRepository : IRepository<DocumentLetters>
    {

        /// <summary>
        /// Returns raw byte arrays for an int id, not DocumentLetters entities.
        /// </summary>
        ICollection<Byte[]> GetDocumentLetterId(int id);
        DocumentLetters GetDocumentLetterCod(string LetterCode);
        ICollection<DocumentLetters> GetDocumentLetterAll(string clientid);
        int GetDocumentLetterNotif(string clientid);
        DocumentLetters SetDocumentLetterDownloaded(int id);
        List<DocumentLetters> GetDocumentLetterByPolicy(string policyNumber);
    }
}
