/*
 * Models a client keyed by a caller-supplied ClientId, pairing stored columns with unmapped
 * contact fields and read-only masks that reformat document and phone numbers for display. Each
 * mask getter returns null for null or empty input and returns the stored text when no digit is
 * left. Each mask discards assignments through an empty setter. FullName falls back to first and
 * last name until a value is set. Addresses, e-mails and phone numbers load as collections joined
 * on ClientId.
 */
using CustomerAccess.Model.Policies;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace CustomerAccess.Model.Clients
{
    public class Clients
    {
        /// <summary>
        /// Stays null until FullName is assigned; from then on the getter returns it instead of
        /// composing the name.
        /// </summary>
        private string _FullName;

        public Clients()
        {

        }


        /// <summary>
        /// The key is never generated by the database, so every new client must carry its own
        /// ClientId.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ClientId { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        /// <summary>
        /// Shown and edited as day/month/year.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? DateOfBirth { get; set; }

        public string MaritalStatus { get; set; }

        public string DocType { get; set; }
        public string DocNumber { get; set; }

        [NotMapped]
        public string DocNumberMask
        {
            get
            {

                if (DocNumber != null && DocNumber != "")
                {
                    // Separators are stripped before either layout, so "20-12345678-9" becomes
                    // "20123456789".
                    var doc = DocNumber.Replace(".", "").Replace(",", "").Replace("-", "").Replace(" ", "");

                    // CUIT and CUIL get the 2-8-1 digit layout, e.g. 20123456789 shows as
                    // "20-12345678-9"; a missing DocType takes the other layout.
                    if (DocType != null && (DocType.Trim() == "CUIT" || DocType.Trim() == "CUIL"))
                    {

                        // Convert.ToInt64 throws FormatException if any other character remains,
                        // and fewer than 11 digits are left-padded with zeros, so 2012345678 shows
                        // as "02-01234567-8".
                        return Convert.ToInt64(doc).ToString("00-00000000-0");
                    }
                    else
                    {
                        var Num = string.Join("", doc.Where(Char.IsDigit));

                        // A number without digits, such as a passport code, is shown as stored.
                        if (Num == "")
                        {
                            return DocNumber;
                        }
                        // Groups digits with the current culture's separator; leading zeros are
                        // lost in parsing, and Int64.Parse throws once the digits exceed the Int64
                        // range.
                        return string.Format("{0:0,0}", Int64.Parse(Num));
                    }





                }
                else
                {
                    return null;

                }
            }

            set
            {

            }
        }
        public string Sex { get; set; }

        public string FullName {
            get
            {
                if (_FullName == null)
                {
                    // Null parts concatenate as empty, so FirstName "Ana" with no LastName gives
                    // "Ana " with a trailing space.
                    return this.FirstName + " " + this.LastName;
                }
                else
                {
                    return _FullName;
                }
            }
            set
            {
                this._FullName = value;
            }


        }

        public string MailingPreference { get; set; }


        /// <summary>
        /// Not stored as columns; these addresses and contact values stay null unless assigned.
        /// </summary>
        [NotMapped]
        public Addresses MailingAddress { get; set; }

        [NotMapped]
        public Addresses LegalTaxAddress { get; set; }

        [NotMapped]
        public Addresses PersonalAddress { get; set; }

        [NotMapped]
        public string EMail { get; set; }



        [NotMapped]
        public string Phone { get; set; }


        /// <summary>
        /// The length test counts digits only, so separators do not count toward the 8-digit
        /// limit; a value without digits is shown as stored.
        /// </summary>
        [NotMapped]
        public string PhoneMask
        {
            get
            {


                if (Phone != null && Phone != "")
                {
                    // Leading zeros vanish in Int64.Parse, so "01234567" shows as "123-4567".
                    var Num = string.Join("", Phone.Where(Char.IsDigit));


                    if (Num == "")
                    {
                        return Phone;
                    }
                    else if (Num.Length <= 8)
                    {

                        // Up to 8 digits show as "1234-5678".
                        return string.Format("{0:####-####}", Int64.Parse(Num));
                    }
                    else
                    {


                        // Nine to twelve digits fill the groups from the right, so 1123456789
                        // shows as "11-2345-6789"; any digits beyond twelve all go into the first
                        // group.
                        return string.Format("{0:####-####-####}", Int64.Parse(Num));


                    }
                }
                else
                {
                    return null;

                }
            }
            set
            {

            }
        }


        [NotMapped]
        public string CelularPhone { get; set; }

        [NotMapped]
        public string CelularPhoneMask { get
            {
                if (CelularPhone != null && CelularPhone != "")
                {
                    var Num = string.Join("", CelularPhone.Where(Char.IsDigit));


                    if (Num == "")
                    {
                        return CelularPhone;
                    }
                    else if (Num.Length <= 8)
                    {

                        return string.Format("{0:####-####}", Int64.Parse(Num));
                    }
                    else
                    {


                        return string.Format("{0:####-####-####}", Int64.Parse(Num));


                    }
                }
                else
                {
                    return null;

                }
            }

            set
            {

            }
        }

        [NotMapped]
        public string OfficePhone { get; set; }

        [NotMapped]
        public string OfficePhoneMask {
            // Follows the same digit rules and layouts as PhoneMask, applied to OfficePhone.
            get
            {
                if (OfficePhone != null && OfficePhone != "")
                {
                    var Num = string.Join("", OfficePhone.Where(Char.IsDigit));


                    if (Num == "")
                    {
                        return OfficePhone;
                    }
                    else if (Num.Length <= 8)
                    {

                        return string.Format("{0:####-####}", Int64.Parse(Num));
                    }
                    else
                    {


                        return string.Format("{0:####-####-####}", Int64.Parse(Num));


                    }
                }
                else
                {
                    return null;

                }
            }

            set
            {

            }
        }

        /// <summary>
        /// Each collection joins child rows whose ClientId matches this client's key.
        /// </summary>
        [ForeignKey("ClientId")]
        public virtual ICollection<Addresses> Addresses { get; set; }

        [ForeignKey("ClientId")]
        public virtual ICollection<EMails> EMails { get; set; }

        [ForeignKey("ClientId")]
        public virtual ICollection<PhoneNumbers> PhoneNumbers { get; set; }


        /// <summary>
        /// Not stored; it stays null unless assigned.
        /// </summary>
        [NotMapped]
        public virtual ICollection<Policies.Policies> Policies { get; set; }


    }

}
