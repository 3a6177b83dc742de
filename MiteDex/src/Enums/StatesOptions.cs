/*
 * Lists the US states plus the District of Columbia and a not-applicable choice, numbered 1 to 52
 * with NULL = 0, and turns a value into display text. ToFriendlyFullName spells out members whose
 * names join two words, maps NotApplicable to "N/A", and returns the member name itself for the
 * rest.
 */
namespace MiteDex.Enums
{
    public enum States
    {
        /// <summary>
        /// NULL is 0, so an unset value such as default(States) shows as "NULL" through
        /// ToFriendlyFullName.
        /// </summary>
        NULL = 0,
        Alabama = 1,
        Alaska = 2,
        Arizona = 3,
        Arkansas = 4,
        California = 5,
        Colorado = 6,
        Connecticut = 7,
        Deleware = 8,
        Florida = 9,
        Georgia = 10,
        Hawaii = 11,
        Idaho = 12,
        Illinois = 13,
        Indiana = 14,
        Iowa = 15,
        Kansas = 16,
        Kentucky = 17,
        Lousiana = 18,
        Maine = 19,
        Maryland = 20,
        Massachusetts = 21,
        Michigan = 22,
        Minnesota = 23,
        Mississippi = 24,
        Missouri = 25,
        Montana = 26,
        Nebraska = 27,
        Nevada = 28,
        NewHampshire = 29,
        NewJersey = 30,
        NewMexico = 31,
        NewYork = 32,
        NorthCarolina = 33,
        NorthDakota = 34,
        Ohio = 35,
        Oklahoma = 36,
        Oregon = 37,
        Pennsylvania = 38,
        RhodeIsland = 39,
        SouthCarolina = 40,
        SouthDakota = 41,
        Tennessee = 42,
        Texas = 43,
        Utah = 44,
        Vermont = 45,
        Virginia = 46,
        Washington = 47,
        WestVirginia = 48,
        Wisconsin = 49,
        Wyoming = 50,
        DistrictColumbia = 51,
        NotApplicable = 52
    }

    public static class StatesOptions
    {
        /// <summary>
        /// Multi-word members get a spaced name, e.g. NorthDakota gives "North Dakota"; others fall
        /// to ToString, so Texas gives "Texas". A cast that matches no member, such as (States)99,
        /// also falls through and gives "99".
        /// </summary>
        public static string ToFriendlyFullName(this States state)
        {
            return state switch
            {
                States.NewHampshire => "New Hampshire",
                States.NewJersey => "New Jersey",
                States.NewMexico => "New Mexico",
                States.NewYork => "New York",
                States.NorthCarolina => "North Carolina",
                States.NorthDakota => "North Dakota",
                States.RhodeIsland => "Rhode Island",
                States.SouthCarolina => "South Carolina",
                States.SouthDakota => "South Dakota",
                States.WestVirginia => "West Virginia",
                States.DistrictColumbia => "District Columbia",
                States.NotApplicable => "N/A",
                _ => state.ToString(),
            };
        }
    }
}
