/*
 * Platform contract that clears cookies and supplies the HttpMessageHandler for HTTP calls.
 */
using System.Net.Http;

namespace MiteDex.Interfaces.External
{
    public interface ICommon
    {
        void ClearCookies();
        HttpMessageHandler HttpMessageHandler { get; }
    }
}
