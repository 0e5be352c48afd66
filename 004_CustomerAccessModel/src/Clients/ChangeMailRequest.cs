/*
 * Holds a requested e-mail change that shares its Id with its TransactionRequests row, plus a
 * confirmation flag and a validation token string.
 */
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Clients
{
    public class ChangeMailRequest : ITransaction
    {

        public ChangeMailRequest()
        {
        }

        public Int64 Id { get; set; }

        public string Mail { get; set; }

        public bool Confirm { get; set; }

        public string TokenValidate { get; set; }

        [ForeignKey("Id")]
        public virtual TransactionRequests TransactionRequest { get; set; }

    }
}
