/*
 * Describes a request by its Id, its request date, its TransactionRequests row and the Policies
 * record it concerns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace CustomerAccess.Model.Interfaces
{
    public interface ITransactionRequest 

    {

        Int64 Id { get; set; }

        DateTime RequestDate { get; set; }

        Transaction.TransactionRequests TransactionRequest { get; set; }

        Policies.Policies Policy { get; set; }


    }
}
