/*
 * Names a province by id and links it to its Country.
 */
namespace CustomerAccess.Model.Clients
{
    public class Province
    {
        public Province()
        {
        }

        public int Id { get; set; }

        public string Name { get; set; }

        
        public virtual Country Country { get; set; }

}
}
