/*
 * Serves customer change requests. It pages through transaction records, turns each one into a
 * flat display model, exports the list to Excel, and sets or clears the flag that marks requests
 * as sent for VTime processing. GetTransactions opens its own database context, fetches a filtered
 * page and maps it, and GetListReport reuses it. Both flag methods follow one pattern: load each
 * id, update the flag, then save and commit in a single database transaction, rolling back on any
 * error.
 */
using CustomerAccess.Interfaces.Data;
using CustomerAccess.Interfaces.Data.Filters;
using CustomerAccess.Interfaces.Data.Pager;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Enums;
using CustomerAccess.Model.Interfaces;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Repository;
using CustomerAccess.Repository.Pager;
using CustomerAccess.Repository.Repositories;
using CustomerAccess.Services.Models;
using DoddleReport;
using DoddleReport.OpenXml;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;

namespace CustomerAccess.Services
{
    public class TransactionRequestService : BaseService<TransactionRequests>
    {
        /// <summary>
        /// Typed repository assigned per call in GetTransactions; the flag methods use the
        /// inherited _repository instead.
        /// </summary>
        private ITransactionRequestsRepository _transactionRequestRepository;


        public TransactionRequestService()
        {
        }

        public ISearchResult<TransactionRequestModel> GetTransactions(TransactionFilterModel filterModel)
        {
            using (var context = new GenericDbContext())
            {
                _transactionRequestRepository = new TransactionRequestsRepository(context);
                ISearchResult<ITransaction> transactions = _transactionRequestRepository.GetAllTransactions(filterModel);
                // Map materializes its result with ToList, so every navigation read happens before
                // the context is disposed at the end of the using block.
                IEnumerable<TransactionRequestModel> transactionsMap = Map(transactions.Rows);

                // Paging figures are copied unchanged from the repository result; only the rows
                // are converted.
                return new SearchResult<TransactionRequestModel>() { Rows = transactionsMap, MaxPageSize = transactions.MaxPageSize, PageCount = transactions.PageCount, TotalRowCount = transactions.TotalRowCount };
            }
        }

        public MemoryStream GetListReport(TransactionFilterModel filter)
        {
            var data = GetTransactions(filter);
            // Only the rows GetTransactions returned for this filter become the Excel sheet,
            // written through DoddleReport's Excel writer into an in-memory stream.
            var report = new Report(ReportBuilder.ToReportSource(data.Rows),
               new ExcelReportWriter());

            var stream = new MemoryStream();
            report.WriteReport(stream);
            return stream;
        }

        /// <summary>
        /// Marks every existing request in ids as processed for VTime. Ids that are not found are
        /// skipped without error, a repeated id is simply set twice, and an empty list commits no
        /// changes.
        /// </summary>
        public void ProcessVtime(IEnumerable<int> ids)
        {
            using (var context = new GenericDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        _repository = new TransactionRequestsRepository(context);
                        foreach (var id in ids)
                        {
                            var item = _repository.GetById(id);
                            if (item != null)
                            {
                                item.ProcessedVT = true;
                                _repository.Update(item);
                            }
                        }

                        // SaveChanges runs before Commit so all updates land in one database
                        // transaction. Any exception rolls back every update from this call and is
                        // rethrown wrapped, with the original as the inner exception.
                        context.SaveChanges();
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw new Exception("Ha Ocurrido un error enviando a procesar a VTime", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the VTime flag under the same skip, all-or-nothing and rollback rules as
        /// ProcessVtime, with the same error message.
        /// </summary>
        public void StopProcessVtime(IEnumerable<int> ids)
        {
            using (var context = new GenericDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        _repository = new TransactionRequestsRepository(context);
                        foreach (var id in ids)
                        {
                            var item = _repository.GetById(id);
                            if (item != null)
                            {
                                item.ProcessedVT = false;
                                _repository.Update(item);
                            }
                        }

                        context.SaveChanges();
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw new Exception("Ha Ocurrido un error enviando a procesar a VTime", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Chooses the mapper by exact runtime type. A derived type, or any other ITransaction,
        /// yields an empty TransactionRequestModel rather than an error, so the output has one row
        /// per input row.
        /// </summary>
        private IEnumerable<TransactionRequestModel> Map(IEnumerable<ITransaction> data)
        {
            return data.Select(t =>
            {
                if (t.GetType() == typeof(ChangeAddressRequest))
                    return MapChangeAddressTransactionRequests(t);
                else if (t.GetType() == typeof(ChangePhoneRequest))
                    return MapChangePhoneTransactionRequests(t);
                else if (t.GetType() == typeof(ChangeMailRequest))
                    return MapChangeMailTransactionRequests(t);
                else if (t.GetType() == typeof(AcceptanceDocumentationRequest))
                    return MapPendingSignatureTransactionRequests(t);
                else
                    return new TransactionRequestModel();
            }).ToList();
        }
        private TransactionRequestModel MapChangeAddressTransactionRequests(ITransaction data)
        {
            // The direct cast relies on Map's exact type check; any other type passed here throws
            // InvalidCastException.
            ChangeAddressRequest item = (ChangeAddressRequest)data;

            // TransactionNumber is the change request's own Id. Only the Pendiente state id is
            // shown as "Pendiente", and every other state is shown as "Aprobada". The ProcessedVT
            // flag becomes "Sí" or "No" text.
            return new TransactionAddressRequestModel()
            {
                PolicyNumber = item.TransactionRequest.Policy.PolicyNumber,
                TransactionNumber = item.Id,
                RequestDate = item.TransactionRequest.RequestDate.ToShortDateString(),
                State = item.TransactionRequest.TransactionState.Id == (int)TransactionStateEnum.Pendiente ? "Pendiente" : "Aprobada",
                TransactionChangeRequestType = item.TransactionRequest.TransactionType.Description,
                TransactionChangeRequestTypeId = item.TransactionRequest.TransactionType.Id,
                Address = item.Address,
                Apartment = item.Apartment,
                Floor = item.Floor,
                Province = item.Province.Name,
                Country = item.Province.Country.Name,
                Locality = item.Locality,
                ZipCode = item.ZipCode,
                ProcessedVT = item.TransactionRequest.ProcessedVT ? "Sí" : "No",
                ClientName = item.TransactionRequest.Policy.Clients.FullName
            };
        }

        private TransactionRequestModel MapChangePhoneTransactionRequests(ITransaction data)
        {
            // as yields null on a mismatch; Map's type check ensures item is non-null when this is
            // called from there.
            var item = data as ChangePhoneRequest;
            // Carries the same shared fields as the address model plus the phone number parts,
            // with the same State and ProcessedVT text rules.
            return new TransactionRequestPhoneModel()
            {
                PolicyNumber = item.TransactionRequest.Policy.PolicyNumber,
                TransactionNumber = item.Id,
                RequestDate = item.TransactionRequest.RequestDate.ToShortDateString(),
                State = item.TransactionRequest.TransactionState.Id == (int)TransactionStateEnum.Pendiente ? "Pendiente" : "Aprobada",
                TransactionChangeRequestType = item.TransactionRequest.TransactionType.Description,
                TransactionChangeRequestTypeId = item.TransactionRequest.TransactionType.Id,
                CountryCodeNumber = item.CountryCodeNumber,
                ProvinceCodeNumber = item.ProvinceCodeNumber,
                Number = item.Number,
                InternalNumber = item.InternalNumber,
                ProcessedVT = item.TransactionRequest.ProcessedVT ? "Sí" : "No",
                ClientName = item.TransactionRequest.Policy.Clients.FullName,
            };
        }

        private TransactionRequestModel MapChangeMailTransactionRequests(ITransaction data)
        {
            var item = data as ChangeMailRequest;
            // Email is taken from the request's Mail property; the other fields follow the address
            // mapper's rules.
            return new TransactionRequestEmailModel()
            {
                PolicyNumber = item.TransactionRequest.Policy.PolicyNumber,
                TransactionNumber = item.Id,
                RequestDate = item.TransactionRequest.RequestDate.ToShortDateString(),
                State = item.TransactionRequest.TransactionState.Id == (int)TransactionStateEnum.Pendiente ? "Pendiente" : "Aprobada",
                TransactionChangeRequestType = item.TransactionRequest.TransactionType.Description,
                TransactionChangeRequestTypeId = item.TransactionRequest.TransactionType.Id,
                Email = item.Mail,
                ProcessedVT = item.TransactionRequest.ProcessedVT ? "Sí" : "No",
                ClientName = item.TransactionRequest.Policy.Clients.FullName,
            };
        }

        private TransactionRequestModel MapPendingSignatureTransactionRequests(ITransaction data)
        {
            var item = data as AcceptanceDocumentationRequest;
            // Unlike the other mappers, TransactionNumber here is the parent TransactionRequest's
            // Id rather than the item's own Id. Each document's null strings become empty strings,
            // and nullable dates become short date text or empty, so those fields are never null;
            // DocumentType is copied as is.
            return new TransactionDocumentPendingSignatureModel()
            {
                TransactionNumber = item.TransactionRequest.Id,
                PolicyNumber = item.TransactionRequest.Policy.PolicyNumber,
                RequestDate = item.TransactionRequest.RequestDate.ToShortDateString(),
                State = item.TransactionRequest.TransactionState.Id == (int)TransactionStateEnum.Pendiente ? "Pendiente" : "Aprobada",
                TransactionChangeRequestType = item.TransactionRequest.TransactionType.Description,
                TransactionChangeRequestTypeId = item.TransactionRequest.TransactionType.Id,
                ClientName = item.TransactionRequest.Policy.Clients.FullName,
                ProcessedVT = item.TransactionRequest.ProcessedVT ? "Sí" : "No",
                Documents = item.Documents.Select(u => new TransactionDocumentPendingSignatureItemModel()
                {
                    DocumentType = u.DocumentType,
                    DocumentName = u.DocumentName != null ? u.DocumentName : string.Empty,
                    DestinationContent = u.DestinationContent != null ? u.DestinationContent : string.Empty,
                    SignatureOnlineStatus = u.SignatureOnlineStatus != null ? u.SignatureOnlineStatus : string.Empty,
                    SignatureOnlineUser = u.SignatureOnlineUser != null ? u.SignatureOnlineUser : string.Empty,
                    SignatureOnlineDate = u.SignatureOnlineDate != null ? u.SignatureOnlineDate.Value.ToShortDateString() : string.Empty,
                    SignatureInPersonStatus = u.SignatureInPersonStatus != null ? u.SignatureInPersonStatus : string.Empty,
                    SignatureInPersonUser = u.SignatureInPersonUser != null ? u.SignatureInPersonUser : string.Empty,
                    SignatureInPersonDate = u.SignatureInPersonDate != null ? u.SignatureInPersonDate.Value.ToShortDateString() : string.Empty,
                    PolicyStatus = u.PolicyStatus != null ? u.PolicyStatus : string.Empty

                }).ToList()
            };
        }
    }
}
