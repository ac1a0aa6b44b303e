/*
 * Declares an empty class with no fields or methods.
 */
namespace Quintessential
{
    public class ContentImporter
    {
    }
}
