using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Policies
{
    /// <summary>
    /// Pagos de una poliza, una fila por ApplicationId y SeqNo
    /// </summary>
    public class Payments
    {
        /// <summary>
        /// Id de aplicacion
        /// </summary>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Secuencia
        /// </summary>
        public int SeqNo { get; set; }

        /// <summary>
        /// Numero de poliza
        /// </summary>
        public string PolicyNumber { get; set; }

        /// <summary>
        /// Fecha de recibo
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? RDate { get; set; }

        /// <summary>
        /// Fecha de aplicacion
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? ADate { get; set; }

        /// <summary>
        /// Monto del recibo
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? RAmount { get; set; }

        /// <summary>
        /// Metodo de pago
        /// </summary>
        public string PaymtMethod { get; set; }

        /// <summary>
        /// Moneda, asignada al leer
        /// </summary>
        [NotMapped]
        public string Currency { get; set; }

        /// <summary>
        /// Poliza del pago
        /// </summary>
        [ForeignKey("ApplicationId")]
        public virtual Policies Policies { get; set; }
    }
}
