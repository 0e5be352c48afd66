/*
 * Transaction states start at 1, so the default value 0 is no member.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Enums
{
    public enum TransactionStateEnum
    {
        Pendiente = 1,
        Aceptado = 2,
        Rechazado = 3

    }
}
