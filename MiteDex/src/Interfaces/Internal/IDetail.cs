/*
 * Common contract for detail objects: emptiness, title, field validation, save, delete, clearing,
 * property notification and access to the model.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IDetail
    {
        bool IsEmpty { get; }
        string Title { get; }
        void ClearObject();
        void Delete();
        object GetModel();
        bool HasValidFields();
        void NotifyProperties();
        void Save();
    }
}
