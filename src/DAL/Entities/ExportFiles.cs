/*
 * Record of one imported payment file: its name, its hash, counts of all rows read and of rows
 * matched, and its transactions.
 */
namespace DAL.Entities;

public class ExportFiles
{
    public int Id { get; set; }
    public string? FileName { get; set; }
    public int CountAll { get; set; }
    public int CountSuccessful { get; set; }
    public string? Hash { get; set; }
    public virtual IList<Transaction> Transactions { get; set; } = new List<Transaction>();
}
