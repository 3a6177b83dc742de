/*
 * Reshapes flat card input into a nested card object. OneInCC holds the flat values behind
 * internal setters. The OneInc constructor copies them into ClsCard and its ClsHolder and keeps
 * the session key beside them. The parameterless constructor leaves the card and holder fields
 * empty.
 */
namespace MiteDex.Models.Payment.OneInc
{
    public class ClsCard
    {
        public int ExpirationMonth { get; set; }
        public int ExpirationYear { get; set; }
        public ClsHolder Holder { get; set; } = new ClsHolder();
        public string Number { get; set; }
    }

    public class ClsHolder
    {
        public string Name { get; set; }
        public string Zip { get; set; }
    }

    public class OneInc
    {
        /// <summary>
        /// Created eagerly, and ClsCard creates its Holder the same way, so the copying constructor
        /// can assign Card.Holder fields without null checks.
        /// </summary>
        public ClsCard Card { get; set; } = new ClsCard();
        public string PortalOneSessionKey { get; set; }

        public OneInc()
        {
        }

        /// <summary>
        /// Copies the number, expiry, holder name, zip and session key one field at a time; a null
        /// argument throws NullReferenceException on the first read.
        /// </summary>
        public OneInc(OneInCC oneInCC)
        {
            Card.Number = oneInCC.Number;
            Card.ExpirationMonth = oneInCC.ExpirationMonth;
            Card.ExpirationYear = oneInCC.ExpirationYear;
            Card.Holder.Name = oneInCC.Name;
            Card.Holder.Zip = oneInCC.Zip;
            PortalOneSessionKey = oneInCC.PortalOneSessionKey;
        }
    }

    public class OneInCC
    {
        public int ExpirationMonth { get; internal set; }
        public int ExpirationYear { get; internal set; }
        public string Name { get; internal set; }
        public string Number { get; internal set; }
        public string PortalOneSessionKey { get; internal set; }
        public string Zip { get; internal set; }
    }
}
