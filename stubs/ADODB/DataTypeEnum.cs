// Stand-in for the ADO COM library's DataTypeEnum: only the member that is used.
namespace ADODB
{
    /// <summary>
    /// The type of a field.
    /// </summary>
    public enum DataTypeEnum
    {
        adVariant = 12
    }
}
