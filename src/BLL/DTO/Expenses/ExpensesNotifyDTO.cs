/*
 * Reports a recorded expense's id and value, and its tenant, which may be null.
 */
using BLL.DTO.Tenant;

namespace BLL.DTO.Expenses;

public class ExpensesNotifyDTO
{
    public int expensesId { get; set; }
    public TenantDTO? Tenant { get; set; }
    public decimal? Value { get; set; }
}
