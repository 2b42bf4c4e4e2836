/*
 * Declares flat operations: create, update, delete, lookups by landlord, tenant or employee,
 * listings paired with the actual contract and rent, and two synchronous sums over expense lists.
 */
using BLL.DTO.Expenses;
using BLL.DTO.Flats;
using Common.Enums;

namespace BLL.Interfaces;

public interface IFlatService
{
    Task<IEnumerable<FlatDTO>> GetAll();
    Task<IEnumerable<FlatContractDTO>> GetAllWithContract();
    decimal GetMonthlyPayment(IList<ExpensesDTO> expenses);
    /// <summary>
    /// Gives the total as it stood before an update: with Rent 500, Water 40 and Other 5 actual,
    /// Rent taken as 450 gives 495.
    /// </summary>
    decimal GetOldMonthlyPayment(IList<ExpensesDTO> expenses, ExpensesType changedType, decimal oldSum);
    Task<IEnumerable<FlatContractDTO>> GetAllWithContractByLandlordId(int landlordId);
    Task<FlatDTO> GetById(int? id);
    Task Delete(int? id);
    Task Create(FlatCreateDTO item);
    Task Update(FlatUpdateDTO item);
    Task<IEnumerable<FlatDTO>> GetAllByLandlordId(int landlordId);
    Task<IEnumerable<FlatDTO>> GetAllByTenantId(int tenantId);
    Task<IEnumerable<FlatDTO>> GetAllByEmployeeId(int employeeId);
}
