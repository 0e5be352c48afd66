/*
 * Holds a policy number, document type, document number and sex, each labelled in Spanish for
 * display.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Account
{
    public class UserImpersonates
    {

        [Display(Name = "N° Póliza")]
        public string PolicyNumber { get; set; }

        /// <summary>
        /// The document type is a number here, unlike the string DocType on Users.
        /// </summary>
        [Display(Name = "Tipo Doc.")]
        public short TypeDoc { get; set; }


        [Display(Name = "N° Documento")]
        public string DocNumber { get; set; }

        [Display(Name = "Sexo")]
        public string Sex { get; set; }


        public UserImpersonates()
        {


        }
    }
}
