/*
 * Document letter service whose six methods match IDocumentLetterRepository's signatures,
 * including the byte-array lookup by int id and the int count per client id.
 */
using CustomerAccess.Model.Documentations;
using System;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IDocumentLetterService : IService<DocumentLetters>
    {
        ICollection<Byte[]> GetDocumentLetterId(int id);
        DocumentLetters GetDocumentLetterCod(string LetterCode);
        ICollection<DocumentLetters> GetDocumentLetterAll(string clientid);
        int GetDocumentLetterNotif(string clientid);
        DocumentLetters SetDocumentLetterDownloaded(int id);
        List<DocumentLetters> GetDocumentLetterByPolicy(string policyNumber);
    }
}
