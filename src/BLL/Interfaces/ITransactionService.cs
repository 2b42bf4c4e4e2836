/*
 * Contract for payment rows: read, delete, create returning the new key, list by flat, and update.
 */
using BLL.DTO.Transactions;

namespace BLL.Interfaces;

public interface ITransactionService
{
    Task<IEnumerable<TransactionDTO>> GetAll();
    Task<TransactionDTO?> GetById(int? id);
    Task Delete(int? id);
    Task<int> Create(TransactionCreateDTO item);
    Task<IEnumerable<TransactionDTO>> GetAllByFlatId(int flatId);
    Task Update(TransactionUpdateDTO item);
}
