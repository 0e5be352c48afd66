/*
 * Records one audited change as a row: the acting user, an optional impersonated user, the table,
 * property and row id, the old and new values, the action, the time and the source IP.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CustomerAccess.Model.Audit
{
    public class AuditObjects
    {
        [Key]
        public int Id { get; set; }


        [Required]
        public string User { get; set; }


        public string UserImpersonate { get; set; }


        [Required]
        public string Table { get; set; }


        [Required]
        public string Property { get; set; }


        public string LastValue { get; set; }


        public string NewValue { get; set; }


        public int FieldId { get; set; }

        [Required]
        public string Action { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// The IP text is capped at 200 characters.
        /// </summary>
        [MaxLength(200)]
        public string Ip { get; set; }

        public AuditObjects()
        {
        }
    }
}
