/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace PdfSigning
{
    class ReservedType
    {
        public ReservedType()
        {
        }
    }
}
