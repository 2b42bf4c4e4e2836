/*
 * Checks whether a pair of contract start and end dates is acceptable.
 */
namespace BLL.Interfaces.Validation;

public interface IValidationContractService
{
    Task<bool> ValidateContract(DateTime startDate, DateTime endDate);
}
