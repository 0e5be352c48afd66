using CustomerAccess.Model.Clients;

namespace CustomerAccess.Interfaces.Data
{
    /// <summary>
    /// Data access for provinces.
    /// </summary>
    public interface IProvinceRepository : IRepository<Province>
    {
    }
}
