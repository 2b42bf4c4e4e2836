/*
 * Positional record with every stored field of a payment row except its key.
 */
using Common.Enums;

namespace BLL.DTO.Transactions;

public record TransactionCreateDTO(int? InternalFlatId, decimal Sum, TransactionStatus Status, int? FlatId, int ExportFilesId, string? Description, string Hash, DateTime CreatedAt);
