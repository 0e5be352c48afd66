/*
 * Holds a requested address change whose Id is also the foreign key to its TransactionRequests
 * row, so the change and its transaction request share one key; Floor is optional.
 */
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Clients
{
    public class ChangeAddressRequest: ITransaction
    {


        public ChangeAddressRequest()
        {
        }

        public Int64 Id { get; set; }

        public string ZipCode { get; set; }

        public string Locality { get; set; }

      
        public string Address { get; set; }

        public int? Floor { get; set; }

        public string Apartment { get; set; }


        public virtual Province Province { get; set; }


        [ForeignKey("Id")]
        public virtual TransactionRequests TransactionRequest { get; set; }


    }
}
