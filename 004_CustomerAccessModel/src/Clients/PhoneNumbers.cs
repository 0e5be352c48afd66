/*
 * Stores one client phone number as text, identified by ClientId and sequence number, with a text
 * type; the back-reference to the client is unmapped.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Clients
{
    public class PhoneNumbers
    {
        public PhoneNumbers()
        {

        }

        public string ClientId { get; set; }

       
        public Int64 Seq { get; set; }

        public string PhoneNumberType { get; set; }

        public string PhoneNumber { get; set; }

        [NotMapped]
        public virtual Clients Clients { get; set; }

    }
}
