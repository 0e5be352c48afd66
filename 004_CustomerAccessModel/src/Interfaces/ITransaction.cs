/*
 * Gives the change request classes a shared shape: an Id and their TransactionRequests row.
 */
using CustomerAccess.Model.Transaction;
using System;

namespace CustomerAccess.Model.Interfaces
{
    public interface ITransaction
    {

        Int64 Id { get; set; }

        TransactionRequests TransactionRequest { get; set; }

    }
}
