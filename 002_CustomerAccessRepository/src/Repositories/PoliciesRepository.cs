/*
 * Looks up insurance policies by application id, by policy number, or by the client's document
 * type, document number and sex. It enriches them through sibling repositories built on the same
 * context: StatusPols supplies the status matched on the trimmed, upper-cased StatusDesc, Clients
 * reloads the holder and, in GetPolicyId, the life planner, and Users turns a client id into
 * document data. The two status filters drop policies whose status has no matching row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomerAccess.Repository;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Products;

namespace CustomerAccess.Repository.Repositories
{
    public class PoliciesRepository : Repository<Policies>, IPoliciesRepository
    {
        public PoliciesRepository(GenericDbContext context) : base(context)
        {
        }

        public Policies GetPolicyByAppId(string applicationId)
        {
            // Only the stored ApplicationId is trimmed, so the argument must already be free of
            // padding; the result is null when nothing matches.
            return GetContext().Set<Policies>().Where(m => m.ApplicationId.Trim() == applicationId).FirstOrDefault();
        }

        public Policies GetPolicyByPolicyNumber(string policyNumber)
        {
            return GetContext().Set<Policies>().Where(m => m.PolicyNumber == policyNumber).FirstOrDefault();
        }

        public ICollection<Policies> GetPolicyAll()
        {
            OpenKeySymmetric();
            var policies = GetContext().Set<Policies>().Include("Clients").Include("Products").ToList();
            CloseKeySymmetric();
            return policies;
        }

        public Policies GetPolicyId(bool? isActive, string id)
        {
            // The helper repositories are built on this repository's own context, so their queries
            // share its change tracker.
            IStatusPolsRepository inRepositoryStatusPols = new StatusPolsRepository(context);
            IClientsRepository inRepositoryClient = new ClientsRepository(context);
            OpenKeySymmetric();
            // Both sides of the ApplicationId comparison are trimmed here, unlike in
            // GetPolicyByAppId. The result is null when no policy matches, and then no enrichment
            // happens.
            var policies = GetContext().Set<Policies>().Include("Clients").Include("InsuredClient").Include("Products").Where(m => m.ApplicationId.Trim() == id.Trim()).FirstOrDefault();
            CloseKeySymmetric();
            if (policies != null)
            {
                var statePol = inRepositoryStatusPols.GetStatusPolByStatus(policies.StatusDesc.Trim().ToUpper());
                if (statePol != null)
                {
                    policies.StatusPol = statePol.StatusPolicy;
                }
                // Clients is replaced by a fresh lookup on ClientId even though it was included
                // above. LifePlanner comes from the same clients repository by LifePlannerId.
                policies.Clients = inRepositoryClient.GetClient(policies.ClientId);
                policies.LifePlanner = inRepositoryClient.GetClient(policies.LifePlannerId);
                if (policies.LifePlanner == null)
                {
                    // A placeholder client with an empty FullName stands in when no life planner
                    // is found, so callers can read LifePlanner.FullName without a null check.
                    Clients life = new Clients();
                    life.FullName = "";
                    policies.LifePlanner = life;
                }
                // IsActive is overwritten only when the caller passes a value; null keeps what was
                // loaded.
                if (isActive.HasValue)
                {
                    policies.IsActive = isActive;
                }
            }
            return policies;
        }

        public Policies GetPolicy(string id)
        {
            IStatusPolsRepository inRepositoryStatusPols = new StatusPolsRepository(context);
            IClientsRepository inRepositoryClient = new ClientsRepository(context);
            OpenKeySymmetric();
            // Despite the parameter name, id is matched against PolicyNumber. Only the holder
            // client is refreshed, and LifePlanner is left as loaded.
            var policies = this.GetPolicyByPolicyNumber(id);
            CloseKeySymmetric();

            if (policies != null)
            {
                var statePol = inRepositoryStatusPols.GetStatusPolByStatus(policies.StatusDesc.Trim().ToUpper());
                if (statePol != null)
                {
                    policies.StatusPol = statePol.StatusPolicy;
                }
                policies.Clients = inRepositoryClient.GetClient(policies.ClientId);
            }
            return policies;
        }

        public ICollection<Policies> GetStatusPolicies(string status, string clientid)
        {
            IUsersRepository inRepositoryUser = new UsersRepository(context);
            IStatusPolsRepository inRepositoryStatusPols = new StatusPolsRepository(context);
            IClientsRepository inRepository = new ClientsRepository(context);
            try
            {
                OpenKeySymmetric();
                // The user supplies the document type, number and sex of the holder. A policy
                // matches when all three agree with its included Clients row, compared after
                // trimming and upper-casing.
                var user = inRepositoryUser.GetUser(clientid);
                
                List<Policies> policies = GetContext().Set<Policies>().Include("Clients").Include("InsuredClient").Where(m => m.Clients.DocType.Trim().ToUpper() == user.DocType.Trim().ToUpper()
                && m.Clients.DocNumber.Trim() == user.DocNumber.Trim().ToUpper() && m.Clients.Sex.Trim().ToUpper() == user.Sex.Trim().ToUpper()).ToList();

                var statesPol = inRepositoryStatusPols.GetStatusPolAll();

                // On the normal path the key is closed here; if an earlier step throws, the catch
                // below closes it.
                CloseKeySymmetric();
                // Only the exact string "Activa" selects active statuses; any other value, null
                // included, selects status rows whose IsActive is false.
                var isactive = (status == "Activa")?true:false;
                // Looping over a ToList copy lets the body remove items from policies. A policy
                // survives only if some status row has its trimmed, upper-cased StatusDesc and the
                // requested IsActive; for example, StatusDesc " lapsed " matches a row with Status
                // "LAPSED" when that row's IsActive equals isactive, and otherwise the policy is
                // removed.
                foreach (var pol in policies.ToList())
                {
                    var state = statesPol.FirstOrDefault(m => m.Status.Trim().ToUpper() == pol.StatusDesc.Trim().ToUpper() &&  m.IsActive == isactive);
                    if (state != null)
                    {
                        policies.Find(m => m == pol).StatusPol = state.StatusPolicy;
                        policies.Find(m => m == pol).IsActive = state.IsActive;
                        policies.Find(m => m == pol).StatusId = state.Id;
                    }
                    else
                    {
                        policies.Remove(pol);
                    }
                }
                return policies;
            }catch(Exception)
            {
                CloseKeySymmetric();
                return new List<Policies>();
            }
        }

        public ICollection<Policies> GetPolicies(string docType, string docNumber, string sex)
        {
            // Returns every policy of the matching client regardless of status, and no key is
            // opened for this query.
            var policies = GetContext().Set<Policies>().Include("Clients").Include("InsuredClient").Where(m => m.Clients.DocType.Trim().ToUpper() == docType.Trim().ToUpper()
                && m.Clients.DocNumber.Trim() == docNumber.Trim().ToUpper() && m.Clients.Sex.Trim().ToUpper() == sex.Trim().ToUpper()).ToList();
            return policies;
        }

        public ICollection<Policies> GetActivePolicies(string docType, string docNumber, string sex)
        {
            List<Policies> policies = GetContext().Set<Policies>().Include("Clients").Include("InsuredClient").Where(m => m.Clients.DocType.Trim().ToUpper() == docType.Trim().ToUpper()
                && m.Clients.DocNumber.Trim() == docNumber.Trim().ToUpper() && m.Clients.Sex.Trim().ToUpper() == sex.Trim().ToUpper()).ToList();

            // Applies the same status filter as GetStatusPolicies with the active flag fixed to
            // true. Unlike that method, it opens no key, has no try/catch and does not set
            // StatusId.
            IStatusPolsRepository inRepositoryStatusPols = new StatusPolsRepository(context);
            var statesPol = inRepositoryStatusPols.GetStatusPolAll();

            foreach (var pol in policies.ToList())
            {
                var state = statesPol.FirstOrDefault(m => m.Status.Trim().ToUpper() == pol.StatusDesc.Trim().ToUpper() && m.IsActive == true);
                if (state != null)
                {
                    policies.Find(m => m == pol).StatusPol = state.StatusPolicy;
                    policies.Find(m => m == pol).IsActive = state.IsActive;
                }
                else
                {
                    policies.Remove(pol);
                }
            }

            return policies;
        }
    }
} 
