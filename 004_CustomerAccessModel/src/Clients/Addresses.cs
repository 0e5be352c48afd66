using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Clients
{
    /// <summary>
    /// Address of a client, one row per ClientId and Seq; AddressType tells legal from
    /// correspondence addresses.
    /// </summary>
    public class Addresses
    {
        public Addresses()
        {

        }

        public string ClientId { get; set; }

        public Int64 Seq { get; set; }

        public string AddressType { get; set; }

        public string Address { get; set; }

        [NotMapped]
        public virtual Clients Clients { get; set; }
    }
}
