/*
 * Carries the search criteria and the paging and sort settings for one transaction query, which
 * ITransactionRequestsRepository.GetAllTransactions receives. Through IPagerOptions, paging code
 * can read PageSize and PageNumber without knowing the other fields.
 */
using CustomerAccess.Model.Enums;
using CustomerAccess.Interfaces.Data.Pager;
using System;

namespace CustomerAccess.Interfaces.Data.Filters
{
    public class TransactionFilterModel : IPagerOptions
    {
        public TransactionTypeEnum? TransactionTypes { get; set; }
        public Int64? TransactionNumber { get; set; }
        public string PolicyNumber { get; set; }
        public string ClientName { get; set; }
        public TransactionStateEnum? TransactionState { get; set; }
        public bool? StateVt { get; set; } 
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
        /// <summary>
        /// SortDirection here is a free string, not the Pager SortDirection enum.
        /// </summary>
        public string SortField { get; set; }
        public string SortDirection { get; set; }
        
    }
}
