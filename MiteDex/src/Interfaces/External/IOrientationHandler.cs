/*
 * Platform contract that forces the screen into landscape or portrait.
 */
namespace MiteDex.Interfaces.External
{
    public interface IOrientationHandler
    {
        void ForceLandscape();
        void ForcePortrait();
    }
}
