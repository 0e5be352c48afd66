/*
 * Client repository with lookups by string id, by document type, number and sex, by policy number
 * plus document, and by user account. Two checks return an eStatusCreate value.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data
{
    public interface IClientsRepository : IRepository<Clients>
    {
        Clients GetClient(string id);
        Clients GetClient(string docType, string docNumber, string Sex);
        ICollection<Clients> GetAllClient();
        Clients GetClientFilter(string PolicyNumber, string TypDoc, string NumDoc, string Sex);

        eStatusCreate GetClientValidate(string DocType, string DocNumber, string Sex, string policy, string user);

        /// <summary>
        /// Takes the same arguments as GetClientValidate, plus a birth date passed as a string.
        /// </summary>
        eStatusCreate ValidateClientInfo(string DocType, string DocNumber, string Sex, string policy, string user, string dateBirth);

        Clients GetClientByUser(Users user);
    }
}
