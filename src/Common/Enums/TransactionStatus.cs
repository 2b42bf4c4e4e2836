/*
 * Outcome of an imported payment row: paid or error.
 */
namespace Common.Enums;

public enum TransactionStatus
{
    Paid,
    Error
}
