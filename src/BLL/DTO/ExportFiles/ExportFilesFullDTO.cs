/*
 * Extends the export file view with the transactions imported from that file.
 */
using BLL.DTO.Transactions;

namespace BLL.DTO.ExportFiles;

public class ExportFilesFullDTO : ExportFilesDTO
{
    public IList<TransactionDTO> Transactions { get; set; } = new List<TransactionDTO>();
}
