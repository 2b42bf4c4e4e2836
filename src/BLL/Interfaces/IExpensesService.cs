/*
 * Declares expense operations: listing, lookup, deletion and creation, plus tenant invoicing,
 * where Update returns the previous amount that GetTenantMonthlyPayment needs to compare old and
 * new totals, and a monthly charge over rented flats.
 */
using BLL.DTO.Expenses;
using BLL.DTO.Tenant;

namespace BLL.Interfaces;

public interface IExpensesService
{
    Task<IEnumerable<ExpensesDTO>> GetAll();
    Task<ExpensesDTO> GetById(int? id);
    Task Delete(int? id);
    Task<IEnumerable<ExpensesDTO>> GetAllByFlatId(int flatId);
    Task<TenantDTO> GetTenantByExpensesId(int id);
    Task<ExpensesNotifyDTO> Create(ExpensesCreateDTO item);
    Task GenerateNewTenantInvoices(int flatId);
    Task<IEnumerable<ExpensesDTO>> GetTenantInvoicr(int flatId);
    Task<ExpensesInvoiceDTO> GetTenantMonthlyPayment(int expensesId, decimal oldSum);
    Task<decimal?> Update(ExpensesUpdateDTO item);
    Task MonthlyCharge();
}
