using CustomerAccess.Model.Products;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Policies
{
    /// <summary>
    /// Clase de Polizas para la Aplicación de Renta Diaria.
    /// </summary>
    [Table("RentaDiaria")]
    public class RentaDiaria
    {
        /// <summary>
        /// Numero de poliza
        /// </summary>
        [Key]
        public string PolicyNumber { get; set; }

        /// <summary>
        /// Fecha de Alta de la Póliza
        /// </summary>
        public DateTime? EmisionDate { get; set; }

        /// <summary>
        /// Días contratados
        /// </summary>
        public int HiredDays { get; set; }

        /// <summary>
        /// Días restantes
        /// </summary>
        public int RemainingDays { get; set; }

        /// <summary>
        /// Póliza asociada
        /// </summary>
        [ForeignKey("PolicyNumber")]
        public virtual Policies Policy { get; set; }
    }
}
