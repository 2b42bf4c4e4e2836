/*
 * Accepts a contract date range when the start is not after the end.
 */
using BLL.Interfaces.Validation;
using DAL.Interfaces;

namespace BLL.Services.Validation
{
    public class ValidationContractService : IValidationContractService
    {
        private readonly IUnitOfWork _uow;

        public ValidationContractService(IUnitOfWork uow)
        {
            _uow = uow;
        }
        

        public async Task<bool> ValidateContract(DateTime startDate, DateTime endDate)
        {
            // Equal start and end dates count as valid.
            var isValid = startDate <= endDate;

            return isValid;
        }
    }
}
