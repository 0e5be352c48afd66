using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Documentations
{
    /// <summary>
    /// Documentaciones por cliente / usuario
    /// </summary>
    public class DocumentLetters
    {
        /// <summary>
        /// Id
        /// </summary>
        [Key,
        DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }

        /// <summary>
        /// Código de la carta
        /// </summary>
        public string LetterCode { get; set; }

        /// <summary>
        /// Fecha de la primera descarga
        /// </summary>
        public DateTime? FirstDownload { get; set; }

        /// <summary>
        /// Fecha de la ultima descarga
        /// </summary>
        public DateTime? LastDownload { get; set; }

        /// <summary>
        /// Poliza
        /// </summary>
        [MaxLength(15)]
        public string PolicyNumber { get; set; }

        /// <summary>
        /// ID de ala tabla de tipos
        /// </summary>
        [NotMapped]
        public int GroupId
        {
            // Returns -1 when no type is attached, so callers can tell a missing type from a real
            // group id.
            get { return (this.TypeDocs == null ? -1 : TypeDocs.GroupId); }
        }

        /// <summary>
        /// Fecha de proceso
        /// </summary>
        public DateTime? ProccessDate { get; set; }

        /// <summary>
        /// GUID.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Nombre de archivo.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Documento.
        /// </summary>
        [NotMapped]
        public byte[] File { get; set; }

        /// <summary>
        /// Tipos
        /// </summary>
        [NotMapped]
        public virtual TypeDocs TypeDocs { get; set; }

        /// <summary>
        /// Indica si tendrá notificaciones
        /// </summary>
        [NotMapped]
        public int Notifications
        {
            // Returns 1 while the download window is still open and nothing has been downloaded
            // yet, otherwise 0.
            get
            {
                int days = 0;
                DateTime checkDate;

                // Any recorded download, first or last, ends the notification regardless of the
                // window.
                if (LastDownload != null || FirstDownload != null)
                {
                    return 0;
                }

                // Without a type the window is zero days, so the letter only notifies on its
                // process day.
                if (this.TypeDocs != null)
                {
                    // Requires Download to have a value whenever a type is attached.
                    days = this.TypeDocs.Download.Value;
                }

                // Requires ProccessDate to be set for letters never downloaded. Example: processed
                // 10 days ago with Download = 15 gives a check date 5 days ahead, so the result is
                // 1.
                checkDate = ProccessDate.Value.Date.AddDays(days);

                // Inclusive comparison: the last day of the window still notifies.
                return DateTime.Today.Date <= checkDate ? 1 : 0;
            }
        }
    }
}
