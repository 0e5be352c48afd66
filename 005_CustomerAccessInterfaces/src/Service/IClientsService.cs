/*
 * Client service with the IClientsRepository signatures except the GetClient overload taking
 * document type, number and sex. Its validations return eStatusCreate.
 */
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Clients;
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Service
{
    public interface IClientsService : IService<Clients>
    {
        Clients GetClient(string id);
        ICollection<Clients> GetAllClient();
        Clients GetClientFilter(string PolicyNumber, string TypDoc, string NumDoc, string Sex);

        eStatusCreate GetClientValidate(string DocType, string DocNumber, string Sex, string policy, string user);
        /// <summary>
        /// Takes the birth date as a string, as the repository method does.
        /// </summary>
        eStatusCreate ValidateClientInfo(string DocType, string DocNumber, string Sex, string policy, string user, string dateBirth);
        Clients GetClientByUser(Users user);
    }
}
