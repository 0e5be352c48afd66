/*
 * Holds a requested phone change that shares its Id with its TransactionRequests row. The country
 * code, province code and number are stored as separate integers, with an optional InternalNumber.
 */
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Clients
{
    public class ChangePhoneRequest : ITransaction
    {
        public ChangePhoneRequest()
        {
        }


        public Int64 Id { get; set; }

        public Int64 Number { get; set; }

        public int CountryCodeNumber { get; set; }

        public int ProvinceCodeNumber { get; set; }

        public int? InternalNumber { get; set; }

        [ForeignKey("Id")]
        public virtual TransactionRequests TransactionRequest { get; set; }


    }
}
