/*
 * Declares a check of an agreement's start and end dates for a given agreement type.
 */
using Common.Enums;

namespace BLL.Interfaces.Validation;

public interface IValidationAgreementService
{
    Task<bool> ValidateAgreement(DateTime? startDate, DateTime? endDate, AgreementType type);
}
