/*
 * Reads and edits flats and builds views that pair each flat with a contract. GetAllWithContract
 * pairs every flat with its first active rental contract and with a monthly payment that
 * GetMonthlyPayment sums from the flat's current expenses. GetAllWithContractByLandlordId instead
 * reports only the current rent, through GetSumRent. GetOldMonthlyPayment recomputes the same
 * monthly sum with one expense type's value replaced by an earlier amount. Lookups by tenant or
 * employee go through rental contracts to reach flats, and each write goes through the unit of
 * work and is committed straight away.
 */
using AutoMapper;
using BLL.DTO.Flats;
using BLL.DTO.RentalContract;
using BLL.Interfaces;
using Common.Enums;
using DAL.Entities;
using DAL.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Services
{
    public class FlatService : IFlatService
    {
        private readonly IUnitOfWork _uow;
        private readonly IMapper _mapper;

        public FlatService(IUnitOfWork uow, IMapper mapper)
        {
            _uow = uow;
            _mapper = mapper;
        }

        public async Task<IEnumerable<FlatDTO>> GetAll()
        {
            var allFlats = await _uow.FlatRepository.GetAll();
            var allFlatDTOs = _mapper.Map<IEnumerable<FlatDTO>>(allFlats);

            return allFlatDTOs;
        }

        public async Task<IEnumerable<FlatContractDTO>> GetAllWithContract()
        {
            // Flats are mapped to DTOs first, so the Expenses used in the projection below are the
            // DTO's.
            var allFlats = (await GetAll()).ToList();
            // Only active contracts are loaded. GroupJoin keeps every flat, so a flat with no
            // active contract gets an empty group and FirstOrDefault yields null; with several
            // active contracts, the first one returned is used.
            var allActiveContracts = (await _uow.RentalContractRepository.GetByPredicate(x => x.Status == RentalContractStatus.Active)).ToList();

            var allFlatsWithContract = allFlats.GroupJoin(allActiveContracts,
                                flat => flat.Id,
                                contract => contract.FlatId,
                                (flat, contracts) => new FlatContractDTO()
                                {
                                    Flat = flat,
                                    Rent = GetMonthlyPayment(_mapper.Map<IList<BLL.DTO.Expenses.ExpensesDTO>>(flat.Expenses)),
                                    ActualContract = _mapper.Map<DAL.Entities.RentalContract, RentalContractDTO>(contracts.FirstOrDefault()),
                                   
                                }
                        ).ToList();

            return allFlatsWithContract;
        }

        /// <summary>
        /// Each expense type contributes only its last Actual entry in list order, and a type with
        /// no Actual entry adds zero. Example: Actual rent entries of 400 then 500, plus heat at
        /// 80, give 500 + 80 = 580.
        /// </summary>
        public decimal GetMonthlyPayment(IList<BLL.DTO.Expenses.ExpensesDTO> expenses)
        {
            var currentExpenses = expenses.Where(x => x.Status == ExpensesStatus.Actual);
            var electricity = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Electricity)?.Value ?? decimal.Zero;
            var furniture = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Furniture)?.Value ?? decimal.Zero;
            var heat = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Heat)?.Value ?? decimal.Zero;
            var internet = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Internet)?.Value ?? decimal.Zero;
            var rent = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Rent)?.Value ?? decimal.Zero;
            var water = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Water)?.Value ?? decimal.Zero;
            var other = currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Other)?.Value ?? decimal.Zero;
            var sumOfExpenses = rent + heat + furniture + internet + electricity + water + other;

            return sumOfExpenses;
        }

        /// <summary>
        /// Builds the same sum as GetMonthlyPayment, except that the changedType slot takes oldSum
        /// instead of its stored value. This gives the total as it stood before that expense
        /// changed. Example: rent 500, heat 80, changedType Heat and oldSum 60 give 560.
        /// </summary>
        public decimal GetOldMonthlyPayment(IList<BLL.DTO.Expenses.ExpensesDTO> expenses, ExpensesType changedType, decimal oldSum)
        {
            var currentExpenses = expenses.Where(x => x.Status == ExpensesStatus.Actual);
            var electricity = changedType != ExpensesType.Electricity ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Electricity)?.Value ?? decimal.Zero : oldSum;
            var furniture = changedType != ExpensesType.Furniture ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Furniture)?.Value ?? decimal.Zero : oldSum;
            var heat = changedType != ExpensesType.Heat ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Heat)?.Value ?? decimal.Zero : oldSum;
            var internet = changedType != ExpensesType.Internet ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Internet)?.Value ?? decimal.Zero : oldSum;
            var rent = changedType != ExpensesType.Rent ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Rent)?.Value ?? decimal.Zero : oldSum;
            var water = changedType != ExpensesType.Water ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Water)?.Value ?? decimal.Zero : oldSum;
            var other = changedType != ExpensesType.Other ? currentExpenses.LastOrDefault(x => x.Type == ExpensesType.Other)?.Value ?? decimal.Zero : oldSum;
            var sumOfExpenses = rent + heat + furniture + internet + electricity + water + other;

            return sumOfExpenses;
        }

        public async Task<IEnumerable<FlatContractDTO>> GetAllWithContractByLandlordId(int landlordId)
        {
            // Flats stay entities here, so their Expenses and RentalContracts collections are read
            // directly rather than through DTOs.
            var flats = (await _uow.FlatRepository.GetByPredicate(x => x.LandlordId == landlordId)).ToList();

            var flatDTOs = flats.Select(x => new FlatContractDTO()

            {
                Flat = _mapper.Map<FlatDTO>(x),
                Rent = GetSumRent(x.Expenses),
                ActualContract = _mapper.Map<DAL.Entities.RentalContract, RentalContractDTO>(x.RentalContracts.FirstOrDefault(e => e.Status == RentalContractStatus.Active))
            }).ToList();

            return flatDTOs;
        }

        /// <summary>
        /// Takes the first Actual Rent entry in list order, whereas GetMonthlyPayment takes the
        /// last. Value.Value throws InvalidOperationException when that entry has no value, and
        /// having no matching entry gives zero.
        /// </summary>
        private decimal GetSumRent(IList<Expenses> expenses)
        {
            var rentExpenses = expenses.FirstOrDefault(x => x.Status == ExpensesStatus.Actual && x.Type == ExpensesType.Rent);

            return rentExpenses != null ? rentExpenses.Value.Value : decimal.Zero;
        }

        public async Task<FlatDTO> GetById(int? id)
        {
            // id must have a value.
            var flat = await _uow.FlatRepository.GetByID(id.Value);
            var flatDTO = _mapper.Map<FlatDTO>(flat);

            return flatDTO;
        }

        public async Task Delete(int? id)
        {
            // The delete runs by predicate, and the commit happens whether or not any flat
            // matched.
            await _uow.FlatRepository.Delete(x => x.Id == id);

            _uow.Commit();
        }

        public async Task Create(FlatCreateDTO item)
        {
            var newFlat = _mapper.Map<Flat>(item);

            await _uow.FlatRepository.Create(newFlat);
            _uow.Commit();
        }

        public async Task Update(FlatUpdateDTO item)
        {
            var oldItem = await _uow.FlatRepository.GetByID(item.Id);

            // An unknown Id leaves everything unchanged and raises no error.
            if (oldItem != null)
            {
                // The DTO's values are written onto the loaded oldItem instance, so that instance
                // is what gets updated.
                var updatedFlat = _mapper.Map<FlatUpdateDTO, Flat>(item, oldItem);

                await _uow.FlatRepository.Update(updatedFlat);
                _uow.Commit();
            }
        }

        public async Task<IEnumerable<FlatDTO>> GetAllByLandlordId(int landlordId)
        {
            var allFlats = await _uow.FlatRepository.GetByPredicate(x => x.LandlordId == landlordId);
            var allFlatDTOs = _mapper.Map<IEnumerable<FlatDTO>>(allFlats);

            return allFlatDTOs;
        }

        public async Task<IEnumerable<FlatDTO>> GetAllByTenantId(int tenantId)
        {
            var allRentalContracts = await _uow.RentalContractRepository.GetByPredicate(x => x.TenantId == tenantId);
            // A tenant with several contracts on one flat gets that flat once, deduplicated by Id.
            var allFlats = allRentalContracts.Select(x => x.Flat).DistinctBy(x => x.Id);
            var allFlatDTOs = _mapper.Map<IEnumerable<FlatDTO>>(allFlats);

            return allFlatDTOs;
        }

        public async Task<IEnumerable<FlatDTO>> GetAllByEmployeeId(int employeeId)
        {
            var allRentalContracts = await _uow.RentalContractRepository.GetByPredicate(x => x.EmployeeId == employeeId);
            // Without deduplication, a flat appears once for each of the employee's contracts on
            // it.
            var allFlats = allRentalContracts.Select(x => x.Flat);
            var allFlatDTOs = _mapper.Map<IEnumerable<FlatDTO>>(allFlats);

            return allFlatDTOs;
        }
    }
}
