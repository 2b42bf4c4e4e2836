/*
 * Carries the changeable fields of the expense picked by Id; it has no creation time or flat
 * field.
 */
using Common.Enums;

namespace BLL.DTO.Expenses;

public class ExpensesUpdateDTO
{
    public int Id { get; set; }
    public ExpensesType Type { get; set; }
    public ExpensesStatus Status { get; set; }
    public decimal? Value { get; set; }
    public string? AccountNumber { get; set; }
}
