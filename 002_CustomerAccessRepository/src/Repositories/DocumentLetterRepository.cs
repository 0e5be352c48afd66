/*
 * Gives a user the letters issued for their policies and the stored letter files.
 * GetDocumentLetterAll finds the user by login and collects the numbers of policies whose client
 * has the user's document type, number and sex. It then loads those letters and attaches each
 * letter's TypeDocs, and GetDocumentLetterNotif sums their Notifications. File content comes from
 * EncryptedFileStore and is decrypted in SQL, while SetDocumentLetterDownloaded records download
 * times.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// The document letter table repository.
    /// </summary>
    public class DocumentLetterRepository : Repository<DocumentLetters>, IDocumentLetterRepository
    {
        #region constructor

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="context"></param>
        public DocumentLetterRepository(GenericDbContext context) : base(context)
        {
        }

        #endregion constructor

        #region public methods

        public ICollection<DocumentLetters> GetDocumentLetterAll(string clientid)
        {
            List<DocumentLetters> response = new List<DocumentLetters>();
            OpenKeySymmetric();
            var user = GetContext().Set<Users>().Where(m => m.User == clientid).FirstOrDefault();
            if (user != null)
            {
                // Document fields are compared trimmed and upper-cased, so padding or case
                // differences in stored values still match. Policy numbers are trimmed, and
                // letters are matched on their trimmed numbers.
                var policyNumbers = GetContext().Set<Policies>().Include(c => c.Clients).Include(c=>c.InsuredClient).Where(m => m.Clients.DocType.Trim().ToUpper() == user.DocType.Trim().ToUpper() && m.Clients.DocNumber.Trim().ToUpper() == user.DocNumber.Trim().ToUpper() && m.Clients.Sex.Trim().ToUpper() == user.Sex.Trim().ToUpper()).Select(m => m.PolicyNumber.Trim()).ToList();
                // Contains sends the policy-number list to the database as a set to match against.
                // An empty list yields no letters.
                response = GetContext().Set<DocumentLetters>().Where(m => policyNumbers.Contains(m.PolicyNumber.Trim())).ToList();
                
                foreach (var item in response)
                {
                    // TypeDocs is looked up with one query per letter and stays null when no row
                    // has that letter code.
                    item.TypeDocs = GetContext().Set<TypeDocs>().Where(m => m.LetterCode == item.LetterCode).FirstOrDefault();
                }
            }
            CloseKeySymmetric();
            return response;
        }

        public int GetDocumentLetterNotif(string clientid)
        {
            // An unknown login gives an empty list, and so a sum of zero.
            return GetDocumentLetterAll(clientid).Sum(m => m.Notifications);
        }

        public DocumentLetters GetDocumentLetterCod(string LetterCode)
        {
            return GetContext().Set<DocumentLetters>().Where(m => m.LetterCode == LetterCode).FirstOrDefault();
        }

        public List<DocumentLetters> GetDocumentLetterByPolicy(string policyNumber)
        {
            return GetContext().Set<DocumentLetters>().Where(m => m.PolicyNumber == policyNumber).ToList();
        }

        public ICollection<byte[]> GetDocumentLetterId(int id)
        {
            var doc = GetContext().Set<DocumentLetters>().Where(m => m.Id == id).FirstOrDefault();
            // An unknown id has no file.
            if (doc == null)
                return null;
            // Each row is one stored piece of the file, decrypted by SQL Server's DECRYPTBYKEY and
            // returned in PieceNo order. DECRYPTBYKEY gives NULL when no matching key is open,
            // which is why the query runs after OpenKeySymmetric.
            string sql = "SELECT decryptbykey(Data) AS FileArray FROM[EncryptedFileStore] WHERE[FileGuid] = @Guid ORDER BY[PieceNo]";
            OpenKeySymmetric();
            try
            {
                return GetContext().Database.SqlQuery<byte[]>(sql, new SqlParameter("@Guid", doc.Guid)).ToList();
            }
            finally
            {
                // The finally block makes CloseKeySymmetric run even when the query throws.
                CloseKeySymmetric();
            }
        }

        public DocumentLetters SetDocumentLetterDownloaded(int id)
        {
            var doc = GetContext().Set<DocumentLetters>().Where(m => m.Id == id).FirstOrDefault();
            // An unknown id gives null. FirstDownload is set only once, while LastDownload is
            // updated on every call. The change is saved right away through the shared context.
            if (doc == null)
                return null;
            if(doc.FirstDownload==null)
                doc.FirstDownload = DateTime.Now;
            doc.LastDownload = DateTime.Now;
            GetContext().SaveChanges();
            return doc;
        }
        #endregion public methods
    }
}
