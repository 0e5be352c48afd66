/*
 * Lists a country as an id and a name, referenced by Province.
 */
using System.ComponentModel.DataAnnotations;

namespace CustomerAccess.Model.Clients
{
    public class Country
    {
        public Country()
        {

        }

        public int Id { get; set; }

        public string  Name { get; set; }


    }
}
