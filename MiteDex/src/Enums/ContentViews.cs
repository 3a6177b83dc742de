/*
 * Enumerates the content views the app can switch between, from home and account to claim parts
 * such as vehicle, witness and injury; NULL is the default.
 */
namespace MiteDex.Enums
{
    public enum ContentViews
    {
        NULL,
        Home,
        ContactUs,
        Account,
        Settings,
        NewRelease,
        Vehicle,
        Person,
        Driver,
        Passenger,
        VehicleDriverPassenger,
        ClaimSubmissionConfirmation,
        PaymentConfirmation,
        Details,
        Billing,
        Claims,
        MultiplePolicies,
        Logout,
        Witness,
        Injury
    }
}
