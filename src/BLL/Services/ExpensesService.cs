/*
 * Application-layer service for expense records. Reads fetch entities from the unit of work's
 * repositories and map them to DTOs with AutoMapper. Writes go through the expenses or flat
 * repository and are saved by the unit of work's Commit. Create reports the active tenant and a
 * non-water expense total. GenerateNewTenantInvoices copies the latest actual rent,
 * administrations, utilities and gas entries into new entries dated now. Update returns the prior
 * value, which GetTenantMonthlyPayment takes as oldSum to compare old and new monthly payments
 * through the flat service.
 */
using AutoMapper;
using BLL.DTO.Expenses;
using BLL.DTO.Tenant;
using BLL.Interfaces;
using DAL.Entities;
using DAL.Interfaces;
using System.Threading.Tasks;
using System.Collections.Generic;
using Common.Enums;
using System.Linq;
using System;

namespace BLL.Services;

public class ExpensesService : IExpensesService
{
    private IUnitOfWork _uow;
    private IMapper _mapper;
    /// <summary>
    /// Used only by GetTenantMonthlyPayment, which takes both payment figures from it.
    /// </summary>
    private readonly IFlatService _flatService;

    public ExpensesService(IUnitOfWork uow, IMapper mapper, IFlatService flatService)
    {
        _uow = uow;
        _mapper = mapper;
        _flatService = flatService;
    }

    public async Task<IEnumerable<ExpensesDTO>> GetAll()
    {
        IEnumerable<DAL.Entities.Expenses> allExpenses = await _uow.ExpensesRepository.GetAll();

        IEnumerable<ExpensesDTO> allExpensesDTOs = _mapper.Map<IEnumerable<DAL.Entities.Expenses>, IEnumerable<ExpensesDTO>>(allExpenses);

        return allExpensesDTOs;
    }

    public async Task<ExpensesDTO> GetById(int? id)
    {
        // An unknown id gives a null entity, which is still passed to the mapper.
        var expenses = (await _uow.ExpensesRepository.GetByPredicate(x => x.Id == id)).FirstOrDefault();

        var expensesDTO = _mapper.Map<DAL.Entities.Expenses, ExpensesDTO>(expenses);

        return expensesDTO;
    }

    public async Task Delete(int? id)
    {
        // The id must have a value, because casting a null int? throws InvalidOperationException.
        await _uow.ExpensesRepository.Delete((int)id);
        _uow.Commit();
    }

    public async Task<IEnumerable<ExpensesDTO>> GetAllByFlatId(int flatId)
    {
        IEnumerable<DAL.Entities.Expenses> allExpenses = await _uow.ExpensesRepository.GetByPredicate(x => x.FlatId == flatId);

        IEnumerable<ExpensesDTO> allExpensesDTOs = _mapper.Map<IEnumerable<DAL.Entities.Expenses>, IEnumerable<ExpensesDTO>>(allExpenses);

        // Sorting happens in memory after mapping, so the highest Id comes first.
        return allExpensesDTOs.OrderByDescending(x => x.Id);
    }

    public async Task<TenantDTO> GetTenantByExpensesId(int id)
    {
        var expenses = await _uow.ExpensesRepository
            .GetByPredicate(x => x.Id == id);

        var expense = expenses.FirstOrDefault();

        // Returning early means no flat lookup happens for an unknown expense.
        if (expense == null)
        {
            return null;
        }

        // The tenant comes from the first rental contract with Active status, and it is null when
        // the flat has none.
        var tenant = (await _uow.FlatRepository.GetByPredicate(x => x.Id == expense.FlatId)).FirstOrDefault()
            .RentalContracts.FirstOrDefault(x => x.Status == Common.Enums.RentalContractStatus.Active)?.Tenant;

        var tenantDTO = _mapper.Map<Tenant, TenantDTO>(tenant);

        return tenantDTO;
    }

    public async Task<ExpensesNotifyDTO> Create(ExpensesCreateDTO item)
    {
        var expenses = _mapper.Map<ExpensesCreateDTO, DAL.Entities.Expenses>(item);
        await _uow.ExpensesRepository.Create(expenses);

        // Committing before the queries below means the new entry is already saved when they read
        // flats and actual expenses.
        _uow.Commit();

        Flat flat = (await _uow.FlatRepository.GetFullModels(x => x.Id == item.FlatId)).FirstOrDefault();
        // The tenant is null when no flat matches or no contract is active, because ?.
        // short-circuits.
        Tenant tenant = flat?.RentalContracts.FirstOrDefault(x => x.Status == Common.Enums.RentalContractStatus.Active)?.Tenant;

        var actualExpenses = await _uow.ExpensesRepository.GetByPredicate(x => x.FlatId == item.FlatId && x.Status == ExpensesStatus.Actual);

        List<DAL.Entities.Expenses> expensesToSum = actualExpenses.ToList();
        // Water entries are left out of the total. For example, actual rent 500, gas 40 and water
        // 30 give Value 540. Sum over nullable values skips nulls.
        expensesToSum.RemoveAll(x => x.Type == ExpensesType.Water);

        ExpensesNotifyDTO expensesNotify = new()
        {
            expensesId = expenses.Id,
            Tenant = _mapper.Map<TenantDTO>(tenant),
            Value = expensesToSum.Sum(x => x.Value),
        };

        return expensesNotify;
    }

    public async Task GenerateNewTenantInvoices(int flatId)
    {
        Flat flat = (await _uow.FlatRepository.GetFullModels(x => x.Id == flatId))!.FirstOrDefault();

        // The filter is deferred, so each Add helper enumerates flat.Expenses again.
        var costs = flat.Expenses
            .Where(x => x.Status == ExpensesStatus.Actual);

        // Each helper only stages a Create. The single Commit below saves all four new entries
        // together.
        await AddRent(costs, flatId);
        await AddAdministrations(costs, flatId);
        await AddUtilities(costs, flatId);
        await AddGas(costs, flatId);

        _uow.Commit();
    }

    public async Task<IEnumerable<ExpensesDTO>> GetTenantInvoicr(int flatId)
    {
        var tenantExpenses = (await _uow.ExpensesRepository.GetByPredicate(x => x.FlatId == flatId && x.Status == ExpensesStatus.Actual)).ToList();
        // Seven types are kept: rent, administrations, utilities, detergent, advertising, water
        // and gas. The is-pattern binds tighter than ||, so the gas check simply adds to that set.
        var forInvoice = tenantExpenses.Where(x => x.Type is ExpensesType.Rent or ExpensesType.ADMINISTRATIONS or ExpensesType.UTILITIES
        or ExpensesType.DETERGENT or ExpensesType.ADVERTISING or ExpensesType.Water || x.Type == ExpensesType.GAS);

        return _mapper.Map<IEnumerable<ExpensesDTO>>(forInvoice);
    }

    public async Task<ExpensesInvoiceDTO> GetTenantMonthlyPayment(int expensesId, decimal oldSum)
    {
        var expenses = (await _uow.ExpensesRepository.GetByPredicate(x => x.Id == expensesId)).FirstOrDefault();
        var existingCosts = await GetTenantInvoicr(expenses.FlatId);
        var flat = (await _uow.FlatRepository.GetFullModels(x => x.Id == expenses.FlatId)).FirstOrDefault();
        // The email is null when no flat matches or no contract is active, because ?.
        // short-circuits the rest of the chain.
        var emailTenant = flat?.RentalContracts.FirstOrDefault(x => x.Status == Common.Enums.RentalContractStatus.Active)?.Tenant.Email;

        // The old payment is rebuilt from the current costs, the changed expense's type and the
        // caller's prior amount. The new payment uses the costs as they stand now.
        var oldPayment = _flatService.GetOldMonthlyPayment(existingCosts.ToList(), expenses.Type, oldSum);
        var newPayment = _flatService.GetMonthlyPayment(existingCosts.ToList());

        var invoiceDto = new ExpensesInvoiceDTO
        {
            OldPayment = oldPayment,
            NewPayment = newPayment,
            EmailTenant = emailTenant,
            Expenses = existingCosts.ToList()
        };

        return invoiceDto;
    }

    public async Task<decimal?> Update(ExpensesUpdateDTO item)
    {
        var oldItem = await _uow.ExpensesRepository.GetByID(item.Id);
        // The old value is read before mapping, because Map(item, oldItem) writes into oldItem and
        // overwrites Value. Updating 100 to 120 therefore returns 100.
        var oldSum = oldItem?.Value;

        if (oldItem != null)
        {
            Expenses updatedItem = _mapper.Map<ExpensesUpdateDTO, DAL.Entities.Expenses>(item, oldItem);
            await _uow.ExpensesRepository.Update(updatedItem);
            _uow.Commit();
        }
        // The result is null when no entry has that id or its stored Value was null.
        return oldSum;
    }

    private async Task AddRent(IEnumerable<Expenses> costs, int flatId)
    {
        // MaxBy picks the entry with the latest CreateTime and gives null when this type has no
        // actual entry.
        var actualRent = costs.Where(x => x.Type == ExpensesType.Rent)
            .MaxBy(x => x.CreateTime);

        ExpensesCreateDTO newRentDTO;
        // The new entry keeps the latest entry's value, account number and flat but gets the
        // current UTC time. Without a prior entry it starts at zero with a fixed account number.
        if (actualRent != null)
        {
            newRentDTO = new ExpensesCreateDTO(ExpensesType.Rent, ExpensesStatus.Actual,
                DateTime.UtcNow, (decimal)actualRent.Value, actualRent.AccountNumber,
                actualRent.FlatId);
        }
        else
        {
            newRentDTO = new ExpensesCreateDTO(ExpensesType.Rent, ExpensesStatus.Actual,
                DateTime.UtcNow, 0, "000", flatId);
        }

        DAL.Entities.Expenses newRent = _mapper.Map<DAL.Entities.Expenses>(newRentDTO);
        // Nothing is committed here; the caller commits after all helpers run.
        await _uow.ExpensesRepository.Create(newRent);
    }

    private async Task AddAdministrations(IEnumerable<Expenses> costs, int flatId)
    {
        // Same pattern as AddRent: the latest actual administrations entry is copied to a new one
        // dated now.
        var actualAdministrations = costs.Where(x => x.Type == ExpensesType.ADMINISTRATIONS)
            .MaxBy(x => x.CreateTime);

        ExpensesCreateDTO newAdministrationsDTO = null;
        if (actualAdministrations != null)
        {
            newAdministrationsDTO = new ExpensesCreateDTO(ExpensesType.ADMINISTRATIONS, ExpensesStatus.Actual,
                DateTime.UtcNow, (decimal)actualAdministrations.Value, actualAdministrations.AccountNumber,
                actualAdministrations.FlatId);
        }
        else
        {
            newAdministrationsDTO = new ExpensesCreateDTO(ExpensesType.ADMINISTRATIONS, ExpensesStatus.Actual,
                DateTime.UtcNow, 0, "0000", flatId);
        }

        DAL.Entities.Expenses newAdministrations = _mapper.Map<DAL.Entities.Expenses>(newAdministrationsDTO);
        await _uow.ExpensesRepository.Create(newAdministrations);
    }

    private async Task AddUtilities(IEnumerable<Expenses> costs, int flatId)
    {
        // Same pattern as AddRent, applied to utilities.
        var actualUtilities = costs.Where(x => x.Type == ExpensesType.UTILITIES)
            .MaxBy(x => x.CreateTime);

        ExpensesCreateDTO newUtilitiesDTO;
        if (actualUtilities != null)
        {
            newUtilitiesDTO = new ExpensesCreateDTO(ExpensesType.UTILITIES, ExpensesStatus.Actual,
                DateTime.UtcNow, (decimal)actualUtilities.Value, actualUtilities.AccountNumber,
                actualUtilities.FlatId);
        }
        else
        {
            newUtilitiesDTO = new ExpensesCreateDTO(ExpensesType.UTILITIES, ExpensesStatus.Actual,
                DateTime.UtcNow, 0, "000", flatId);
        }

        DAL.Entities.Expenses newUtilities = _mapper.Map<DAL.Entities.Expenses>(newUtilitiesDTO);
        await _uow.ExpensesRepository.Create(newUtilities);
    }

    private async Task AddGas(IEnumerable<Expenses> costs, int flatId)
    {
        // Same pattern as AddRent, applied to gas. The new entry is staged and committed by the
        // caller.
        var actualGas = costs.Where(x => x.Type == ExpensesType.GAS)
            .MaxBy(x => x.CreateTime);

        ExpensesCreateDTO newGasDTO;
        if (actualGas != null)
        {
            newGasDTO = new ExpensesCreateDTO(ExpensesType.GAS, ExpensesStatus.Actual,
                DateTime.UtcNow, (decimal)actualGas.Value, actualGas.AccountNumber,
                actualGas.FlatId);
        }
        else
        {
            newGasDTO = new ExpensesCreateDTO(ExpensesType.GAS, ExpensesStatus.Actual,
                DateTime.UtcNow, 0, "000", flatId);
        }

        DAL.Entities.Expenses newGas = _mapper.Map<DAL.Entities.Expenses>(newGasDTO);
        await _uow.ExpensesRepository.Create(newGas);
    }

    public async Task MonthlyCharge()
    {
        // Which flats are charged is decided by the repository query.
        var flats = await _uow.FlatRepository.GetFlatsForMonthlyPayment();

        foreach (var flat in flats)
        {
            // Every entry in flat.Expenses as loaded is summed, with no status filter here, and
            // null values count as zero. For example, 500, null and 40 give 540, so a balance of
            // 1000 becomes 460.
            var monthlyPayment = flat.Expenses.Sum(e => e.Value.GetValueOrDefault());
            flat.Balance -= monthlyPayment;

            await _uow.FlatRepository.Update(flat);
        }

        // One Commit saves the balance changes for all flats at once.
        _uow.Commit();
    }
}
