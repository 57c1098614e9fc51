/*
 * Names the shapes an action's return value can take; Unset is zero, so an unassigned field reads
 * as Unset.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum ActionReturnType
    {
        Unset = 0,
        Void = 1,
        ApiResult = 2,
        ApiResultGeneric = 3,
        ApiResultDataSource = 4,
        Task = 5,
        TaskApiResult = 6,
        TaskApiDataSourceResult = 7
    }
}
