/*
 * Reads, creates, deletes and updates transactions through the unit of work, mapping between
 * entities and DTOs. Update also keeps balances in step with payment. When a transaction becomes
 * Paid, its sum is taken off either the flat's balance or its landlord's balance. That deduction
 * happens only on the change into Paid, never when an already-paid transaction is saved again.
 */
using AutoMapper;
using BLL.DTO.Transactions;
using BLL.Interfaces;
using DAL.Entities;
using DAL.Interfaces;

namespace BLL.Services
{
    public class TransactionService : ITransactionService
    {
        private readonly IUnitOfWork _uow;
        private readonly IMapper _mapper;

        public TransactionService(IUnitOfWork uow, IMapper mapper)
        {
            _uow = uow;
            _mapper = mapper;
        }

        public async Task<IEnumerable<TransactionDTO>> GetAll()
        {
            var allTransactions = await _uow.TransactionRepository!.GetAll();

            var allTransactionDTOs = _mapper.Map<IEnumerable<Transaction>, IEnumerable<TransactionDTO>>(allTransactions);

            return allTransactionDTOs.OrderByDescending(x => x.Id);
        }

        public async Task<TransactionDTO?> GetById(int? id)
        {
            // A null id throws at .Value before the repository is queried.
            var transaction = await _uow.TransactionRepository!.GetByID(id!.Value);

            var transactionDTO = _mapper.Map<Transaction, TransactionDTO>(transaction);

            return transactionDTO;
        }

        public async Task Delete(int? id)
        {
            var transaction = await _uow.TransactionRepository!.GetByID(id!.Value);

            // The existence check means an unknown id skips both the delete and the Commit.
            if (transaction != null)
            {
                await _uow.TransactionRepository!.Delete(x => x.Id == id!.Value);

                _uow.Commit();
            }
        }

        public async Task<int> Create(TransactionCreateDTO item)
        {
            var transaction = _mapper.Map<TransactionCreateDTO, Transaction>(item);

            await _uow.TransactionRepository!.Create(transaction);
            _uow.Commit();

            // The id is read only after Commit has run.
            return transaction.Id;
        }

        public async Task<IEnumerable<TransactionDTO>> GetAllByFlatId(int flatId)
        {
            var allTransactions = await _uow.TransactionRepository!.GetByPredicate(x => x.FlatId == flatId);

            // Unlike GetAll, these results keep the repository's order and are not sorted.
            var allTransactionDTOs = _mapper.Map<IEnumerable<Transaction>, IEnumerable<TransactionDTO>>(allTransactions);

            return allTransactionDTOs;
        }

        public async Task Update(TransactionUpdateDTO item)
        {
            var oldItem = await _uow.TransactionRepository!.GetByID(item.Id);
            var flat = await _uow.FlatRepository!.GetByID(item.FlatId);
            if (oldItem != null)
            {
                // Captured before Status is overwritten, because the check below needs the
                // previous state. For example, flat balance 500 and sum 120 on a first change to
                // Paid give 380, and saving it as Paid again leaves 380.
                var wasPaid = oldItem.Status == Common.Enums.TransactionStatus.Paid;
                oldItem.Status = item.Status;
                oldItem.Description = item.Description;
                oldItem.Sum = item.Sum;


                // Without a matching flat, or with any status other than Paid, only status,
                // description and sum change.
                if (flat != null && item.Status == Common.Enums.TransactionStatus.Paid)
                {
                    oldItem.InternalFlatId = flat.InternalId;
                    oldItem.Flat = flat;
                    // IsFlatBalance chooses which balance pays: the flat's own balance, or the
                    // landlord's.
                    if (item.IsFlatBalance && !wasPaid)
                    {
                        flat.Balance -= item.Sum;
                    }
                    else if (!wasPaid)
                    {
                        flat.Landlord.Balance -= item.Sum;
                        await _uow.LandlordRepository.Update(flat.Landlord);
                    }

                    // The flat is saved whenever this branch runs, even when no balance changed.
                    await  _uow.FlatRepository.Update(flat);
                }

                await _uow.TransactionRepository.Update(oldItem);
                _uow.Commit();
            }
        }
    }
}
