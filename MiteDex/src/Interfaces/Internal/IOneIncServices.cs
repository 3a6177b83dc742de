using MiteDex.Models.Payment.OneInc;
using MiteDex.Helper;

namespace MiteDex.Interfaces.Internal
{
    /// <summary>
    /// Connect to OneInc services to save credit cards
    /// </summary>
    public interface IOneIncServices
    {
        /// <summary>
        /// Save Credit Card information
        /// </summary>
        Dict SaveCard(OneInc oneInc);
    }
}
