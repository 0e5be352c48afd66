/*
 * Numbers each kind of customer change request from 1 to 8, which leaves 0, the default value,
 * outside the enum.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Enums
{
    public enum TransactionTypeEnum
    {

        CambioDomicilioParticular = 1,
        CambioDomicilioFiscal = 2,
        CambioDomicilioCorrespondencia = 3,
        CambioTeléfonoParticular = 4,
        CambioTeléfonoCelular = 5,
        CambioTeléfonoLaboral = 6, 
        CambioEmail = 7,
        AceptaciónDocumentación =8

    }
}
