/*
 * Declares a single contract for model objects that can delete themselves.
 */
namespace Beltabex.Models
{
    public interface ICreableObject
    {
        void Delete();
    }
}
