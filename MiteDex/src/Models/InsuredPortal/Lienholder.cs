/*
 * A lienholder's id and name, together with its postal address.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Lienholder
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Address Address { get; set; }
    }
}
