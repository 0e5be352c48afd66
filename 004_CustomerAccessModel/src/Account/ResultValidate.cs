/*
 * Carries a status string and a message string, set together by the two-argument constructor or
 * left null by the empty one.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CustomerAccess.Model.Account
{
    public class ResultValidate
    {

        public ResultValidate()
        {

        }

        public ResultValidate(string status, string message)
        {
            this.status = status;
            this.message = message;
        }

        public string status { get; set; }

        public string message {get; set; }


        
    }
}
