/*
 * Checks an agreement's optional date range. An end date without a start date is rejected. When
 * both dates are present, the start may not fall after the end.
 */
using BLL.Interfaces.Validation;
using Common.Enums;
using DAL.Interfaces;

namespace BLL.Services.Validation
{
    public class ValidationAgreementService : IValidationAgreementService
    {
        private readonly IUnitOfWork _uow;
        public async Task<bool> ValidateAgreement(DateTime? startDate, DateTime? endDate, AgreementType type)
        {
            if (startDate == null && endDate != null)
            {
                return false;
            }
            if (startDate != null && endDate != null)
            {
               return startDate <= endDate;
            }

            // Reached when both dates are null or only the start is set, and both cases are
            // accepted.
            return true;
        }
    }
}
