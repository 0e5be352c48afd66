/*
 * Builds a paged, sorted list of customer change requests of eight transaction types, and returns
 * each one as its detailed request object. Get filters, sorts and pages the base
 * TransactionRequests rows in the database. GetAllTransactions then passes the ids of that page to
 * four loaders, one per kind of detail entity, and joins what they find. Each loader returns an
 * empty list when the filter names a type outside its kind. The joined list is sorted again in
 * memory by GetOrderTransactionsBy, which mirrors GetOrderBy field by field, and it is returned
 * with the paging figures of the base query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Data.Filters;
using CustomerAccess.Interfaces.Data.Pager;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Enums;
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Repository.Pager;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Model.Documentations;

namespace CustomerAccess.Repository.Repositories
{
    /// <summary>
    /// Works through the context handed to the base Repository and reached with GetContext, reading
    /// the TransactionRequests set and the sets of the four detail entities from it.
    /// </summary>
    public class TransactionRequestsRepository : Repository<TransactionRequests>, ITransactionRequestsRepository
    {
        public TransactionRequestsRepository(GenericDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Only the base query goes through paging, so Rows holds details for the requests of the
        /// current page, while MaxPageSize, PageCount and TotalRowCount describe the base query's
        /// result rather than the joined list.
        /// </summary>
        public ISearchResult<ITransaction> GetAllTransactions(TransactionFilterModel filter)
        {
            var transactionRequests = Get(filter);

            // The first loader's list is the one the other three append to;
            // filter.TransactionTypes lets each loader decide whether its kind is wanted at all.
            var transactions = GetChangeAddressTransactionRequests(filter.TransactionTypes, transactionRequests.Rows);

            transactions.AddRange(GetChangePhoneTransactionRequests(filter.TransactionTypes, transactionRequests.Rows));

            transactions.AddRange(GetChangeMailTransactionRequests(filter.TransactionTypes, transactionRequests.Rows));

            transactions.AddRange(GetChangeSignatureTransactionRequests(filter.TransactionTypes, transactionRequests.Rows));

            // Appending the four lists groups rows by kind and loses the page order, so the same
            // SortField and SortDirection are applied again. AsQueryable over a List runs this
            // sort in memory, reading navigation properties that the loaders already included.
            transactions = GetOrderTransactionsBy(filter).Sort(transactions.AsQueryable()).ToList();
            return
                new SearchResult<ITransaction>
                {
                    Rows = transactions,
                    MaxPageSize = transactionRequests.MaxPageSize,
                    PageCount = transactionRequests.PageCount,
                    TotalRowCount = transactionRequests.TotalRowCount
                };
        }

        /// <summary>
        /// Runs a query only when no type is filtered or the filter names one of the three
        /// CambioDomicilio types, for example CambioDomicilioFiscal; any other type, such as
        /// CambioEmail, gives an empty list without touching the database.
        /// </summary>
        private List<ITransaction> GetChangeAddressTransactionRequests(TransactionTypeEnum? type, IEnumerable<TransactionRequests> transactions)
        {
            if (!type.HasValue || type == TransactionTypeEnum.CambioDomicilioParticular || type == TransactionTypeEnum.CambioDomicilioFiscal || type == TransactionTypeEnum.CambioDomicilioCorrespondencia)
            {
                var list = new List<ITransaction>();
                // The ids are copied into a list so that the Where below can match each detail row
                // against the ids of the current page.
                var transactionIds = transactions.Select(t => t.Id).ToList();
                // The Include paths eager-load Province with its Country and the owning request
                // with its Policy, the policy's Clients, TransactionType and TransactionState,
                // because the in-memory sort reads these through TransactionRequest after this
                // query has finished. Detail rows are matched on their own Id against the request
                // ids.
                list.AddRange(GetContext().Set<ChangeAddressRequest>().Include(nameof(ChangeAddressRequest.Province)).Include($"{nameof(ChangeAddressRequest.Province)}.{nameof(ChangeAddressRequest.Province.Country)}").Include(nameof(ChangeAddressRequest.TransactionRequest)).Include($"{nameof(ChangeAddressRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}")
                                    .Include($"{nameof(ChangeAddressRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}.{nameof(Model.Policies.Policies.Clients)}")
                                    .Include($"{nameof(ChangeAddressRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionType)}").Include($"{nameof(ChangeAddressRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionState)}").Where(d => transactionIds.Contains(d.Id)).ToList());
                return list;
            }

            return new List<ITransaction>();
        }

        /// <summary>
        /// Follows the address loader's pattern for the three CambioTeléfono types, without the
        /// Province includes; any other set type yields an empty list and no query.
        /// </summary>
        private List<ITransaction> GetChangePhoneTransactionRequests(TransactionTypeEnum? type, IEnumerable<TransactionRequests> transactions)
        {
            if (!type.HasValue || type == TransactionTypeEnum.CambioTeléfonoParticular || type == TransactionTypeEnum.CambioTeléfonoCelular || type == TransactionTypeEnum.CambioTeléfonoLaboral)
            {
                var list = new List<ITransaction>();
                var transactionIds = transactions.Select(t => t.Id).ToList();
                // Loads the owning request with the same navigation paths the re-sort in
                // GetAllTransactions reads, and matches ChangePhoneRequest rows on their own Id.
                list.AddRange(GetContext().Set<ChangePhoneRequest>().Include(nameof(ChangePhoneRequest.TransactionRequest)).Include($"{nameof(ChangePhoneRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}")
                                .Include($"{nameof(ChangePhoneRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}.{nameof(Model.Policies.Policies.Clients)}")
                                .Include($"{nameof(ChangePhoneRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionType)}").Include($"{nameof(ChangePhoneRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionState)}").Where(d => transactionIds.Contains(d.Id)).ToList());
                return list;
            }

            return new List<ITransaction>();
        }

        /// <summary>
        /// Only an unset type or CambioEmail selects this loader; for every other type the empty
        /// list costs no query.
        /// </summary>
        private List<ITransaction> GetChangeMailTransactionRequests(TransactionTypeEnum? type, IEnumerable<TransactionRequests> transactions)
        {
            if (!type.HasValue || type == TransactionTypeEnum.CambioEmail)
            {
                var list = new List<ITransaction>();
                var transactionIds = transactions.Select(t => t.Id).ToList();
                // Loads the owning request with the same navigation paths as the phone loader and
                // matches ChangeMailRequest rows on their own Id.
                list.AddRange(GetContext().Set<ChangeMailRequest>().Include(nameof(ChangeMailRequest.TransactionRequest)).Include($"{nameof(ChangeMailRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}")
                                .Include($"{nameof(ChangeMailRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}.{nameof(Model.Policies.Policies.Clients)}")
                                .Include($"{nameof(ChangeMailRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionType)}").Include($"{nameof(ChangeMailRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionState)}").Where(d => transactionIds.Contains(d.Id)).ToList());
                return list;

            }

            return new List<ITransaction>();
        }

        /// <summary>
        /// Unlike the other loaders, one transaction request can own several SignatureRequest rows,
        /// so rows are matched through TransactionRequest.Id and then folded into one
        /// AcceptanceDocumentationRequest per request.
        /// </summary>
        private List<ITransaction> GetChangeSignatureTransactionRequests(TransactionTypeEnum? type, IEnumerable<TransactionRequests> transactions)
        {
            if (!type.HasValue || type == TransactionTypeEnum.AceptaciónDocumentación)
            {
                var list = new List<ITransaction>();
                var transactionIds = transactions.Select(t => t.Id).ToList();
                // ToList runs the query before GroupBy, so grouping happens in memory on the
                // loaded TransactionRequest objects; the Includes load everything the re-sort
                // reads.
                var requestGroups = GetContext().Set<SignatureRequest>().Include(nameof(SignatureRequest.TransactionRequest))
                    .Include($"{nameof(SignatureRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}")
                    .Include($"{nameof(SignatureRequest.TransactionRequest)}.{nameof(TransactionRequests.Policy)}.{nameof(Model.Policies.Policies.Clients)}")
                    .Include($"{nameof(SignatureRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionState)}")
                    .Include($"{nameof(SignatureRequest.TransactionRequest)}.{nameof(TransactionRequests.TransactionType)}").Where(d => transactionIds.Contains(d.TransactionRequest.Id)).ToList().GroupBy(x => x.TransactionRequest).ToList();

                // Each group becomes one item: Key is the shared request and Documents holds all
                // its signature rows, so a request with three SignatureRequest rows yields one
                // AcceptanceDocumentationRequest with three documents.
                list.AddRange(requestGroups.Select(x => new AcceptanceDocumentationRequest { TransactionRequest = x.Key, Documents = x.Select(u => u).ToList() }).ToList());
              return list;
            }

            return new List<ITransaction>();
        }
        /// <summary>
        /// Builds and runs the database query for one page of TransactionRequests. Each filter
        /// value that is set adds one Where, so a filter with nothing set returns requests of all
        /// eight types, sorted by Id ascending.
        /// </summary>
        private ISearchResult<TransactionRequests> Get(TransactionFilterModel filter)
        {
            // The fixed Where keeps only the eight types that the four loaders handle, so every
            // row on a page has a loader for its type.
            var query = GetContext().Set<TransactionRequests>()
                .Include(nameof(TransactionRequests.Policy))
                .Include($"{nameof(TransactionRequests.Policy)}.{nameof(Model.Policies.Policies.Clients)}")
                .Include(nameof(TransactionRequests.TransactionType))
                .Include(nameof(TransactionRequests.TransactionState))
                .Where(t => t.TransactionType.Id == (int)TransactionTypeEnum.CambioDomicilioParticular || t.TransactionType.Id == (int)TransactionTypeEnum.CambioDomicilioFiscal || t.TransactionType.Id == (int)TransactionTypeEnum.CambioDomicilioCorrespondencia || t.TransactionType.Id == (int)TransactionTypeEnum.CambioTeléfonoParticular || t.TransactionType.Id == (int)TransactionTypeEnum.CambioTeléfonoCelular || t.TransactionType.Id == (int)TransactionTypeEnum.CambioTeléfonoLaboral || t.TransactionType.Id == (int)TransactionTypeEnum.CambioEmail || t.TransactionType.Id == (int)TransactionTypeEnum.AceptaciónDocumentación)
                .AsQueryable();

            // Casting the enum to int compares it with the TransactionType key, narrowing the
            // eight types to the one asked for.
            if (filter.TransactionTypes.HasValue)
                query = query.Where(t => t.TransactionType.Id == (int)filter.TransactionTypes);

            if (filter.TransactionNumber.HasValue)
                query = query.Where(t => t.Id == filter.TransactionNumber.Value);

            // Trimmed and left-padded with zeros to nine characters, so " 1234 " becomes
            // "000001234"; a value already nine or more characters long is only trimmed.
            if (!string.IsNullOrEmpty(filter.PolicyNumber))
            {
                var policyNumber = filter.PolicyNumber.Trim().PadLeft(9, '0');
                query = query.Where(t => t.Policy.PolicyNumber == policyNumber);
            }

            // Contains matches any part of FullName, so "Gar" finds every client whose full name
            // includes those letters; the filter text is trimmed first.
            if (!string.IsNullOrEmpty(filter.ClientName))
                query =
                    query.Where(t => t.Policy.Clients.FullName.Contains(filter.ClientName.Trim()));

            if (filter.TransactionState.HasValue)
                query = query.Where(t => t.TransactionState.Id == (int)filter.TransactionState);

            // .Date drops the time, so a DateFrom at 10:00 still takes in requests from midnight
            // of that day.
            if (filter.DateFrom.HasValue)
            {
                var dateFrom = filter.DateFrom.Value.Date;
                query =
                    query.Where(t => t.RequestDate >= dateFrom);
            }

            if (filter.DateTo.HasValue)
            {
                // DateTo is moved to midnight at the start of the next day, which is left out. A
                // DateTo at 15:30 on some day therefore includes every request of that day.
                var dateTo = filter.DateTo.Value.Date.AddDays(1);
                query =
                    query.Where(t => t.RequestDate < dateTo);
            }

            // Set only when StateVt has a value, so a null StateVt keeps requests with any
            // ProcessedVT value.
            if (filter.StateVt.HasValue)
            {
                query = query.Where(t => t.ProcessedVT == filter.StateVt.Value);
            }

            // The query is already ordered when it reaches PageQuery, and GetOrderTransactionsBy
            // later applies the same order to the joined detail list.
            query = GetOrderBy(filter).Sort(query);

            // PageQuery gets the ordered query and the filter; its result supplies the rows whose
            // ids the loaders use and the MaxPageSize, PageCount and TotalRowCount copied out by
            // GetAllTransactions.
            var pageQuery = new PageQuery<TransactionRequests>(query, filter);
            return pageQuery.Execute();
        }

        private IQueryable<T> GetAllOfType<T>(TransactionFilterModel filter, IQueryable<T> query) where T : class, ITransaction
        {
            if (filter.TransactionTypes.HasValue)
                query = query.Where(t => t.TransactionRequest.TransactionType.Id == (int)filter.TransactionTypes);

            if (filter.TransactionNumber.HasValue)
                query = query.Where(t => t.TransactionRequest.Id == filter.TransactionNumber.Value);

            if (!string.IsNullOrEmpty(filter.PolicyNumber))
            {
                var policyNumber = filter.PolicyNumber.Trim().PadLeft(9, '0');
                query = query.Where(t => t.TransactionRequest.Policy.PolicyNumber == policyNumber);
            }

            if (!string.IsNullOrEmpty(filter.ClientName))
                query =
                    query.Where(t => t.TransactionRequest.Policy.Clients.FullName.Contains(filter.ClientName.Trim()));

            if (filter.TransactionState.HasValue)
                query = query.Where(t => t.TransactionRequest.TransactionState.Id == (int)filter.TransactionState);

            if (filter.DateFrom.HasValue)
            {
                var dateFrom = filter.DateFrom.Value.Date;
                query =
                    query.Where(t => t.TransactionRequest.RequestDate >= dateFrom);
            }

            if (filter.DateTo.HasValue)
            {
                var dateTo = filter.DateTo.Value.Date.AddDays(1);
                query =
                    query.Where(t => t.TransactionRequest.RequestDate <= dateTo);
            }

            if (filter.StateVt.HasValue)
            {
                query = query.Where(t => t.TransactionRequest.ProcessedVT == filter.StateVt.Value);
            }

            return query;
        }

        /// <summary>
        /// Maps SortField to a database sort key. Only the exact string "asc" sorts ascending, so
        /// null, "ASC" or "desc" all sort descending. An unknown or null SortField falls to the
        /// default, ascending by Id whatever the direction.
        /// </summary>
        private IEntitySorter<TransactionRequests> GetOrderBy(TransactionFilterModel filter)
        {
            switch (filter.SortField)
            {
                // Sorts by the type's Description text rather than its numeric key, so the order
                // follows the wording of the descriptions.
                case "TransactionChangeRequestType":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.TransactionType.Description)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.TransactionType.Description);
                case "TransactionNumber":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.Id)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.Id);
                case "PolicyNumber":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.Policy.PolicyNumber)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.Policy.PolicyNumber);
                case "ClientName":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.Policy.Clients.FullName)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.Policy.Clients.FullName);
                case "TransactionState":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.TransactionState.Description)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.TransactionState.Description);
                case "ProcessedVT":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.ProcessedVT)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.ProcessedVT);
                case "RequestDate":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<TransactionRequests>.OrderBy(c => c.RequestDate)
                        : EntitySorter<TransactionRequests>.OrderByDescending(c => c.RequestDate);
                default:
                    return
                        EntitySorter<TransactionRequests>.OrderBy(c => c.Id);
            }
        }

        /// <summary>
        /// Holds the same field names and keys as GetOrderBy, reached through TransactionRequest
        /// and applied to the in-memory list. A case added to one switch needs a matching case in
        /// the other, or the joined rows come back in a different order from the page they were
        /// loaded for.
        /// </summary>
        private IEntitySorter<ITransaction> GetOrderTransactionsBy(TransactionFilterModel filter)
        {
            switch (filter.SortField)
            {
                case "TransactionChangeRequestType":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.TransactionType.Description)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.TransactionType.Description);
                case "TransactionNumber":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.Id)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.Id);
                case "PolicyNumber":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.Policy.PolicyNumber)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.Policy.PolicyNumber);
                case "ClientName":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.Policy.Clients.FullName)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.Policy.Clients.FullName);
                case "TransactionState":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.TransactionState.Description)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.TransactionState.Description);
                // ProcessedVT is sorted in memory by its own value, matching the key GetOrderBy
                // uses for this field.
                case "ProcessedVT":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.ProcessedVT)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.ProcessedVT);
                case "RequestDate":
                    return filter.SortDirection == "asc"
                        ? EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.RequestDate)
                        : EntitySorter<ITransaction>.OrderByDescending(c => c.TransactionRequest.RequestDate);
                // Ascending by request Id, matching GetOrderBy's default, so an unset SortField
                // keeps the page order.
                default:
                    return
                        EntitySorter<ITransaction>.OrderBy(c => c.TransactionRequest.Id);
            }
        }
    }
}
