/*
 * Looks up clients and decides whether a person may register as a user, reading Clients, Policies,
 * StatusPols and Users through one shared context. Most reads run between OpenKeySymmetric and
 * CloseKeySymmetric calls. GetClient by id fills the client's convenience fields (LegalTaxAddress,
 * PersonalAddress, EMail, Phone, CelularPhone) by matching each contact list against
 * comma-separated type lists in app settings. GetClientFilter and ValidateClientInfo create a
 * PoliciesRepository (and ValidateClientInfo also a UsersRepository) over the same context, and
 * the validation methods return an eStatusCreate result.
 */
using System.Collections.Generic;
using CustomerAccess.Model.Clients;
using System.Linq;
using Z.EntityFramework.Plus;
using CustomerAccess.Interfaces.Data;
using System;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Account;
using System.Configuration;
using System.Data.Entity;

namespace CustomerAccess.Repository.Repositories
{
    public class ClientsRepository : Repository<Clients>, IClientsRepository
    {
        #region constructor
        public ClientsRepository(GenericDbContext context) : base(context)
        {
        }
        #endregion constructor

        #region Public methods
        public ICollection<Clients> GetAllClient()
        {
            OpenKeySymmetric();
            // AsNoTracking returns entities the context does not track, so changes made to them
            // are not saved by a later SaveChanges.
            var _list = GetContext().Set<Clients>().AsNoTracking().ToList();
            CloseKeySymmetric();
            return _list;
        }

        public Clients GetClient(string id)
        {
            var context = GetContext();
            OpenKeySymmetric();
            // Addresses, e-mails and phone numbers are loaded eagerly because the steps below pick
            // from them. An unknown id gives null and skips those steps.
            var _client = context.Set<Clients>().Include(p => p.Addresses).Include(e => e.EMails).Include(p => p.PhoneNumbers).FirstOrDefault(m => m.ClientId == id);
            CloseKeySymmetric();
            if (_client != null)
            {
                char[] delimiterChars = { ',' };                
                // Each setting is a comma-separated list of type codes, and the first address
                // whose AddressType equals any code wins. For example, a setting of "LEG,FIS"
                // takes the first address typed LEG or FIS in collection order. Split does not
                // trim, so "LEG, FIS" would look for " FIS". The match is exact and
                // case-sensitive, and with no match LegalTaxAddress stays null.
                var adr = ConfigurationManager.AppSettings["legalAddresses"].Split(delimiterChars);               
                _client.LegalTaxAddress = _client.Addresses.FirstOrDefault(a => adr.Any(s => a.AddressType.Equals(s)));

                var cor = ConfigurationManager.AppSettings["correspondenceAddresses"].Split(delimiterChars);
                _client.PersonalAddress = _client.Addresses.FirstOrDefault(x => cor.Any(u => x.AddressType.Equals(u)));

                var searchEmails = ConfigurationManager.AppSettings["mails"].Split(delimiterChars);
                // EMailType is compared through ToString, so the setting holds its text form.
                // EMail is only set when a match exists.
                var mail = _client.EMails.FirstOrDefault(a => searchEmails.Any(s => a.EMailType.ToString().Equals(s)));
                if (mail != null)
                {
                    _client.EMail = mail.EMail;
                }

                // Phones and cell phones use separate lists against the same PhoneNumbers
                // collection. A code present in both lists fills both fields with the same number.
                var searchPhone = ConfigurationManager.AppSettings["phones"].Split(delimiterChars);
                var phone = _client.PhoneNumbers.FirstOrDefault(a => searchPhone.Any(s => a.PhoneNumberType.Equals(s)));
                if (phone !=null)
                {
                    _client.Phone = phone.PhoneNumber;
                }
                var searchCel = ConfigurationManager.AppSettings["cellPhones"].Split(delimiterChars);
                var cellPhone = _client.PhoneNumbers.FirstOrDefault(a => searchCel.Any(s => a.PhoneNumberType.Equals(s)));
                if (cellPhone != null)
                {
                    _client.CelularPhone= cellPhone.PhoneNumber;
                }
            }
            return _client;
        }

        public Clients GetClientFilter(string PolicyNumber, string TypDoc, string NumDoc, string Sex)
        {
            string _clientId = string.Empty;
            var context = GetContext();
            IPoliciesRepository _policyRepository = new PoliciesRepository(context);
            // The policy number takes priority. Documents are used only when it is blank or
            // matches no policy, and the client is then read again by the id found.
            if (!string.IsNullOrWhiteSpace(PolicyNumber))
            {
                OpenKeySymmetric();
                var _pol = _policyRepository.GetPolicyByPolicyNumber(PolicyNumber);
                if (_pol != null)
                    _clientId = _pol.ClientId;
                CloseKeySymmetric();
            }
            if (string.IsNullOrWhiteSpace(_clientId))
            {
                OpenKeySymmetric();
                var _cli = GetClient(TypDoc, NumDoc, Sex);
                if (_cli != null)
                    _clientId = _cli.ClientId;
                CloseKeySymmetric();
            }
            if (!string.IsNullOrWhiteSpace(_clientId))
            {
                OpenKeySymmetric();
                var cli = context.Set<Clients>().FirstOrDefault(m => m.ClientId == _clientId);
                CloseKeySymmetric();
                return cli;
            }

            return null;

        }

        /// <summary>
        /// The birth date text is tried in both day-first and month-first form, so "03/04/1990"
        /// matches either 3 April or 4 March. A client with no stored birth date passes this check.
        /// The result stays NotClient when no client is found.
        /// </summary>
        public eStatusCreate ValidateClientInfo(string DocType, string DocNumber, string Sex, string policy, string user, string dateBirth)
        {
            var validate = eStatusCreate.NotClient;
            GenericDbContext context = GetContext();

            IPoliciesRepository _policyRepository = new PoliciesRepository(context);
            IUsersRepository _usersRepository = new UsersRepository(context);

            OpenKeySymmetric();
            _policyRepository.GetPolicyByPolicyNumber(policy);
            var client = this.GetClient(DocType, DocNumber, Sex);
            var _dates = ParseDatetime(dateBirth);
            // A client who fails the birth-date check leaves the result NotClient. So does date
            // text that fits neither pattern when the client has a stored birth date, since
            // ParseDatetime then returns an empty list.
            if (client != null && (!client.DateOfBirth.HasValue || _dates.Contains(client.DateOfBirth.Value)))
            {

                var _user = _usersRepository.GetUser(user);
                // The user counts as existing when the login is found, or when any user already
                // has this document number on this policy. Either case gives UserExist before any
                // policy check.
                bool dni = context.Users.Where(u => u.DocNumber.Trim() == DocNumber && u.Policy.Trim() == policy).Count() > 0;
                if (_user != null || dni)
                {
                    validate = eStatusCreate.UserExist;
                }
                else if (!_policyRepository.GetPolicies(DocType, DocNumber, Sex).Select(p => p.PolicyNumber).Contains(policy))
                {
                    // Checks run in order: an existing user, then the policy being among those
                    // held under these documents, then at least one active policy. UserNotExist
                    // means all of them passed.
                    validate = eStatusCreate.PolicyInvalid;

                }
                else if (_policyRepository.GetActivePolicies(DocType, DocNumber, Sex).Count == 0)
                {
                    validate = eStatusCreate.NotActivePolicies;
                }
                else
                {
                    validate = eStatusCreate.UserNotExist;
                }
            }
            CloseKeySymmetric();
            return validate;
        }

        public eStatusCreate GetClientValidate(string DocType, string DocNumber, string Sex, string policy, string user)
        {

            var context = GetContext();

           

            OpenKeySymmetric();
            var _clients = context.Set<Clients>().AsParallel().Where(m => (m.DocType == DocType && m.DocNumber == DocNumber && m.Sex == Sex)).ToList();
            
            var _policy = context.Set<Policies>().Include(p => p.Clients).FirstOrDefault(m => m.PolicyNumber.Trim() == policy);
            var _status = this.GetContext().Set<StatusPols>().Where(m => m.IsDeleted == false).ToList();
            var _user = context.Set<Users>().FirstOrDefault(m => m.User.Trim() == user);
            CloseKeySymmetric();

            // A user with this login whose sex, document type and number all match the input ends
            // the check as UserAlreadyCreate before the policy is examined.
            if (_user != null && _user.Sex.TrimEnd() == Sex.TrimEnd() && _user.DocType.TrimEnd() == DocType.TrimEnd() && _user.DocNumber ==  DocNumber.TrimEnd())
            {
                return eStatusCreate.UserAlreadyCreate;
            }
            else if (_clients != null && _policy != null)
            {
                // The policy's StatusDesc is matched to an active, not-deleted StatusPols row,
                // ignoring case and outer spaces. With no such row the result is PolicyInvalid. A
                // match copies StatusPolicy and IsActive onto the loaded policy.
                var status = _status.FirstOrDefault(m => m.Status.Trim().ToUpper() == _policy.StatusDesc.Trim().ToUpper() && m.IsActive);
                if (status != null)
                {
                    _policy.StatusPol = status.StatusPolicy;
                    _policy.IsActive = status.IsActive;
                }
                else
                {
                    return eStatusCreate.PolicyInvalid;
                }
                // The policy must belong to one of the clients with these documents. Otherwise the
                // result falls through to NotClient.
                var _policyClient = _clients.FirstOrDefault(m => m.ClientId.Trim() == _policy.ClientId.Trim());
                
                if (_policyClient != null)
                {
                    // A user already registered for these trimmed document fields on this policy
                    // gives UserExist; otherwise the result is UserNotExist.
                    var _policyUser = context.Set<Users>().FirstOrDefault(m => m.DocType.Trim() == _policyClient.DocType.Trim() && m.Policy.Trim() == _policy.PolicyNumber.Trim() && m.DocNumber.Trim() == _policyClient.DocNumber.Trim() && m.Sex.Trim() == _policyClient.Sex.Trim());
                    if (_policyUser != null)
                    {

                        return eStatusCreate.UserExist;
                    }
                    return eStatusCreate.UserNotExist;
                }
            }
            return eStatusCreate.NotClient;
        }

        public Clients GetClient(string docType, string docNumber, string Sex)
        {
            // Only clients whose ClientId starts with J or N are returned. Other clients with
            // matching documents give null here.
            return context.Set<Clients>().FirstOrDefault(m => (m.DocType == docType && m.DocNumber == docNumber && m.Sex == Sex && (m.ClientId.StartsWith("J") || m.ClientId.StartsWith("N"))));
        }

        private List<DateTime> ParseDatetime(string strDate)
        {
            // Both patterns are tried on the same text, so "03/04/1990" yields two dates,
            // "25/04/1990" yields one, and text fitting neither yields none. A null provider means
            // the current culture supplies the '/' separator.
            string[] patterns = { "dd/MM/yyyy", "MM/dd/yyyy" };
            List<DateTime> _dates = new List<DateTime>();
            foreach (string pattern in patterns)
            {
                DateTime result = DateTime.MinValue;
                if (DateTime.TryParseExact(strDate, pattern, null, System.Globalization.DateTimeStyles.None, out result))
                {
                    _dates.Add(result);
                }
            }
            return _dates;
        }

        public Clients GetClientByUser(Users user)
        {
            OpenKeySymmetric();
            // SingleOrDefault throws if more than one client shares these document fields, and
            // gives null if none does.
            var _client = context.Set<Clients>().Where(m => m.DocType.Equals(user.DocType) && m.DocNumber.Equals(user.DocNumber) && m.Sex.Equals(user.Sex)).SingleOrDefault();
            CloseKeySymmetric();
            return _client;
        }
        #endregion Public methods
    }
}
