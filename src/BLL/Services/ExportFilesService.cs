/*
 * Records an imported payment file and turns each of its rows into a transaction. Create first
 * saves an ExportFiles record holding the total row count and commits it. It then walks the
 * payment rows and the landlord rows, skipping any row whose SHA-256 hash already appears among
 * stored transactions. Rows whose number matches a flat's InternalId become Paid transactions that
 * raise a balance, and the rest become Error transactions. The success count is written back in a
 * second commit, while the other methods read stored records or delete one together with its
 * transactions.
 */
using AutoMapper;
using BLL.DTO.ExportFiles;
using BLL.DTO.Transactions;
using BLL.Interfaces;
using Common.Enums;
using Common.Security;
using DAL.Entities;
using DAL.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Services
{
    public class ExportFilesService : IExportFilesService
    {
        private readonly IUnitOfWork _uow;
        private readonly IMapper _mapper;
        private readonly ITransactionService _transactionService;

        public ExportFilesService(IUnitOfWork uow, IMapper mapper, ITransactionService transactionService)
        {
            _uow = uow;
            _mapper = mapper;
            _transactionService = transactionService;
        }

        public async Task<IEnumerable<ExportFilesDTO>> GetAll()
        {
            var allExports = await _uow.ExportFilesRepository.GetAll();
            var allExportsDTOs = _mapper.Map<IEnumerable<ExportFilesDTO>>(allExports);

            // Sorting by Id descending happens in memory after mapping, not in the repository
            // query.
            return allExportsDTOs.OrderByDescending(x => x.Id);
        }

        public async Task<ExportFilesDTO> GetById(int? id)
        {
            // id must have a value, because Value throws InvalidOperationException on null.
            var export = await _uow.ExportFilesRepository.GetByID(id.Value);
            var exportDTO = _mapper.Map<ExportFilesDTO>(export);

            return exportDTO;
        }

        public async Task Delete(int? id)
        {
            var export = await _uow.ExportFilesRepository.GetByID(id.Value);

            // Deletion runs only when the export exists; the record and every transaction whose
            // ExportFilesId points to it are removed in one commit.
            if (export != null)
            {
                await _uow.ExportFilesRepository.Delete(x => x.Id == id.Value);
                await _uow.TransactionRepository.Delete(x => x.ExportFilesId == id.Value);

                _uow.Commit();
            }
        }

        public async Task<ExportFilesFullDTO> GetFullModel(int exportFileId)
        {
            // GetFullModels takes a predicate, so the single record is the first match, or null
            // when nothing matches.
            var export = (await _uow.ExportFilesRepository.GetFullModels(x => x.Id == exportFileId)).FirstOrDefault();
            var exportDTO = _mapper.Map<ExportFilesFullDTO>(export);

            return exportDTO;
        }

        /// <summary>
        /// Returns the new record's Id, and payment rows are processed before landlord rows. A
        /// non-numeric account number or landlord ID makes Convert.ToInt32 throw after the first
        /// commit, so the record stays saved with CountSuccessful at zero.
        /// </summary>
        public async Task<int?> Create(string hash, string fileName, IList<(string landlordID, string rentalLicenseNumber, decimal amount, string comment, string isError, DateTime createdAt)> transactions, IList<(string landlordPersonalAccountNumber, string receiptNumber, decimal amount, string comment, string isError, DateTime createdAt)> dataPayments)
        {
            // CountAll includes rows later skipped as duplicates. Example: 3 payment rows plus 2
            // landlord rows give 5; with one duplicate and one unmatched row, CountSuccessful ends
            // at 3.
            int countAll = transactions.Count + dataPayments.Count;
            int countSuccessful = 0;
            var newItemDTO = new ExportFilesCreateDTO(fileName, countAll, countSuccessful, hash);
            var newItem = _mapper.Map<ExportFiles>(newItemDTO);

            // Committed before the loops so the record exists, and newItem.Id can be stamped on
            // every transaction created below.
            await _uow.ExportFilesRepository.Create(newItem);
            _uow.Commit();

            // This snapshot of stored transactions is read once, and the duplicate checks in both
            // loops compare only against it.
            var allTransactions = await _uow.TransactionRepository.GetAll();
            var allTransactionDTOs = _mapper.Map<IList<TransactionDTO>>(allTransactions);

            foreach (var tr in dataPayments)
            {
                int flatNumber = Convert.ToInt32(tr.landlordPersonalAccountNumber);
                // Fields are joined without separators, for example account "12", receipt "R7" and
                // amount 150 start "12R7150". Amount and createdAt use current-culture ToString,
                // so the same row yields another hash under another culture.
                string originalStr = tr.landlordPersonalAccountNumber + tr.receiptNumber + tr.amount.ToString() + tr.createdAt.ToString() + tr.comment + tr.isError;
                string trHash = Hash.CreateSHA256(originalStr);

                // A matching hash marks the row as already imported, so it creates no transaction
                // and does not count as a success.
                var hasSameTransaction = allTransactionDTOs.Any(x => x.Hash == trHash);

                if (hasSameTransaction)
                {
                    continue;
                }

                // The account number is matched against InternalId, not against the primary key.
                var flat = (await _uow.FlatRepository.GetByPredicate(x => x.InternalId == flatNumber)).FirstOrDefault();

                if (flat != null)
                {
                    countSuccessful++;

                    var newTransaction = new TransactionCreateDTO(flat.InternalId, tr.amount, TransactionStatus.Paid, flat.Id, newItem.Id, tr.receiptNumber, trHash, tr.createdAt);
                    await _transactionService.Create(newTransaction);

                    // Payment rows credit the flat's own balance.
                    flat.Balance += tr.amount;
                    await _uow.FlatRepository.Update(flat);
                }
                else
                {
                    // Unmatched rows are still stored, with Error status and no flat, so they stay
                    // listed under this export.
                    var newTransaction = new TransactionCreateDTO(null, tr.amount, TransactionStatus.Error, null, newItem.Id, tr.receiptNumber, trHash, tr.createdAt);
                    await _transactionService.Create(newTransaction);
                }
            }

            foreach (var tr in transactions)
            {
                int flatNumber = Convert.ToInt32(tr.landlordID);
                string originalStr = tr.landlordID + tr.rentalLicenseNumber + tr.amount.ToString() + tr.createdAt.ToString() + tr.comment + tr.isError;
                string trHash = Hash.CreateSHA256(originalStr);

                var hasSameTransaction = allTransactionDTOs.Any(x => x.Hash == trHash);

                if (hasSameTransaction)
                {
                    continue;
                }

                var flat = (await _uow.FlatRepository.GetByPredicate(x => x.InternalId == flatNumber)).FirstOrDefault();

                if (flat != null)
                {
                    countSuccessful++;
                    var newTransaction = new TransactionCreateDTO(flat.InternalId, tr.amount, TransactionStatus.Paid, flat.Id, newItem.Id, tr.rentalLicenseNumber, trHash, tr.createdAt);
                    await _transactionService.Create(newTransaction);

                    // Landlord rows credit the flat's landlord instead of the flat, which needs
                    // flat.Landlord loaded by GetByPredicate.
                    flat.Landlord.Balance += tr.amount;
                    await _uow.LandlordRepository.Update(flat.Landlord);
                }
                else
                {
                    var newTransaction = new TransactionCreateDTO(null, tr.amount, TransactionStatus.Error, null, newItem.Id, tr.rentalLicenseNumber, trHash, tr.createdAt);
                    await _transactionService.Create(newTransaction);
                }
            }

            // The second commit saves the final success count together with the pending balance
            // updates from the loops.
            newItem.CountSuccessful = countSuccessful;
            await _uow.ExportFilesRepository.Update(newItem);
            _uow.Commit();

            return newItem.Id;
        }
    }
}
