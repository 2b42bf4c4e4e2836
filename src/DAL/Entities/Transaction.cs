/*
 * Payment row from an imported file; the flat key is optional, and lazy loading fills the virtual
 * Flat navigation when a key is set.
 */
using Common.Enums;

namespace DAL.Entities;

public class Transaction
{
    public int Id { get; set; }
    public int? InternalFlatId { get; set; }
    public decimal Sum { get; set; }
    public TransactionStatus Status { get; set; }
    public int? FlatId { get; set; }
    public virtual Flat? Flat { get; set; }
    public int ExportFilesId { get; set; }
    public string? Description { get; set; }
    public string? Hash { get; set; }
    public DateTime CreatedAt { get; set; }
}
