/*
 * Holds old and new payment totals, a tenant email and the expenses, whose list starts empty.
 */
namespace BLL.DTO.Expenses;

public class ExpensesInvoiceDTO
{
    public decimal OldPayment { get; set; }
    public decimal NewPayment { get; set; }
    public string? EmailTenant { get; set; }
    public IList<ExpensesDTO> Expenses { get; set; } = new List<ExpensesDTO>();
}
