/*
 * Holds one beneficiary row of an application, with unmapped read-only views that translate the
 * designation to Spanish and mask the document number.
 */
using CustomerAccess.Model.Policies;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace CustomerAccess.Model.Clients
{
    public  class Beneficiaries
    {

        public Beneficiaries()
        {

        }

        public string ApplicationId { get; set; }

        public Int64 SeqNum { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string Type { get; set; }

        public string Relation { get; set; }

        /// <summary>
        /// The display pattern has no decimal places and groups thousands, so a fractional
        /// percentage shows rounded to a whole number.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:#,##0}", ApplyFormatInEditMode = true)]
        public decimal? Pct { get; set; }

        public string Designation { get; set; }

        [NotMapped]
        public string Designation_ES {
            get
            {
                // Only the three exact English spellings translate; any other value, null
                // included, yields "N/A", and the empty setter discards assignments.
                switch (Designation)
                {
                    case "Primary":
                        return "Primario";
                    case "Contingent":
                        return "Contingente";
                    case "Other":
                        return "Otros";
                        default:
                        return "N/A";

                }
            }

            set { }
        }

        public string DocType { get; set; }

        public string DocNum { get; set; }


        /// <summary>
        /// Keeps only digits and groups thousands, so "12.345.678" shows as "12,345,678" under an
        /// invariant culture; a value with no digits, such as a passport code, is shown as stored.
        /// </summary>
        [NotMapped]
        public string DocNumberMask { get
            {
                if(DocNum!=null && DocNum!="")
                {
                    var Num = string.Join("", DocNum.Where(Char.IsDigit));
                    if (Num == "")
                    {
                        return DocNum;
                    }

                    // Int64.Parse throws OverflowException once the digits exceed the Int64 range,
                    // and the "0,0" pattern pads to two digits, so "5" shows as "05".
                    return string.Format("{0:0,0}", Int64.Parse(Num));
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
        /// Not stored as a column; it stays null unless assigned.
        /// </summary>
        [NotMapped]
        public virtual Policies.Policies Policies { get; set; }



    }
}
