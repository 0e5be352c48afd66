using CustomerAccess.Model.Products;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace CustomerAccess.Model.Policies
{
    /// <summary>
    /// Polizas
    /// </summary>
    public class Policies
    {
        #region Constructor
        public Policies() { }
        #endregion

        #region Properties

        /// <summary>
        /// Id de aplicacion
        /// </summary>
        [Key,
        DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ApplicationId { get; set; }

        /// <summary>
        /// Numero de poliza
        /// </summary>
        public string PolicyNumber { get; set; }

        /// <summary>
        /// Fecha del ultimo cambio
        /// </summary>
        public DateTime? LastChangeDate { get; set; }

        /// <summary>
        /// Id de Promotor de vida
        /// </summary>
        public string LifePlannerId { get; set; }

        /// <summary>
        /// Id del cliente
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Id de Asegurado
        /// </summary>
        public string InsuredClientId { get; set; }

        /// <summary>
        /// Estado
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Id de Estado
        /// </summary>
        [NotMapped]
        public int StatusId { get; set; }

        /// <summary>
        /// Descripcion del estado
        /// </summary>
        public string StatusDesc { get; set; }

        /// <summary>
        /// Fecha de inicio
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fecha de emision
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? EmmissionDate { get; set; }

        /// <summary>
        /// Fecha de finalizacion
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Tipo de facturacion
        /// </summary>
        public string BillMode { get; set; }

        /// <summary>
        /// Moneda
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Metodo de pago
        /// </summary>
        public string PaymentMethod { get; set; }

        /// <summary>
        /// Cuenta de pago
        /// </summary>
        public string PaymentAccount { get; set; }

        /// <summary>
        /// Impuesto por sello
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? StampTax { get; set; }

        /// <summary>
        /// Impuesto por seguro social
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? SSNTax { get; set; }

        /// <summary>
        /// Impuesto por ingresos brutos
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? IIBBTax { get; set; }

        /// <summary>
        /// Impuesto por polizas
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? PolicyFee { get; set; }

        /// <summary>
        /// Fondos de cuenta principal
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? FundsMainAccount { get; set; }

        /// <summary>
        /// Fondos de cuenta adicional
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? FundsAdditional { get; set; }

        /// <summary>
        /// Rescate por cuenta principal
        /// </summary>
        public decimal? RescueMainAccount { get; set; }

        /// <summary>
        /// Rescate por cuenta adicional
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? RescueAdditional { get; set; }

        /// <summary>
        /// Monto de prestamo
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? LoanAmount { get; set; }

        /// <summary>
        /// Included in PremiumTot along with the premium and taxes.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? CashEnhac { get; set; }

        /// <summary>
        /// Fecha de la ultima actualizacion del sistema
        /// </summary>
        public DateTime? LastSystemUpdate { get; set; }

        /// <summary>
        /// Fecha de la ultima actualizacion del prestamo
        /// </summary>
        public DateTime? LastLoanUpdate { get; set; }

        /// <summary>
        /// Fecha de la ultima actualizacion del rescate
        /// </summary>
        public DateTime? LastRescueAccountUpdate { get; set; }

        /// <summary>
        /// Fecha de la ultima actualizacion de factura
        /// </summary>
        public DateTime? LastInvoiceUpdate { get; set; }

        /// <summary>
        /// Rescate Temporal
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? RescueTemp { get; set; }

        /// <summary>
        /// Rescate
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        public decimal? Rescue {get;set;}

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
        /// Apellido del promotor de vida
        /// </summary>
        public string LPLastName { get; set; }

        /// <summary>
        /// Nombre del promotor de vida
        /// </summary>
        public string LPFirstName { get; set; }

        /// <summary>
        /// Tasa garantizada
        /// </summary>
        public decimal? GuranteedRate { get; set; }

        private string _lpPhone;

        /// <summary>
        /// Telefono del promotor de vida
        /// </summary>
        public string LPTelephone
        {
            get
            {
                // Phones starting with "700" or "900" are replaced by a fixed number on read; the
                // stored value is kept unchanged in _lpPhone. A null phone passes through as null.
                return _lpPhone != null && (_lpPhone.StartsWith("700") || _lpPhone.StartsWith("900")) ? "0800-555-0100" : _lpPhone;
            }
            set
            {
                _lpPhone = value;
            }
        }

        /// <summary>
        /// Celular del promotor de vida
        /// </summary>
        public string LPMobile { get; set; }

        /// <summary>
        /// Correo electronico del promotor de vida
        /// </summary>
        public string LPEMail { get; set; }

        /// <summary>
        /// No display format is set, unlike the fund and rescue amounts.
        /// </summary>
        public decimal? GuranteedRateAdditionalFunds { get; set; }

        /// <summary>
        /// Fondos totales
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        [NotMapped]
        public decimal? TotFunds {
            get
            {
                var main = FundsMainAccount;
                var additional = FundsAdditional;

                // Unlike TotRescue, a missing amount in either account makes the total unknown
                // instead of counting as zero. Example: main 100, additional null gives null, not
                // 100.
                if (main == null || additional == null) {
                    return null;
                } else {
                    return main + additional;
                }
            }
        }

        /// <summary>
        /// Estado de la poliza
        /// </summary>
        [NotMapped]
        public string StatusPol { get; set; }

        /// <summary>
        /// Indica si la poliza esta activa
        /// </summary>
        [NotMapped]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Rescate total
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        [NotMapped]
        public decimal? TotRescue
        {
            get
            {
                // Sum over nullable decimals skips nulls, so missing parts count as zero and all
                // four null gives 0, never null. Example: 50, null, 20, null gives 70.
                return new decimal?[] { RescueMainAccount, RescueAdditional, RescueTemp, Rescue }.Sum();
            }
        }

        /// <summary>
        /// Pago automatizado
        /// </summary>
        public string AutomaticPayment { get; set; }

        /// <summary>
        /// Dirección de envío de correspondencia.
        /// </summary>
        public string MailingAddress { get; set; }

        /// <summary>
        /// Código postal del envío de correspondencia.
        /// </summary>
        public string MailingZipcode { get; set; }

        /// <summary>
        /// Ciudad del envío de correspondencia.
        /// </summary>
        public string MailingCity { get; set; }

        /// <summary>
        /// Localidad del envío de correspondencia.
        /// </summary>
        public string MailingState { get; set; }

        /// <summary>
        /// Premio total
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0.00}", ApplyFormatInEditMode = true)]
        [NotMapped]
        public decimal? PremiumTot {
            get
            {
                // Nulls are skipped by Sum, so the total is never null even when every component
                // is missing.
                var total = new decimal?[] { Premium, StampTax, SSNTax, IIBBTax, PolicyFee, CashEnhac }.Sum();
                // Formatting to text and parsing back rounds the total to two decimals. Example:
                // 1234.567 becomes 1234.57.
                return decimal.Parse(string.Format("{0:#,##0.00}", total));
            }
        }

        /// <summary>
        /// Indica si se deben mostrar los fondos y rescates garantizados.
        /// </summary>
        public int? ShowFondRescGarantizados { get; set; }

        /// <summary>
        /// Fondo Garantizado Cuenta Principal
        /// </summary>
        public double? FondoGarantCtaPpal { get; set; }

        /// <summary>
        /// Fondo Garantizado Cuenta Adicional
        /// </summary>
        public double? FondoGarantCtaAdic { get; set; }

        /// <summary>
        /// Rescate Garantizado Cuenta Principal
        /// </summary>
        public double? RescateGarantCtaPpal { get; set; }

        /// <summary>
        /// Rescate Garantizado Cuenta Adicional
        /// </summary>
        public double? RescateGarantCtaAdic { get; set; }

        /// <summary>
        /// Rescate Garantizado Prorrogado / Saldado
        /// </summary>
        public double? RescateGarantProrSald { get; set; }

        /// <summary>
        /// Suma Total de los FG.
        /// </summary>
        [NotMapped]
        public double? FondosGarantizadosTotal
        {
            get
            {
                // Both accounts must have a value; otherwise the total is null rather than a
                // partial sum.
                if (FondoGarantCtaPpal == null || FondoGarantCtaAdic == null)
                {
                    return default(double?);
                }
                return (FondoGarantCtaPpal + FondoGarantCtaAdic);
            }
        }

        /// <summary>
        /// Suma Total de los RG.
        /// </summary>
        [NotMapped]
        public double? RescatesGarantizadosTotal
        {
            get
            {
                // First the two account rescues are added, null if either is missing.
                double? accountsTotal = RescateGarantCtaPpal != null && RescateGarantCtaAdic != null ? RescateGarantCtaPpal + RescateGarantCtaAdic : default(double?);
                // The extended or paid-up rescue must also be present, so a null in any of the
                // three parts yields null. Example: 10, 20 and 5 give 35; 10, 20 and null give
                // null.
                return !(accountsTotal != null && RescateGarantProrSald != null) ? default(double?) : (accountsTotal + RescateGarantProrSald);
            }
        }

        /// <summary>
        /// IVA del premio total
        /// </summary>
        public decimal? IVA { get; set; }

        /// <summary>
        /// Compared against Status text to decide whether a policy is active. It is a mutable
        /// static field, so any assignment affects every caller.
        /// </summary>
        public static string STATUS_ACTIVE = "Activa";

        /// <summary>
        /// Cliente titular de la poliza
        /// </summary>
        [ForeignKey("ClientId")]
        public virtual Clients.Clients Clients { get; set; }

        /// <summary>
        /// Cliente asegurado de la poliza
        /// </summary>
        [ForeignKey("InsuredClientId")]
        public virtual Clients.Clients InsuredClient { get; set; }

        /// <summary>
        /// Promotor de vida
        /// </summary>
        [NotMapped]
        public virtual Clients.Clients LifePlanner { get; set; }

        /// <summary>
        /// Productos de la poliza
        /// </summary>
        [ForeignKey("ApplicationId")]
        public virtual ICollection<Products.Products> Products { get; set; }

        #endregion
    }
}
