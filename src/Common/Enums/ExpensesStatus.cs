/*
 * Actual expenses count toward payments and charges; Closed ones are left out.
 */
namespace Common.Enums;

public enum ExpensesStatus
{
    Actual,
    Closed
}
