/*
 * Common base required of the row type held in grid values.
 */
namespace Obravel.Storage
{
    public abstract class GridRowStorageItem : BaseStorageItem
    {

    }
}
