using CustomerAccess.Model.Policies;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Products
{
    /// <summary>
    /// Coberturas de una poliza; una cobertura puede repetirse, por eso Seq completa la clave
    /// </summary>
    public class Products
    {
        /// <summary>
        /// Id de aplicacion
        /// </summary>
        [Key, Column(Order = 0)]
        public string ApplicationId { get; set; }

        /// <summary>
        /// Cobertura
        /// </summary>
        [Key, Column(Order = 1)]
        public short Coverage { get; set; }

        /// <summary>
        /// Secuencia
        /// </summary>
        [Key, Column(Order = 2)]
        public int Seq { get; set; }

        /// <summary>
        /// Producto
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// Fecha de inicio
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Indica si es la cobertura base
        /// </summary>
        public bool? IsBaseCoverage { get; set; }

        /// <summary>
        /// Descripcion del estado
        /// </summary>
        public string StatusDesc { get; set; }

        /// <summary>
        /// Estado que se muestra
        /// </summary>
        [NotMapped]
        public string StatusProd { get; set; }

        /// <summary>
        /// Tasa garantizada
        /// </summary>
        public decimal? GuranteedRate { get; set; }

        /// <summary>
        /// Extra prima
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? ExtraPremium { get; set; }

        /// <summary>
        /// Capital asegurado
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0}", ApplyFormatInEditMode = true)]
        public decimal? SumInsured { get; set; }

        /// <summary>
        /// Premio
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? Premium { get; set; }

        /// <summary>
        /// Moneda, asignada al leer
        /// </summary>
        [NotMapped]
        public string Currency { get; set; }

        /// <summary>
        /// Renta diaria de la poliza, solo para la cobertura de renta temporaria
        /// </summary>
        [NotMapped]
        public RentaDiaria DiaryRent { get; set; }
    }
}
