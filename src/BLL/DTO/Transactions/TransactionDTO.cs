/*
 * Read model of a payment row, mapped one way from the entity.
 */
using Common.Enums;

namespace BLL.DTO.Transactions;

public class TransactionDTO
{
    public int Id { get; set; }
    public int? InternalFlatId { get; set; }
    public decimal Sum { get; set; }
    public TransactionStatus Status { get; set; }
    /// <summary>
    /// Null when no flat is linked, so readers must handle payments that have no flat.
    /// </summary>
    public int? FlatId { get; set; }
    public int ExportFilesId { get; set; }
    public string? Description { get; set; }
    public string? Hash { get; set; }
    public DateTime CreatedAt { get; set; }
}
