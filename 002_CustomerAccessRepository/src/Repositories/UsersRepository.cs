/*
 * Looks up users and decides whether a user may see an application, a document or a client by
 * matching the user's DocType, DocNumber and Sex against client records. Each validation method
 * opens the bracket with OpenKeySymmetric and resolves the user via GetUser. Where needed, it
 * finds the target's client id through other repositories that share the same context. It then
 * checks whether that id is among the user's trimmed client ids. Any exception makes a validation
 * return false, and finally always runs CloseKeySymmetric.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Account;
using System;
using System.Linq;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// Usuarios
    /// </summary>
    public class UsersRepository : Repository<Users>, IUsersRepository
    {
        /// <summary>
        /// Usuarios
        /// </summary>
        /// <param name="context"></param>
        public UsersRepository(GenericDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Exact match on the User column; returns null if there is none. It does not open the key
        /// bracket itself, so the validation methods here call it after OpenKeySymmetric.
        /// </summary>
        public Users GetUser(string id)
        {
            return GetContext().Set<Users>().Where(m => m.User == id).FirstOrDefault();
        }

        public Users GetUserByClient(string DocType, string DocNumber, string Sex)
        {
            OpenKeySymmetric();
            // Both sides are trimmed and DocType is also upper-cased, so " dni " matches "DNI";
            // DocNumber and Sex are only trimmed.
            Users users = GetContext().Set<Users>().Where(m => m.DocType.Trim().ToUpper() == DocType.Trim().ToUpper() && m.DocNumber.Trim() == DocNumber.Trim() && m.Sex.Trim() == Sex.Trim()).FirstOrDefault();
            CloseKeySymmetric();
            return users;
        }

        public bool ValidateUserByAppId(string appId, string user)
        {
            // The extra repositories reuse this repository's context, so their queries run inside
            // the same OpenKeySymmetric bracket.
            IPoliciesRepository policyRepository = new PoliciesRepository(context);
            IClientsRepository clientRepository = new ClientsRepository(context);

            try
            {
                bool result = false;
                OpenKeySymmetric();

                Users dbUser = GetUser(user);
                Model.Policies.Policies dboPolicy = policyRepository.GetPolicyByAppId(appId);

                if (dbUser != null && dboPolicy != null)
                {
                    // ToList loads every client row that matches the user's document triple, so
                    // several client ids can grant access.
                    var clients = GetContext().Clients.Where(c => c.DocType == dbUser.DocType && c.DocNumber == dbUser.DocNumber && c.Sex == dbUser.Sex).ToList();

                    if (clients != null)
                    {
                        var ListIdClient= clients.Select(c => { return c.ClientId.Trim(); });

                        // Client ids are trimmed but the policy's ClientId is compared as stored,
                        // so it must equal a trimmed id exactly.
                        if (ListIdClient.Contains(dboPolicy.ClientId))
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                CloseKeySymmetric();
            }
        }

        public bool ValidateUserByDocumentation(int idCommunication, string user)
        {
            IPoliciesRepository policyRepository = new PoliciesRepository(context);
            IClientsRepository clientRepository = new ClientsRepository(context);
            IDocumentLetterRepository documentLetterRepository = new DocumentLetterRepository(context);

            try
            {
                bool result = false;
                OpenKeySymmetric();

                Users dbUser = GetUser(user);
                Model.Documentations.DocumentLetters dbDocument = documentLetterRepository.GetById(idCommunication);
                // If no document has idCommunication, reading dbDocument.PolicyNumber throws and
                // the catch turns that into false.
                Model.Policies.Policies dboPolicy = policyRepository.GetPolicyByPolicyNumber(dbDocument.PolicyNumber.Trim());

                if (dbUser != null && dboPolicy != null)
                {
                    var clients = GetContext().Clients.Where(c => c.DocType == dbUser.DocType && c.DocNumber == dbUser.DocNumber && c.Sex == dbUser.Sex).ToList();

                    if (clients != null)
                    {
                        var ListIdClient = clients.Select(c => { return c.ClientId.Trim(); });

                        if (ListIdClient.Contains(dboPolicy.ClientId))
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                CloseKeySymmetric();
            }
        }

        public bool ValidateUserByClient(string clientId, string user)
        {
            IClientsRepository clientRepository = new ClientsRepository(context);

            try
            {
                bool result = false;
                OpenKeySymmetric();

                Users dbUser = GetUser(user);
                
                // An unknown user leaves dbUser null, and reading its members here throws; the
                // catch returns false in that case.
                var clients = GetContext().Clients.Where(c => c.DocType == dbUser.DocType && c.DocNumber == dbUser.DocNumber && c.Sex == dbUser.Sex).ToList();

                if (clients != null)
                {
                    var ListIdClient = clients.Select(c => { return c.ClientId.Trim(); });

                    // Here the caller's clientId is compared directly with the trimmed ids, so
                    // padding in clientId prevents a match.
                    if (ListIdClient.Contains(clientId))
                    {
                        result = true;
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                CloseKeySymmetric();
            }
        }
    }
}
