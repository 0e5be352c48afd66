/*
 * Requires an unmapped UserIp string on every type that implements it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Interfaces
{
    public interface IAuditable
    {
       
       [NotMapped]
       string UserIp { get; set; }

        
    }
}
