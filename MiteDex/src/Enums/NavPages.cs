/*
 * Identifies pages by explicit numbers with gaps (5, 11, 25 to 27, 31, 34 and 38 are unused), so
 * any int form of these values depends on each number staying fixed; new pages should take unused
 * numbers, not shift existing ones.
 */
namespace MiteDex.Enums
{
    public enum NavPages
    {
        NULL = 0,
        Home = 1,
        Policy = 2,
        Agent = 3,
        PItem = 4,
        NewClaimPage = 6,
        PaymentPage = 7,
        ContactUs = 8,
        Settings = 9,
        Billing = 10,
        Details = 12,
        RegistrationPage = 13,
        ResetPasswordPage = 14,
        LoginPage = 15,
        PolicyTabbedPage = 16,
        NotificationsPage = 17,
        ManageBankAccount = 18,
        AddBankAccount = 19,
        ImageViewPage = 20,
        Vehicles = 21,
        Passengers = 22,
        Witnesses = 23,
        AddItem = 24,
        Vehicle_Driver_InfoPage = 28,
        DetailPage = 29,
        ListPage = 30,
        ConfirmationPage = 32,
        IDCardPage = 33,
        CollectionPage = 35,
        MultiplePoliciesPage = 36,
        MasterPage = 37,
        DetailNotificationsPage = 39,
        OtherDetailPage = 40,
        OtherListPage = 41,
        PolicyCarouselPage = 42,
        AddPolicyPage = 43
    }
}
