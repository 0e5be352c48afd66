/*
 * Minimal paging contract, implemented by TransactionFilterModel, alongside a two-value
 * SortDirection enum.
 */
namespace CustomerAccess.Interfaces.Data.Pager
{
    public interface IPagerOptions
    {
        int PageSize { get; set; }

        int PageNumber { get; set; }



    }
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
