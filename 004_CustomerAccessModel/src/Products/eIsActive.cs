/*
 * Activa maps to 1 and Inactiva to 0; Pendiente is 3, so 2 is skipped.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Products
{
    public enum eIsActive
    {
        Activa = 1,
        Inactiva =0,
        Pendiente = 3
    }
}
