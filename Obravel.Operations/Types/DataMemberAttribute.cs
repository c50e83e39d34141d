/*
 * The only attribute type ServerOperationMapper looks for when it selects properties to map.
 */
namespace Obravel.Operations.Types
{
    public sealed class DataMemberAttribute : ObjectDataMemberAttributeBase
    {
    }
}
