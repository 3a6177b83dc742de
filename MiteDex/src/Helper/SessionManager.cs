using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MiteDex.Helper
{
    /// <summary>
    /// Tracks the signed-in session: it is active from StartTrackSessionAsync until SessionDuration
    /// has passed, and raises SessionExpired once at that time while it is still tracked.
    /// </summary>
    public class SessionManager
    {
        public static SessionManager Instance { get; } = new SessionManager();

        public event EventHandler SessionExpired;

        public TimeSpan SessionDuration { get; set; } = TimeSpan.FromMinutes(10);

        private DateTime? _sessionStart;
        private int _session;

        private SessionManager()
        {
            SessionExpired += PlatformTools.HandleSessionExpired;
        }

        public bool IsSessionActive => _sessionStart.HasValue && DateTime.UtcNow - _sessionStart.Value < SessionDuration;

        public Task StartTrackSessionAsync()
        {
            _sessionStart = DateTime.UtcNow;
            int session = ++_session;
            Device.StartTimer(SessionDuration, () =>
            {
                // A session ended or started again since then has its own timer.
                if (session == _session && _sessionStart.HasValue)
                {
                    SessionExpired?.Invoke(this, EventArgs.Empty);
                }
                return false;
            });
            return Task.CompletedTask;
        }

        public void EndTrackSession()
        {
            _sessionStart = null;
            _session++;
        }
    }
}
