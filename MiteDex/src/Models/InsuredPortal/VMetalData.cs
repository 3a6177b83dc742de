/*
 * Id and description pair used for a vehicle's make, model, body type and symbol.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class VMetalData
    {
        public string Description { get; set; }

        public string Id { get; set; }
    }
}
