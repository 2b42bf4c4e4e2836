/*
 * Contract for stored import files: listing, lookup, deletion, a full model with related data, and
 * creation from two lists of raw rows.
 */
using BLL.DTO.ExportFiles;

namespace BLL.Interfaces;

public interface IExportFilesService
{
    Task<IEnumerable<ExportFilesDTO>> GetAll();
    Task<ExportFilesDTO> GetById(int? id);
    Task Delete(int? id);
    Task<ExportFilesFullDTO> GetFullModel(int exportFileId);
    /// <summary>
    /// Program passes an empty first list and one payment row.
    /// </summary>
    Task<int?> Create(string hash, string fileName, IList<(string landlordID, string rentalLicenseNumber, decimal amount, string comment, string isError, DateTime createdAt)> transactions, IList<(string landlordPersonalAccountNumber, string receiptNumber, decimal amount, string comment, string isError, DateTime createdAt)> dataPayments);
}
