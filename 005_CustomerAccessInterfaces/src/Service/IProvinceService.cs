/*
 * Province service that adds a parameterless call returning an IList of Province.
 */
using System.Collections.Generic;
using CustomerAccess.Model.Clients;

namespace CustomerAccess.Interfaces.Service
{
    public interface IProvinceService : IService<Province>
    {
        IList<Province> GetAllProvinces();
    }
}
