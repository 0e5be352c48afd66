/*
 * Stores one client e-mail address, identified by ClientId and sequence number, with an optional
 * numeric type; the back-reference to the client is unmapped.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Clients
{
    public class EMails
    {
        public EMails()
        {

        }

        public string ClientId { get; set; }

        public Int64 Seq { get; set; }


        public Int16? EMailType { get; set; }


        public string EMail { get; set; }

        [NotMapped]
        public virtual Clients Clients { get; set; }
    }
}
