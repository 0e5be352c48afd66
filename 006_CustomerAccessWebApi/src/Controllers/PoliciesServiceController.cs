/*
 * Back-end endpoints for policies: a policy and its payments, reading and filing address, mail and
 * phone change requests, provinces, mail-token validation and reports. Policy, Payments and the
 * change-request actions first call UsersService.ValidateUserByAppId and answer null, an empty
 * list or Success false when it returns false. Change-request posts turn the front-end model into
 * an entity whose TransactionRequests, built by PendingRequest, holds only ids, and wrap the
 * outcome in ResultModel. Report actions take their lists and dates as JSON text in the query
 * string and deserialize them before calling the service.
 */
using CustomerAccess.FrontEnd.Models;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Enums;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Reports;
using CustomerAccess.Model.Transaction;
using CustomerAccess.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CustomerAccess.WebApi.Controllers
{
    public class PoliciesServiceController : ApiController
    {
        #region Policies

        [HttpGet]
        public ICollection<Policies> StatusPolicies(string status, string clientid)
        {
            // Status and client id go to GetStatusPolicies as received, and its collection is
            // returned as is.
            return new PoliciesService().GetStatusPolicies(status, clientid);
        }

        /// <summary>
        /// Null unless the user may see the application.
        /// </summary>
        [HttpGet]
        public Policies Policy(bool? isActive, string id, string user)
        {
            if (!new UsersService().ValidateUserByAppId(id, user))
                return null;

            // isActive passes through unchanged; null is a valid value here, and what it selects
            // rests with GetPolicyId.
            return new PoliciesService().GetPolicyId(isActive, id);
        }

        /// <summary>
        /// Empty unless the user may see the application.
        /// </summary>
        [HttpGet]
        public ICollection<Payments> Payments(string id, string currency, string user)
        {
            // A refusal gives an empty list rather than null, so callers can enumerate the result
            // either way.
            if (!new UsersService().ValidateUserByAppId(id, user))
                return new List<Payments>();

            // Payments.Currency is not mapped to a column, so any currency on the returned rows
            // comes from this argument or the service, not from the table.
            return new PaymentsService().GetPayments(id, currency);
        }

        #endregion

        #region Change requests

        /// <summary>
        /// The newest request of the policy and address type, or one holding just those two when
        /// there is none; null unless the user may see the application.
        /// </summary>
        [HttpGet]
        public ChangeAddressRequestModel ChangeAddressRequest(string applicationId, int addressTypeId, string user)
        {
            if (!new UsersService().ValidateUserByAppId(applicationId, user))
                return null;

            // The model starts with the two keys, so a policy with no request still yields a form
            // with only those filled.
            var model = new ChangeAddressRequestModel { ApplicationId = applicationId, AddressTypeId = addressTypeId };
            // The highest Id counts as the newest request; with requests of Id 4 and 9, the one
            // with Id 9 fills the model.
            var request = new ChangeAddressRequestService().GetAllByPolicy(applicationId, addressTypeId).OrderByDescending(x => x.Id).FirstOrDefault();
            if (request != null)
            {
                model.Address = request.Address;
                model.Floor = request.Floor;
                model.Apartment = request.Apartment;
                model.Locality = request.Locality;
                model.ZipCode = request.ZipCode;
                // This reads request.Province.Id, so the request must carry its Province; a null
                // Province throws here.
                model.ProvinceId = request.Province.Id;
            }
            return model;
        }

        /// <summary>
        /// Success false unless the user may see the application.
        /// </summary>
        [HttpPost]
        public ResultModel<ChangeAddressRequestModel> ChangeAddressRequest(ChangeAddressRequestModel model, string user)
        {
            // A refused user gets the posted model back with Success false, the same shape as a
            // failed insert.
            if (!new UsersService().ValidateUserByAppId(model.ApplicationId, user))
                return new ResultModel<ChangeAddressRequestModel> { Success = false, Data = model };

            try
            {
                // Province is sent holding only its Id, and AddressTypeId becomes the transaction
                // type id of the pending request.
                new ChangeAddressRequestService().InsertEntity(new ChangeAddressRequest
                {
                    Address = model.Address,
                    Floor = model.Floor,
                    Apartment = model.Apartment,
                    Locality = model.Locality,
                    ZipCode = model.ZipCode,
                    Province = new Province { Id = model.ProvinceId },
                    TransactionRequest = PendingRequest(model.ApplicationId, model.AddressTypeId)
                });
                return new ResultModel<ChangeAddressRequestModel> { Success = true, Data = model };
            }
            catch (Exception)
            {
                // Any exception from the insert is turned into Success false; the exception itself
                // is not passed back.
                return new ResultModel<ChangeAddressRequestModel> { Success = false, Data = model };
            }
        }

        [HttpGet]
        public ChangeMailRequestModel ChangeMailRequest(string applicationId, string user)
        {
            if (!new UsersService().ValidateUserByAppId(applicationId, user))
                return null;

            var model = new ChangeMailRequestModel { ApplicationId = applicationId };
            // As with addresses, the highest Id wins; Mail stays null when the policy has no
            // request.
            var request = new ChangeMailRequestService().GetAllByPolicy(applicationId).OrderByDescending(x => x.Id).FirstOrDefault();
            if (request != null)
                model.Mail = request.Mail;
            return model;
        }

        [HttpPost]
        public ResultModel<ChangeMailRequestModel> ChangeMailRequest(ChangeMailRequestModel model, string user)
        {
            if (!new UsersService().ValidateUserByAppId(model.ApplicationId, user))
                return new ResultModel<ChangeMailRequestModel> { Success = false, Data = model };

            try
            {
                // Unlike the address and phone posts, the transaction type here is fixed to
                // TransactionTypeEnum.CambioEmail and not taken from the model.
                new ChangeMailRequestService().InsertEntity(new ChangeMailRequest
                {
                    Mail = model.Mail,
                    TransactionRequest = PendingRequest(model.ApplicationId, (int)TransactionTypeEnum.CambioEmail)
                });
                return new ResultModel<ChangeMailRequestModel> { Success = true, Data = model };
            }
            catch (Exception)
            {
                return new ResultModel<ChangeMailRequestModel> { Success = false, Data = model };
            }
        }

        [HttpGet]
        public ChangePhoneRequestModel ChangePhoneRequest(string applicationId, int phoneTypeId, string user)
        {
            if (!new UsersService().ValidateUserByAppId(applicationId, user))
                return null;

            var model = new ChangePhoneRequestModel { ApplicationId = applicationId, PhoneTypeId = phoneTypeId };
            // Newest by Id again, filtered by phone type; with no request the numeric fields stay
            // 0 and InternalNumber stays null.
            var request = new ChangePhoneRequestService().GetAllByPolicy(applicationId, phoneTypeId).OrderByDescending(x => x.Id).FirstOrDefault();
            if (request != null)
            {
                model.CountryCodeNumber = request.CountryCodeNumber;
                model.ProvinceCodeNumber = request.ProvinceCodeNumber;
                model.Number = request.Number;
                model.InternalNumber = request.InternalNumber;
            }
            return model;
        }

        [HttpPost]
        public ResultModel<ChangePhoneRequestModel> ChangePhoneRequest(ChangePhoneRequestModel model, string user)
        {
            if (!new UsersService().ValidateUserByAppId(model.ApplicationId, user))
                return new ResultModel<ChangePhoneRequestModel> { Success = false, Data = model };

            try
            {
                // PhoneTypeId serves as the transaction type id of the pending request, as
                // AddressTypeId does for addresses.
                new ChangePhoneRequestService().InsertEntity(new ChangePhoneRequest
                {
                    CountryCodeNumber = model.CountryCodeNumber,
                    ProvinceCodeNumber = model.ProvinceCodeNumber,
                    Number = model.Number,
                    InternalNumber = model.InternalNumber,
                    TransactionRequest = PendingRequest(model.ApplicationId, model.PhoneTypeId)
                });
                return new ResultModel<ChangePhoneRequestModel> { Success = true, Data = model };
            }
            catch (Exception)
            {
                return new ResultModel<ChangePhoneRequestModel> { Success = false, Data = model };
            }
        }

        [HttpGet]
        public IList<ProvinceModel> GetProvinces()
        {
            // Provinces are cut down to Id and Name and turned into a list with ToList before the
            // action returns.
            return new ProvinceService().GetAllProvinces().Select(p => new ProvinceModel { Id = p.Id, Name = p.Name }).ToList();
        }

        [HttpGet]
        public ResultModel<object> ValidateMail(string token)
        {
            // Only Success is set, so Data stays null; the token goes to ValidateMail as received.
            return new ResultModel<object> { Success = new ChangeMailRequestService().ValidateMail(token) };
        }

        /// <summary>
        /// A pending request of the given type; the services look its state, type and policy up by
        /// these ids.
        /// </summary>
        private static TransactionRequests PendingRequest(string applicationId, int transactionTypeId)
        {
            // The state is fixed to Pendiente, so every request filed through these posts starts
            // pending, whatever its type.
            return new TransactionRequests
            {
                TransactionState = new TransactionState { Id = (int)TransactionStateEnum.Pendiente },
                TransactionType = new TransactionType { Id = transactionTypeId },
                Policy = new Policies { ApplicationId = applicationId }
            };
        }

        #endregion

        #region Reports

        /// <summary>
        /// jsonPolicyIds is a JSON array of application ids.
        /// </summary>
        [HttpGet]
        public Report PolicyReport(string jsonPolicyIds, string user)
        {
            // A query value of ["1","2"] becomes a two-item list; text that is not a JSON array of
            // strings makes DeserializeObject throw before the service runs.
            return new PoliciesService().GeneratePolicyReport(JsonConvert.DeserializeObject<List<string>>(jsonPolicyIds), user);
        }

        [HttpGet]
        public Report AnnualSummaryReport(string jsonPolicyIds, string user)
        {
            // Same JSON list parsing as PolicyReport, passed with the user to
            // GenerateAnnualSummaryReport.
            return new PoliciesService().GenerateAnnualSummaryReport(JsonConvert.DeserializeObject<List<string>>(jsonPolicyIds), user);
        }

        [HttpGet]
        public Report CoveragesCertificateReport(string jsonPolicyIds, string user)
        {
            // Same JSON list parsing, passed with the user to GenerateCoveragesCertificateReport.
            return new PoliciesService().GenerateCoveragesCertificateReport(JsonConvert.DeserializeObject<List<string>>(jsonPolicyIds), user);
        }

        /// <summary>
        /// startDate and endDate are JSON strings.
        /// </summary>
        [HttpGet]
        public Report PaymentsReport(string jsonPolicyIds, string startDate, string endDate, string user)
        {
            // Each date is parsed with DeserializeObject<DateTime>, so the query value must be a
            // quoted JSON string with the quotes included.
            return new PaymentsService().GenerateReport(JsonConvert.DeserializeObject<List<string>>(jsonPolicyIds), JsonConvert.DeserializeObject<DateTime>(startDate), JsonConvert.DeserializeObject<DateTime>(endDate), user);
        }

        /// <summary>
        /// jsonBussiness is a JSON object of CUIT to business name.
        /// </summary>
        [HttpGet]
        public Report NonRepetitionClauseReport(string jsonPolicyIds, string jsonBussiness, string user)
        {
            // Both JSON arguments are parsed before the service is called, so malformed text fails
            // before any report work starts; the object's property names become the dictionary
            // keys.
            return new PoliciesService().GenerateNonRepetitionClauseReport(JsonConvert.DeserializeObject<List<string>>(jsonPolicyIds), JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonBussiness), user);
        }

        #endregion
    }
}
