/*
 * Update input for a payment: flat, status, description, sum and a boolean flag; FlatId here is
 * not nullable.
 */
using Common.Enums;

namespace BLL.DTO.Transactions;

public class TransactionUpdateDTO
{
    public int Id { get; set; }
    public int FlatId { get; set; }
    public TransactionStatus Status { get; set; }
    public string? Description { get; set; }
    public decimal Sum { get; set; }
    public bool IsFlatBalance { get; set; }
}
