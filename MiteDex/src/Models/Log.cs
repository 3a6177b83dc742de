/*
 * Declares an empty model class with no members or behavior.
 */
namespace MiteDex.Models
{
    public class Log
    {
    }
}
